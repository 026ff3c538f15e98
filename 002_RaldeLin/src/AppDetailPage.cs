using Xamarin.Forms;

namespace RaldeLin
{
    /// <summary>
    /// The page is built in code by InitializeComponent (AppDetailPage.xaml.cs); this part holds
    /// the elements it assigns, the constructor and what the push handler calls.
    /// </summary>
    public partial class AppDetailPage : BasePage
    {
        private Image buttonImage;
        private StackLayout slPhoto;
        private Image line;
        private StackLayout slComment;

        public AppDetailPage(string appId, int category)
        {
            InitializeComponent();
            pageName = "AppDetailPage";
            // The view model sizes the screenshots from the line's width and fills the comment
            // list itself.
            BindingContext = new AppDetailViewModel(this, appId, category, slPhoto, line, slComment);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((AppDetailViewModel)BindingContext).onAppearing();
        }

        public string GetAppId()
        {
            return ((AppDetailViewModel)BindingContext).AppId;
        }

        /// <summary>
        /// Reloads the app's details, e.g. when a push says a new version is out.
        /// </summary>
        public void GetAppInfo(string appId)
        {
            ((AppDetailViewModel)BindingContext).GetAppInfo(appId);
        }
    }
}
