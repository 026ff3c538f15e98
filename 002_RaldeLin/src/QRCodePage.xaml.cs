/*
 * Shows a page with its own view model, raising the screen to full brightness while it is open. It
 * remembers the earlier level through the platform brightness service and sets brightness again
 * when the back button is pressed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRCodePage : BasePage
    {
        /// <summary>
        /// Level read before the page forces full brightness; only the iOS back path restores it.
        /// </summary>
        public float brightness;
        public QRCodePage()
        {
            InitializeComponent();
            brightness = DependencyService.Get<IRaldeLin>().GetScreenBrightness();
            DependencyService.Get<IRaldeLin>().SetScreenBrightness((float)1.0);

            pageName = "QRCodePage";
            this.BindingContext = new QRCodeViewModel(this);
        }

        protected override bool OnBackButtonPressed()
        {
            if (Device.RuntimePlatform == Device.Android) {
                // Android gets -1.0 rather than the saved level.
                DependencyService.Get<IRaldeLin>().SetScreenBrightness((float) -1.0);
            } else if (Device.RuntimePlatform == Device.iOS) {
                DependencyService.Get<IRaldeLin>().SetScreenBrightness(brightness);
            }

            // Clears the app-wide page tracking before the base class handles navigation.
            App.pageName = "";
            App.currentPage = null;
            return base.OnBackButtonPressed();
        }
    }
}
