using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Android;
using CompanyServer;
using RaldeLin.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace RaldeLin.Tests
{
    /// <summary>
    /// Tests that start the app share its static state (and the device), so they run one at a
    /// time, apart from every other test.
    /// </summary>
    [CollectionDefinition("App", DisableParallelization = true)]
    public class AppCollection
    {
    }

    /// <summary>
    /// The app on the stand-in device, started the way stubs/AndroidHost starts it, and what a
    /// user does with what is on screen.
    /// </summary>
    public static class AppHarness
    {
        private static readonly List<string> dataDirs = new List<string>();

        /// <summary>
        /// The company servers' stand-in, the proxy every request of this process goes through,
        /// so that none leaves the machine.
        /// </summary>
        public static readonly AppStoreServer Server;

        static AppHarness()
        {
            Server = AppStoreServer.Start();
            Server.UseForThisProcess();
            // The data folders go when the tests end: work of an ended app (a reply still on its
            // way) may write there after the next install, and fails if its folder is gone.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => dataDirs.ForEach(d => { try { Directory.Delete(d, true); } catch (IOException) { } });
        }

        /// <summary>
        /// A device with this app just installed: a new, empty data folder, and no network, so
        /// no request leaves the machine.
        /// </summary>
        public static void NewInstall()
        {
            // The app of the test before may still wait for replies: it gets them first, so that
            // none of its requests reaches the server during this test.
            var watch = Stopwatch.StartNew();
            while (!AndroidDevice.Idle && watch.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(20);
            }
            string dataDir = Path.Combine(Path.GetTempPath(), "raldelin-device-" + Guid.NewGuid().ToString("N"));
            dataDirs.Add(dataDir);
            AndroidDevice.Reset(dataDir);
            AndroidDevice.Install(typeof(MainActivity).Assembly);
            AndroidDevice.SetMetaData("mqtt.broker", "tcp://127.0.0.1:" + Server.BrokerPort);
            AndroidDevice.NetworkConnected = false;
        }

        /// <summary>
        /// The user taps the app's icon; returns the page on screen once there is one.
        /// </summary>
        public static Page Start()
        {
            AndroidDevice.Launch();
            return WaitFor(() => AndroidDevice.Screen);
        }

        /// <summary>
        /// The app's process ends and starts again from its icon, on the same device.
        /// </summary>
        public static Page Restart()
        {
            AndroidDevice.Kill();
            return Start();
        }

        /// <summary>
        /// A new install, online, signed in as the user does it: staff number, the code the
        /// server sent, authorize, Confirm; returns the main page once its first calls are done.
        /// </summary>
        public static MainPage SignIn(string empNo = "E0001")
        {
            NewInstall();
            AndroidDevice.NetworkConnected = true;
            Start();
            SignInHere(empNo);
            Tap(Text("confirm"));
            var main = WaitFor(() => Application.Current.MainPage as MainPage, 15000);
            WaitFor(() => AndroidDevice.Idle, 15000);
            return main;
        }

        /// <summary>
        /// On the login page of this device: staff number, the server's code, Login; ends on the
        /// authorize page.
        /// </summary>
        public static void SignInHere(string empNo)
        {
            Type(empNo);
            Tap(Text("confirm"));
            WaitFor(() => Screen is VerifyPage);
            Type(Server.VerifyCode(empNo));
            Tap(Text("login"));
            WaitFor(() => Screen is AuthorizePage && FindText(Text("login_success")) != null && FindText(Text("confirm")) != null, 15000);
        }

        /// <summary>
        /// The app's text of this name (Resources/AppResources.resx).
        /// </summary>
        public static string Text(string name)
        {
            return new System.Resources.ResourceManager("RaldeLin.Resources.AppResources", typeof(App).Assembly).GetString(name);
        }

        /// <summary>
        /// Types into the first text field of the page on screen.
        /// </summary>
        public static void Type(string text)
        {
            var input = AndroidDevice.ScreenElements().OfType<InputView>().First();
            AndroidDevice.RunOnMainSync(() => input.Text = text);
        }

        public static Page Screen
        {
            get { return AndroidDevice.Screen; }
        }

        /// <summary>
        /// The shared code's platform services, as the running app has them.
        /// </summary>
        public static IRaldeLin Platform
        {
            get { return DependencyService.Get<IRaldeLin>(); }
        }

        /// <summary>
        /// The element of the page on screen with this x:Name.
        /// </summary>
        public static T Find<T>(string name) where T : Element
        {
            return Screen.FindByName<T>(name);
        }

        /// <summary>
        /// The visible element showing this text (null: none).
        /// </summary>
        public static Element FindText(string text)
        {
            return AndroidDevice.ScreenElements().FirstOrDefault(e => AndroidDevice.TextOf(e) == text);
        }

        /// <summary>
        /// Taps the visible element showing this text: a button is clicked; anything else runs
        /// the tap gesture of it or of the nearest parent that has one.
        /// </summary>
        public static void Tap(string text)
        {
            var element = FindText(text) ?? throw new InvalidOperationException("Nothing on screen shows \"" + text + "\"");
            if (element is Button button)
            {
                AndroidDevice.RunOnMainSync(button.SendClicked);
                return;
            }
            for (var view = element as View; view != null; view = view.Parent as View)
            {
                var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    AndroidDevice.RunOnMainSync(() => tap.SendTapped(view));
                    return;
                }
            }
            throw new InvalidOperationException("\"" + text + "\" cannot be tapped");
        }

        /// <summary>
        /// The alerts shown so far, oldest first.
        /// </summary>
        public static AlertArguments[] Alerts()
        {
            lock (AndroidDevice.Alerts)
            {
                return AndroidDevice.Alerts.ToArray();
            }
        }

        /// <summary>
        /// Waits until condition holds; fails the test after the timeout, or at once when the app
        /// crashed.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int timeoutMilliseconds = 5000)
        {
            WaitFor(() => condition() ? (object)true : null, timeoutMilliseconds);
        }

        /// <summary>
        /// Waits until value gives something other than null, and returns it. A read that throws
        /// because the screen changed under it is tried again, until the timeout.
        /// </summary>
        public static T WaitFor<T>(Func<T> value, int timeoutMilliseconds = 5000) where T : class
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                lock (AndroidDevice.Crashes)
                {
                    if (AndroidDevice.Crashes.Count > 0)
                    {
                        throw new InvalidOperationException("The app crashed", AndroidDevice.Crashes[0]);
                    }
                }
                T result;
                try
                {
                    result = value();
                }
                catch (Exception) when (watch.ElapsedMilliseconds < timeoutMilliseconds)
                {
                    result = null;
                }
                if (result != null)
                {
                    return result;
                }
                Assert.True(watch.ElapsedMilliseconds < timeoutMilliseconds, "Timed out waiting");
                Thread.Sleep(20);
            }
        }
    }
}
