/*
 * Drives passwordless (FIDO) registration, passwordless login and QR-code web login through the
 * running app. The AppHarness helpers sign in, tap, type, wait and read alerts. Server reads
 * credentials and web sessions, and its Broken map swaps chosen endpoint replies for error bodies.
 * AndroidDevice sets the network, screen lock and camera picture. Status bar icons are found by
 * image file name. Alerts are counted before an action, and only alerts after that count can
 * satisfy the wait. The xUnit "App" collection keeps these tests from running in parallel with the
 * other tests in that collection.
 */
using System.Linq;
using Android;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using static RaldeLin.Tests.AppHarness;

namespace RaldeLin.Tests
{
    /// <summary>
    /// FIDO registration, passwordless login and QR code web login, through the app, the server
    /// stand-in and the device's FIDO service and camera.
    /// </summary>
    [Collection("App")]
    public class FidoTests
    {
        const string FINGERPRINT = "icon_fingerprint.png";
        const string QRCODE = "icon_qrcode.png";

        /// <summary>
        /// The visible status bar icon showing this image (null: none).
        /// </summary>
        static Image Icon(string file)
        {
            // Only images with a FileImageSource can match. FirstOrDefault gives null when no
            // image shows the file, and the tests use that to check that an icon is absent.
            return AndroidDevice.ScreenElements().OfType<Image>().FirstOrDefault(i => (i.Source as FileImageSource)?.File == file);
        }

        static void TapIcon(string file)
        {
            var icon = Icon(file);
            // The tap is sent on the main thread through the icon's first TapGestureRecognizer, so
            // the icon must be on screen when this runs.
            AndroidDevice.RunOnMainSync(() => icon.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(icon));
        }

        /// <summary>
        /// Waits for an alert with this message shown after the first seen alerts.
        /// </summary>
        static AlertArguments AlertAfter(int seen, string message)
        {
            // Skip(seen) hides alerts that were already shown, so an older alert with the same
            // message cannot end the wait. The wait times out after 10 s.
            return WaitFor(() => Alerts().Skip(seen).FirstOrDefault(a => a.Message == message), 10000);
        }

        static int CredentialsOf(string empNo)
        {
            // Counts the server's stored credentials whose user is this staff number.
            return Server.Read(s => s.Credentials.Count(c => c.user == empNo));
        }

        static void LogOut()
        {
            TapIcon("icon_statusbar_signout.png");
            // Waiting for the login page lets the next step type into it.
            WaitFor(() => Screen is LoginPage);
        }

        /// <summary>
        /// Signed in on a new device, with passwordless login registered from the main page.
        /// </summary>
        static void SignInAndRegister(string empNo)
        {
            SignIn(empNo);
            // The count is taken before the tap so that only the registration's own alert is
            // awaited.
            int seen = Alerts().Length;
            TapIcon(FINGERPRINT);
            AlertAfter(seen, Text("register_success"));
        }

        static ZXing.Rendering.PixelData QrCode(string text)
        {
            // Renders the text as a 200x200 QR code. Setting it as the camera picture lets the
            // app's scanner read it.
            var writer = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.QR_CODE, Options = new ZXing.Common.EncodingOptions { Width = 200, Height = 200 } };
            return writer.Write(text);
        }

        [Fact]
        public void RegisterFromStatusBarIcon()
        {
            SignIn();
            int credentials = CredentialsOf("E0001");
            int seen = Alerts().Length;
            TapIcon(FINGERPRINT);
            AlertAfter(seen, Text("register_success"));
            // A successful registration adds exactly one credential, and the fingerprint icon
            // gives way to the QR icon.
            Assert.Equal(credentials + 1, CredentialsOf("E0001"));
            Assert.NotNull(Icon(QRCODE));
            Assert.Null(Icon(FINGERPRINT));

            // Signed in again on the same device: its credential is already registered.
            LogOut();
            SignInHere("E0001");
            Tap(Text("confirm"));
            // After the new sign-in is confirmed, the fingerprint icon comes back even though the
            // credential exists.
            WaitFor(() => Icon(FINGERPRINT));
            seen = Alerts().Length;
            TapIcon(FINGERPRINT);
            AlertAfter(seen, Text("has_been_setup_passwordless_login"));
            Assert.NotNull(Icon(QRCODE));
            // The credential count stays where it was, so the second registration stored nothing.
            Assert.Equal(credentials + 1, CredentialsOf("E0001"));
        }

        [Fact]
        public void RegisterFromAuthorizePage()
        {
            // The test starts from a fresh install with the network up, so the register button is
            // offered on the authorize page after sign-in.
            NewInstall();
            AndroidDevice.NetworkConnected = true;
            Start();
            SignInHere("E0001");
            int credentials = CredentialsOf("E0001");
            // The check and the save answering an error page each give the connection error.
            foreach (var endpoint in new[] { "13c78081-283e-4156-baf4-36fbb35b4af3", "9a22e8b7-77bd-4d12-af5f-5a0b7dd259de" })
            {
                int seen = Alerts().Length;
                try
                {
                    // Broken makes the server answer this endpoint with the given body. The
                    // finally block removes it so the next attempt and later tests get normal
                    // replies.
                    Server.Broken[endpoint] = "<html><body>502 Bad Gateway</body></html>";
                    Tap(Text("register_fido"));
                    // The alert reads as a numeric code, " - ", and a message, here code 1000.
                    AlertAfter(seen, "1000 - " + Text("fail_msg_connection_exception"));
                }
                finally
                {
                    Server.Broken.TryRemove(endpoint, out _);
                }
            }
            // Neither failed attempt added a credential.
            Assert.Equal(credentials, CredentialsOf("E0001"));
            Tap(Text("register_fido"));
            // Searching after the first two alerts assumes the loop's two error alerts are the
            // only earlier ones on this new install.
            AlertAfter(2, Text("register_success"));
            Assert.Equal(credentials + 1, CredentialsOf("E0001"));
            // After success the register button is gone, and confirming leads on to a page with
            // the QR icon.
            Assert.Null(FindText(Text("register_fido")));
            Tap(Text("confirm"));
            WaitFor(() => Icon(QRCODE));
        }

