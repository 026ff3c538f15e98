/*
 * Builds the SMS verification page for two entry paths, normal login and form sign-off, passing
 * itself and the caller's arguments to a VerifyViewModel bound as its context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
    /// <summary>
    /// 簡訊驗證 page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyPage : BasePage
    {
        /// <summary>
        /// 一般登入 進簡訊驗證
        /// </summary>
        public VerifyPage(VertifySiteData vertifySiteData, string empno, bool isDL)
        {
            InitializeComponent();
            pageName = "VerifyPage";
            // Created after InitializeComponent, so the view model receives the page with its XAML
            // already loaded.
            BindingContext = new VerifyViewModel(this, vertifySiteData, empno, isDL);
        }

        /// <summary>
        /// 表單簽核進入此頁
        /// </summary>
        public VerifyPage(VertifySiteData vertifySiteData, bool isFromAuthorize, string appId, string empno, bool isDL)
        {
            InitializeComponent();
            pageName = "VerifyPage";
            // The sign-off overload also passes isFromAuthorize and appId.
            BindingContext = new VerifyViewModel(this, vertifySiteData, isFromAuthorize, appId, empno, isDL);
        }
    }
}
