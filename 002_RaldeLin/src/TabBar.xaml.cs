/*
 * Sets the tab bar's root layout height by platform when the view is built. On iOS it is 88 or 72,
 * depending on a screen check from a platform service. On Android it is 60.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabBar : ContentView
    {
        public TabBar()
        {
            // Must run first so that gLayout exists before its height is set.
            InitializeComponent();

            // 解決優先設 iphone x 接著 普通 iphone
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (DependencyService.Get<IRaldeLin>().IsiPhoneXScreen())
                {
                    gLayout.HeightRequest = 88;
                }
                else
                {
                    gLayout.HeightRequest = 72;
                }
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                // Platforms other than iOS and Android keep the height the XAML gives.
                gLayout.HeightRequest = 60;
            }
        }
    }
}
