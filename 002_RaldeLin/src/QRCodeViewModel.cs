/*
 * Backs the app-store QR code page. It chooses Android and iOS QR images for test or production
 * builds from App.isTest. On back, it sets the screen brightness through the IRaldeLin platform
 * service before popping the page. The page is both stored in qrCodePage and registered with
 * SetPage, because the iOS back path reads its brightness field.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace RaldeLin
{
    public class QRCodeViewModel : BaseViewModel
    {
        public QRCodeViewModel(QRCodePage qrCodePage)
        {
            this.qrCodePage = qrCodePage;
            SetPage(qrCodePage);
            if (App.isTest)
            {
                AndroidQRCodePath = "icon_android_devel_qrcode.jpg";
                iOSQRCodePath = "icon_ios_devel_qrcode.jpg";
            }
            else
            {
                AndroidQRCodePath = "icon_android_prod_qrcode.jpg";
                iOSQRCodePath = "icon_ios_prod_qrcode.jpg";
            }
        }

        public string Title
        {
            get
            {
                return "APP Store";
            }
        }

        string _AndroidQRCodePath;
        public string AndroidQRCodePath
        {
            get
            {
                return _AndroidQRCodePath;
            }
            set
            {
                _AndroidQRCodePath = value;
                OnPropertyChanged("AndroidQRCodePath");
            }
        }

        string _iOSQRCodePath;
        public string iOSQRCodePath
        {
            get
            {
                return _iOSQRCodePath;
            }
            set
            {
                _iOSQRCodePath = value;
                OnPropertyChanged("iOSQRCodePath");
            }
        }

        QRCodePage qrCodePage;

        public ICommand LeftCommand
        {
            get
            {
                return new Command(clickBack);
            }
        }

        /// <summary>
        /// Android is given -1, while iOS gets the brightness value held on qrCodePage. On any
        /// other platform brightness is left alone and the page is only popped.
        /// </summary>
        private async void clickBack()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                DependencyService.Get<IRaldeLin>().SetScreenBrightness(-1);
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IRaldeLin>().SetScreenBrightness(qrCodePage.brightness);
            }
            await GetPage().Navigation.PopAsync();
        }
    }
}
