/*
 * A Xamarin.Forms master-detail main screen: both constructors load the common data from the
 * stored auth info and give the master and detail panes their view models, and the detail's
 * appearing callback then notifies both view models. Opening the master pane shows a mask and
 * hides the bottom bar. Tapping a favorite tries to launch the external app by package name or,
 * lacking one, by redirect URI, and shows an in-app detail page when that fails. Each in-app
 * navigation also tells the detail view model not to refresh.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage
    {

        public MainPage()
        {
            InitializeComponent();
            // init must run after InitializeComponent because it reads the XAML-built Master,
            // Detail, statusBar and slBottomBar.
            init();
        }

        public MainPage(Boolean isHideNavigationBar)
        {
            InitializeComponent();

            if (isHideNavigationBar)
            {
                // Apart from hiding the bar, this constructor sets the page up just like the
                // default one.
                NavigationPage.SetHasNavigationBar(this, false);
            }

            init();
        }

        private void init() {
            CommonData commonData = RaldeLinUtility.GetAuthInfoData().commonData;
            this.Master.BindingContext = new MainMasterViewModel(commonData);
            this.Detail.BindingContext = new MainDetailViewModel(this, Detail, this.statusBar, this.slBottomBar, commonData);
            Detail.pageName = "MainPage";
            Detail.SetOnAppearingDelegate(onDetailAppearing);
            this.IsPresentedChanged += MainPage_IsPresentedChanged;
        }

        void MainPage_IsPresentedChanged(object sender, EventArgs e)
        {
            // The mask follows IsPresented and the bottom bar is its inverse, so opening the
            // drawer gives mask visible and bar hidden.
            this.gMask.IsVisible = this.IsPresented;

            if (this.IsPresented) {
                this.slBottomBar.IsVisible = false;
            } else {
                this.slBottomBar.IsVisible = true;
            }
        }

        private void onDetailAppearing() {
            ((MainMasterViewModel)this.Master.BindingContext).onAppearing();
            ((MainDetailViewModel)Detail.BindingContext).onAppearing();
        }

        private void Favorite_Tapped(object sender, ItemTappedEventArgs e)
        {
            // The app's own entry, matched by the fixed id or by the name, always opens its detail
            // page and is never launched externally.
            if (((FavoriteData) e.Item).app_id.Equals("5833KPNxBYS") || ((FavoriteData)e.Item).app_name.Equals("RaldeLin"))
            {
                this.IsPresented = false;
                Detail.NavigateToPage(new AppDetailPage("5833KPNxBYS", 0));
                ((MainDetailViewModel)Detail.BindingContext).SetIsNeedRefresh(false);
            }
            else
            {
                Boolean isOpenAppSuccess = false;

                // A null or empty package name falls back to the redirect URI, passing true as the
                // first argument.
                if (string.IsNullOrEmpty(((FavoriteData)e.Item).package_name))
                {
                    isOpenAppSuccess = RaldeLinUtility.OpenApp(true, ((FavoriteData)e.Item).redirect_uri);
                }
                else
                {
                    isOpenAppSuccess = RaldeLinUtility.OpenApp(false, ((FavoriteData)e.Item).package_name);
                }

                // When the launch reports failure, the drawer closes and the app's detail page
                // opens, as in the own-app branch.
                if (!isOpenAppSuccess)
                {
                    this.IsPresented = false;
                    Detail.NavigateToPage(new AppDetailPage(((FavoriteData)e.Item).app_id, 0));
                    ((MainDetailViewModel)Detail.BindingContext).SetIsNeedRefresh(false);
                }

            }

            ((ListView)sender).SelectedItem = null;
        }

        private void APPStoreQRCode_Tapped(object sender, EventArgs e)
        {
            this.IsPresented = false;
            Detail.NavigateToPage(new QRCodePage());
            ((MainDetailViewModel)Detail.BindingContext).SetIsNeedRefresh(false);
        }

        public void RefreshAppList(string appId) {
            ((MainDetailViewModel)Detail.BindingContext).RefreshAppList(appId);
        }

        protected override bool OnBackButtonPressed()
        {
            // The static page record on App is cleared before the default back handling runs.
            App.pageName = "";
            App.currentPage = null;
            return base.OnBackButtonPressed();
        }

        private void Handle_Tapped(object sender, EventArgs e)
        {
        }
    }
}