        [Fact]
        public void PasswordlessLogin()
        {
            SignInAndRegister("E0001");
            LogOut();
            Type("E0001");
            Tap(Text("fido_login"));
            // Passwordless login is given up to 15 s to reach the authorize page and show the
            // success text.
            WaitFor(() => Screen is AuthorizePage && FindText(Text("login_success")) != null, 15000);
            Assert.Equal("E0001", Platform.GetCommonData().empno);
            // The stored common data takes the staff number, and the login is marked as done by
            // FIDO.
            Assert.True(Platform.IsLoginByFido());
        }

        [Fact]
        public void PasswordlessLoginBrokenRepliesGiveConnectionError()
        {
            SignInAndRegister("E0001");
            LogOut();
            Type("E0001");
            string failed = "1000 - " + Text("fail_msg_connection_exception");
            foreach (var endpoint in new[] { "0e7fd0cb-13f8-4135-9a01-aaa4be2e3480", "mdev_authdevice" })
            {
                int seen = Alerts().Length;
                try
                {
                    // The mdev_ endpoint gets an empty body and the other gets an HTML error page.
                    // Both are expected to produce the same connection-error alert.
                    Server.Broken[endpoint] = endpoint.StartsWith("mdev_") ? "" : "<html><body>504 Gateway Timeout</body></html>";
                    Tap(Text("fido_login"));
                    AlertAfter(seen, failed);
                    // After the failure the loading overlay must be hidden and the login page
                    // still showing.
                    Assert.False(((BaseViewModel)Screen.BindingContext).IsLoadingViewVisible);
                    Assert.IsType<LoginPage>(Screen);
                }
                finally
                {
                    Server.Broken.TryRemove(endpoint, out _);
                }
            }
        }

        [Fact]
        public void QrCodeWebLogin()
        {
            SignInAndRegister("E0001");
            int seen = Alerts().Length;

            // The camera sees no code: nothing happens.
            TapIcon(QRCODE);
            // The alert count is unchanged, so a scan that finds nothing raises no alert.
            Assert.Equal(seen, Alerts().Length);

            // The server opens a web session and returns its key, and the QR code carries that
            // key.
            string key = Server.OpenWebSession();
            AndroidDevice.CameraPicture = QrCode(key);
            TapIcon(QRCODE);
            // Both waits start from the same count, so the order of the confirmation alert and the
            // success alert is not checked.
            AlertAfter(seen, string.Format(Text("sure_login_by"), "E0001"));
            AlertAfter(seen, Text("web_login_success"));
            // The server now ties the web session to the staff number that scanned it.
            Assert.Equal("E0001", Server.WebSessionUser(key));
        }

        [Fact]
        public void PasswordlessLoginNeedsStaffNumberAndSetUp()
        {
            NewInstall();
            AndroidDevice.NetworkConnected = true;
            Start();
            Tap(Text("fido_login"));
            // With no staff number typed, the only alert is the prompt to enter one, so any alert
            // from index 0 onward is searched.
            AlertAfter(0, Text("enter_staff_number"));

            Type("E9002");
            Tap(Text("fido_login"));
            // E9002 has no registration. AlertAfter(1) skips the earlier prompt, and the alert's
            // title is checked as well as its message.
            var alert = AlertAfter(1, Text("has_not_been_setup_passwordless_login_message"));
            Assert.Equal(Text("has_not_been_setup_passwordless_login"), alert.Title);
            Assert.IsType<LoginPage>(Screen);
        }

        [Fact]
        public void UnknownQrCodeIsRefused()
        {
            SignInAndRegister("E0001");
            int seen = Alerts().Length;
            // The code holds a key the server does not know.
            AndroidDevice.CameraPicture = QrCode("0123456789abcdef0123456789abcdef");
            TapIcon(QRCODE);
            WaitFor(() => Alerts().Skip(seen).FirstOrDefault(a => a.Message.StartsWith("404 - ")));
            // Exactly one new alert appears, the one starting with "404 - ".
            Assert.Equal(seen + 1, Alerts().Length);
        }

        [Fact]
        public void NoScreenLockSignsNothing()
        {
            SignInAndRegister("E0001");
            LogOut();
            AndroidDevice.ScreenLock = false;
            int seen = Alerts().Length;
            Type("E0001");
            Tap(Text("fido_login"));
            // With the screen lock off, the device's FIDO service refuses to sign, reporting code
            // 35, and the app stays on the login page.
            AlertAfter(seen, "35 - The device is not secured with any screen lock");
            Assert.IsType<LoginPage>(Screen);
        }
    }
}
