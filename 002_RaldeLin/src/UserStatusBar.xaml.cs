using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserStatusBar : ContentView
    {
        public UserStatusBar()
        {
            InitializeComponent();

            if (Device.RuntimePlatform == Device.iOS)
            {
                // Resolves the platform service on every construction; if no IRaldeLin
                // implementation is registered, Get returns null and this call throws.
                if (DependencyService.Get<IRaldeLin>().IsiPhoneXScreen())
                {
                    sLayout.Padding = new Thickness(0, 28, 0, 0);
                }
                else
                {
                    sLayout.Padding = new Thickness(0, 8, 0, 0);
                }
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                // Clears any top padding so Android content starts flush.
                sLayout.Padding = new Thickness(0, 0, 0, 0);
            }
        }
    }
}
