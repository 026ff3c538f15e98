// Stands in for the device's launcher: installs the app on a device whose storage is a data
// folder (the first argument; a new empty one when none is given), starts the app's launcher
// activity, prints the page on screen, then closes the activity.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Android;
using Xamarin.Forms;

namespace AndroidHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataDir = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "raldelin-device-" + Guid.NewGuid().ToString("N"));
            AndroidDevice.Reset(dataDir);
            AndroidDevice.Install(typeof(RaldeLin.Droid.MainActivity).Assembly);
            // The app's push broker (its mqtt.broker meta-data): the server stand-in's, when start.sh gives its port.
            string brokerPort = Environment.GetEnvironmentVariable("APPSTORE_BROKER_PORT");
            if (!string.IsNullOrEmpty(brokerPort))
            {
                AndroidDevice.SetMetaData("mqtt.broker", "tcp://127.0.0.1:" + brokerPort);
            }
            var activity = AndroidDevice.Launch();
            // The pages' appearing work runs on; the screen is read once it has settled.
            Thread.Sleep(1000);
            var page = AndroidDevice.Screen;
            Console.WriteLine("Device data: " + dataDir);
            Console.WriteLine("Page: " + page?.GetType().FullName);
            Console.WriteLine("Title: " + page?.Title);
            foreach (string text in AndroidDevice.ScreenElements().Select(AndroidDevice.TextOf).Where(t => !string.IsNullOrWhiteSpace(t)))
            {
                Console.WriteLine("  " + text.Replace("\n", " "));
            }
            foreach (var alert in AndroidDevice.Alerts)
            {
                Console.WriteLine("Alert: " + alert.Title + " | " + alert.Message);
            }
            AndroidDevice.RunOnMainSync(activity.Finish);
            return page == null ? 1 : 0;
        }
    }
}
