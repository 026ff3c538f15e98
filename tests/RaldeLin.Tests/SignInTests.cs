/*
 * Drives the app through sign-in, authorization, token refresh and logout, checking screens,
 * alerts, stored platform data and the Server object's records after each step. Every test starts
 * from a fresh install with the network on, and xUnit runs tests in the "App" collection one at a
 * time. The helpers build on each other: ToVerifyPage submits a staff number, AuthorizeSucceeded
 * waits for the success screen, SignedIn completes a whole sign-in, and ServerToken reads the
 * server's token for comparison. Endpoints are broken through Server.Broken and restored in
 * finally blocks, so a failed assertion cannot leave later steps facing a broken endpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using CompanyServer;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using static RaldeLin.Tests.AppHarness;

namespace RaldeLin.Tests
{
    /// <summary>
    /// Signing in as a new user does it, against the company servers' stand-in: staff number,
    /// site, code, authorize (this app and another company app), token refresh, logout.
    /// </summary>
    [Collection("App")]
    public class SignInTests
    {
        /// <summary>
        /// App id of this app; its tokens are looked up under it both on the server and in
        /// Platform.GetAppData.
        /// </summary>
        const string STORE_APP_ID = "5833KPNxBYS";
        /// <summary>
        /// Last path segment of the app-list request, matched against logged requests in
        /// ExpiredTokenIsRefreshedAndCallResent.
        /// </summary>
        const string GET_APP_LIST = "27ab1377-e392-4e25-b550-577d48f7aa46";

        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test.
        /// </summary>
        public SignInTests()
        {
            NewInstall();
            AndroidDevice.NetworkConnected = true;
        }

        static AlertArguments NextAlert(int shown)
        {
            // Alerts() is read as the ordered list of all alerts so far, so shown = 1 skips the
            // first and waits for the second; FirstOrDefault yields null until it exists.
            return WaitFor(() => Alerts().Skip(shown).FirstOrDefault());
        }

        static void ToVerifyPage(string empNo)
        {
            Start();
            Type(empNo);
            Tap(Text("confirm"));
            WaitFor(() => Screen is VerifyPage);
        }

        [Fact]
        public void StaffNumberConfirmSendsCodeAndOpensVerifyPage()
        {
            Start();
            Tap(Text("confirm"));
            // An empty staff number is refused locally with a prompt.
            Assert.Equal(Text("enter_staff_number"), NextAlert(0).Message);
            Type("E0404");
            Tap(Text("confirm"));
            // Server errors reach the user as "code-message"; the page stays on login.
            Assert.Equal("404-The staff number E0404 was not found.", NextAlert(1).Message);
            Assert.IsType<LoginPage>(Screen);

            Type("E0001");
            Tap(Text("confirm"));
            WaitFor(() => Screen is VerifyPage);
            // The code the server issued is exactly four digits.
            Assert.Matches("^[0-9]{4}$", Server.VerifyCode("E0001"));
        }

        [Fact]
        public void BrokenRepliesGiveConnectionError()
        {
            string failed = Text("fail_msg_connection_exception");
            Start();
            Type("E0001");
            try
            {
                // An HTML page in place of the expected reply must surface as the generic
                // connection error prefixed with 1000.
                Server.Broken["mdev_setverify"] = "<html><body>502 Bad Gateway</body></html>";
                Tap(Text("confirm"));
                Assert.Equal("1000-" + failed, NextAlert(0).Message);
                // The loading overlay must be hidden again after the failure, or the page would
                // stay blocked.
                Assert.False(((BaseViewModel)Screen.BindingContext).IsLoadingViewVisible);
                Assert.IsType<LoginPage>(Screen);
            }
            finally
            {
                Server.Broken.TryRemove("mdev_setverify", out _);
            }

            Tap(Text("confirm"));
            WaitFor(() => Screen is VerifyPage);
            Type(Server.VerifyCode("E0001"));
            try
            {
                // An empty reply here gives an alert titled ERROR with no code prefix, unlike the
                // HTML case above.
                Server.Broken["mdev_authdevice"] = "";
                Tap(Text("login"));
                Assert.Equal(("ERROR", failed), (NextAlert(1).Title, NextAlert(1).Message));
                Assert.False(((BaseViewModel)Screen.BindingContext).IsLoadingViewVisible);
                Assert.IsType<VerifyPage>(Screen);
            }
            finally
            {
                Server.Broken.TryRemove("mdev_authdevice", out _);
            }

            try
            {
                // A failure at this step is shown on the AuthorizePage itself with a retry button,
                // not as an alert.
                Server.Broken["mdev_authorize"] = "<html><body>502 Bad Gateway</body></html>";
                Tap(Text("login"));
                WaitFor(() => Screen is AuthorizePage && FindText(failed) != null && FindText(Text("retry")) != null);
            }
            finally
            {
                Server.Broken.TryRemove("mdev_authorize", out _);
            }
            // Retry runs after the endpoint is restored, so it must reach the success screen.
            Tap(Text("retry"));
            AuthorizeSucceeded();
        }

        static void ChooseSite(string site)
        {
            AndroidDevice.DialogAnswer = null;
            Tap(Text("set_vertify_site"));
            // Takes the most recently opened dialog that is still showing.
            var dialog = WaitFor(() => AndroidDevice.Dialogs.LastOrDefault(d => d.IsShowing));
            // Picks the item whose label equals site, by its index in the dialog's list.
            dialog.Choose(Array.IndexOf(dialog.Items, site));
        }

        [Fact]
        public void ChosenSiteIsProbed()
        {
            var login = (LoginViewModel)Start().BindingContext;
            // Choosing this item leaves the site at its default.
            ChooseSite("取消");
            Assert.Equal("Taiwan Internet", login.VertifySite);

            ChooseSite("NGB Internet");
            // For this site only the API domain result is awaited.
            WaitFor(() => login.APIDomainResult == "OK");
            Assert.Equal("NGB Internet", login.VertifySite);
            Assert.False(login.ConnectMessageVisible);

            ChooseSite("Fab TN");
            // For this site all four probes must report OK and the addresses listed below must be
            // displayed.
            WaitFor(() => FindText("Fab TN") != null && login.DownloadDomainResult == "OK" && login.APIIPResult == "OK" && login.DownloadIPResult == "OK");
            foreach (var shown in new[] { "Office", "192.168.1.23", "10.55.8.85", "api-fab1.example", "10.55.2.148", "dl-fab1.example" })
            {
                Assert.NotNull(FindText(shown));
            }
            Assert.Empty(Alerts());

            // With the network off, the site is still recorded but the probe reports ERROR and an
            // alert is shown.
            AndroidDevice.NetworkConnected = false;
            ChooseSite("FS Internet");
            Assert.Equal(Text("without_server_msg"), NextAlert(0).Message);
            Assert.Equal(("FS Internet", "ERROR"), (login.VertifySite, login.APIDomainResult));
        }

        [Fact]
        public void RightCodeRegistersDeviceAndOpensAuthorizePage()
        {
            ToVerifyPage("E0001");
            Tap(Text("login"));
            Assert.Equal(Text("enter_vertify_password"), NextAlert(0).Message);
            string code = Server.VerifyCode("E0001");
            // Types a code certain to be wrong: if the real code is 0000 it types 9999, otherwise
            // 0000.
            Type(code == "0000" ? "9999" : "0000");
            Tap(Text("login"));
            var wrong = NextAlert(1);
            Assert.Equal(("ERROR", "The verification code is wrong."), (wrong.Title, wrong.Message));
            // A rejected code must not register the app.
            Assert.False(Platform.GetIsRegisteredAuthApp());

            Type(code);
            Tap(Text("login"));
            WaitFor(() => Screen is AuthorizePage);
            // Last, because repeated sign-ins may leave several device records for the same staff
            // number.
            var device = Server.Read(s => s.Devices.Last(d => d.empno == "E0001"));
            var stored = Platform.GetCommonData();
            // The stored device key must match the one the server issued, and the site must still
            // be the default.
            Assert.Equal(("E0001", "C01", "Amy Lin", device.devicekey, "Taiwan Internet"), (stored.empno, stored.comid, stored.name, stored.devicekey, stored.site));
            Assert.True(Platform.GetIsRegisteredAuthApp());
            AuthorizeSucceeded();
        }

        static Token ServerToken(string appId)
        {
            string devicekey = Platform.GetCommonData().devicekey;
            // Single also checks that the server holds exactly one token for this device and app.
            return Server.Read(s => s.Tokens.Single(t => t.devicekey == devicekey && t.appid == appId));
        }

        static void AuthorizeSucceeded()
        {
            // This flow spans several server calls, so it gets a longer timeout than the other
            // waits.
            WaitFor(() => Screen is AuthorizePage && FindText(Text("login_success")) != null && FindText(Text("confirm")) != null, 15000);
        }

        [Fact]
        public void AuthorizedOwnAppOpensMainPage()
        {
            ToVerifyPage("E0001");
            Type(Server.VerifyCode("E0001"));
            Tap(Text("login"));
            AuthorizeSucceeded();
            var token = ServerToken(STORE_APP_ID);
            var stored = Platform.GetAppData(STORE_APP_ID);
            // Both tokens stored on the device must equal the server's.
            Assert.Equal((token.access_token, token.refresh_token), (stored.access_token, stored.refresh_token));
            Tap(Text("confirm"));
            WaitFor(() => Application.Current.MainPage is MainPage);
            // After the main page opens, the push token must reach the server under this device
            // key.
            WaitFor(() => Server.Read(s => s.FcmTokens.ContainsKey(token.devicekey)));
        }

        [Fact]
        public void OtherCompanyAppIsAuthorizedAndReopened()
        {
            // Launched by another app with its app id; since nobody is signed in, login leads back
            // to the staff number page.
            AndroidDevice.LaunchFromApp("app_id", "KaYwqPna2We");
            WaitFor(() => Screen is AuthorizePage);
            Tap(Text("login"));
            WaitFor(() => Screen is LoginPage);
            Type("E0001");
            Tap(Text("confirm"));
            WaitFor(() => Screen is VerifyPage);
            Type(Server.VerifyCode("E0001"));
            Tap(Text("login"));
            AuthorizeSucceeded();
            Assert.Equal(ServerToken("KaYwqPna2We").access_token, Platform.GetAppData("KaYwqPna2We").access_token);

            Tap(Text("confirm"));
            // Confirming closes the activity and sends an intent back to the calling app.
            WaitFor(() => AndroidDevice.CurrentActivity == null);
            var back = AndroidDevice.Intents.Last();
            Assert.Equal((Android.Content.Intent.ActionView, "winghr://auth"), (back.Action, back.Data.ToString()));
        }

        /// <summary>
        /// Signs in and waits until the main page's first calls are done (the last of them record
        /// this app's install and the push token); returns the device key.
        /// </summary>
        static string SignedIn()
        {
            SignIn();
            string devicekey = Platform.GetCommonData().devicekey;
            // Both records must exist before returning, so tests that follow see a finished
            // sign-in.
            WaitFor(() => Server.Read(s => s.Installs.Any(i => i.device_key == devicekey) && s.FcmTokens.ContainsKey(devicekey)));
            return devicekey;
        }

        [Fact]
        public void ExpiredTokenIsRefreshedAndCallResent()
        {
            SignedIn();
            var old = ServerToken(STORE_APP_ID);
            // Expiring the tokens makes the next authorized call fail with 401.
            Server.ExpireTokens("E0001");
            var requests = new List<string>();
            var log = Server.Log;
            // Keeps only the last path segment of each logged request; the lock is needed because
            // the server may log from other threads while the test reads the list.
            Server.Log = line => { lock (requests) { requests.Add(line.Substring(line.LastIndexOf('/') + 1)); } };
            try
            {
                Restart();
                // The second app-list request marks the end of the refresh cycle.
                WaitFor(() => { lock (requests) { return requests.Count(r => r.StartsWith(GET_APP_LIST)) == 2; } }, 10000);
            }
            finally
            {
                // Restores the previous logger so later tests are not affected.
                Server.Log = log;
            }

            // Expected order: the call fails with 401, the token is checked and refreshed, and
            // then the same call is resent and succeeds.
            Assert.Equal(new[] { GET_APP_LIST + " -> 401", "mdev_access_verify -> 200", "mdev_refresh -> 200", GET_APP_LIST + " -> 200" }, requests.Take(4));
            var fresh = ServerToken(STORE_APP_ID);
            Assert.NotEqual(old.access_token, fresh.access_token);
            Assert.Equal((fresh.access_token, fresh.refresh_token), (Platform.GetAccessToken(), Platform.GetAppData(STORE_APP_ID).refresh_token));
            Assert.IsType<MainPage>(Application.Current.MainPage);
        }

        [Fact]
        public void LogoutRevokesDeviceAndClearsData()
        {
            string devicekey = SignedIn();
            // The sign-out control is found by its image file, since it is an image with a tap
            // recognizer.
            var signOut = WaitFor(() => AndroidDevice.ScreenElements().OfType<Image>().FirstOrDefault(i => (i.Source as FileImageSource)?.File == "icon_statusbar_signout.png"));
            // Accepts the confirmation alert that logout shows.
            AndroidDevice.AlertAnswer = true;
            // Tap handlers run on the main thread, so the tap is sent there synchronously.
            AndroidDevice.RunOnMainSync(() => signOut.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(signOut));
            WaitFor(() => Screen is LoginPage);
            Assert.Equal(Text("logout"), Alerts().Last().Message);
            WaitFor(() => Server.Read(s => s.Devices.Single(d => d.devicekey == devicekey).revoked));
            Assert.False(Platform.GetIsRegisteredAuthApp());
            Assert.True(string.IsNullOrEmpty(Platform.GetCommonData().empno) && string.IsNullOrEmpty(Platform.GetAccessToken()));
            // After a restart, the cleared data leaves the app on the login page.
            Assert.IsType<LoginPage>(Restart());
        }

        [Fact]
        public void AppNotAllowedGivesRelogin()
        {
            string devicekey = SignedIn();
            // Launches with an app id that this staff number may not use, while already signed in.
            AndroidDevice.LaunchFromApp("app_id", "Fm3kW9vTq2B");
            WaitFor(() => FindText(Text("relogin")) != null);
            Assert.NotNull(FindText("Employee E0001 is not allowed to use this app. Please log in again."));
            Tap(Text("relogin"));
            WaitFor(() => Screen is LoginPage);
            // Choosing relogin must also revoke the device on the server.
            WaitFor(() => Server.Read(s => s.Devices.Single(d => d.devicekey == devicekey).revoked));
        }
    }
}
