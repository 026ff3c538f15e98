/*
 * Login page that binds a LoginViewModel built with itself, and switches the app to test mode once
 * after ten taps.
 */
using Xamarin.Forms;

namespace RaldeLin
{
    public partial class LoginPage : BasePage
    {
        int clickCount = 0;

        public LoginPage()
        {
            InitializeComponent();
            pageName = "LoginPage";
            BindingContext = new LoginViewModel(this);
        }

        public LoginPage(string appId)
        {
            InitializeComponent();
            BindingContext = new LoginViewModel(this, appId);
        }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            clickCount++;
            // The tenth tap switches modes; App.isTest then blocks repeats, so later taps only
            // raise the count.
            if (!App.isTest && clickCount >= 10)
            {
                App.isTest = true;
                (BindingContext as LoginViewModel).changeVertiftySiteData();
                DependencyService.Get<IRaldeLin>().ShowToast("已切換成測試區模式");
            }
        }
    }
}
