using Xamarin.Forms;
using Xunit;
using static RaldeLin.Tests.AppHarness;

namespace RaldeLin.Tests
{
    /// <summary>
    /// The app as MainActivity starts it on the device: where it opens.
    /// </summary>
    [Collection("App")]
    public class AppStartTests
    {
        const string APP_ID = "5833KPNxBYS";

        public AppStartTests()
        {
            NewInstall();
        }

        /// <summary>
        /// What the sign-in flow leaves: the registration flag and common data (LoginViewModel),
        /// then this app's tokens (AuthorizeViewModel).
        /// </summary>
        static void SignIn(bool withToken)
        {
            Platform.SetIsRegisteredAuthApp(true);
            Platform.SetCommonData(new CommonData { comid = "1", devicekey = "dk", domainname = "https://appstore.example/api/", downloadurl = "https://appstore.example/download/", empno = "A0001", name = "Amy", site = "Taiwan Internet" });
            if (withToken)
            {
                Platform.SetAppData(new AppData { appid = APP_ID, access_token = "at", refresh_token = "rt" });
            }
        }

        [Fact]
        public void NewInstallStartsOnLoginPage()
        {
            Assert.IsType<LoginPage>(Start());
            Assert.IsType<NavigationPage>(Application.Current.MainPage);
        }

        [Fact]
        public void SignedInInstallStartsOnMainPage()
        {
            Start();
            SignIn(withToken: true);
            Restart();
            Assert.IsType<MainPage>(Application.Current.MainPage);
        }

        [Fact]
        public void RegisteredInstallWithoutTokenStartsOnAuthorizePage()
        {
            Start();
            SignIn(withToken: false);
            Assert.IsType<AuthorizePage>(Restart());
        }
    }
}
