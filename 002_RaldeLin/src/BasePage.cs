/*
 * Base Xamarin.Forms page that, each time it appears, publishes its pageName and itself to static
 * App fields and then runs an optional callback. Its helpers push normal or modal pages and can
 * drop the current page afterwards. BackPage pops a modal page first, otherwise a navigation page.
 */
using System;
using Xamarin.Forms;

namespace RaldeLin
{
    public partial class BasePage : ContentPage
    {
        public delegate void OnAppearingDelegate();

        public string pageName;
        private OnAppearingDelegate onAppearingDelegate;

        public BasePage()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // pageName must be set before the page appears, or App.pageName receives null.
            App.pageName = pageName;
            App.currentPage = this;

            if (onAppearingDelegate != null)
            {
                onAppearingDelegate();
            }
        }
        public void HideNavigationBar()
        {
            NavigationPage.SetHasNavigationBar(this, false);
        }
        public void NavigateToPage(Page page)
        {
            NavigateToPage(page, false);
        }
        public void NavigateToPage(Page page, bool removeNowPage)
        {
            // The push is not awaited, so the current page is removed while the push may still be
            // running.
            Navigation.PushAsync(page);
            if (removeNowPage)
            {
                Navigation.RemovePage(this);
            }
        }
        public void NavigateToModalPage(Page page)
        {
            NavigateToModalPage(page, false);
        }
        public void NavigateToModalPage(Page page, bool removeNowPage)
        {
            Navigation.PushModalAsync(page);
            if (removeNowPage)
            {
                RemoveNowPage();
            }
        }
        public void RemoveNowPage()
        {
            Navigation.RemovePage(this);
        }

        public async void BackPage()
        {
            // With no pop-up open and no page below, going back closes the app.
            if (Navigation.ModalStack.Count == 0 && Navigation.NavigationStack.Count <= 1)
            {
                RaldeLinUtility.CloseAPP();
                return;
            }
            // Modal pages sit above the navigation stack, so they are popped first.
            await (Navigation.ModalStack.Count > 0 ? Navigation.PopModalAsync() : Navigation.PopAsync());
        }

        public void SetOnAppearingDelegate(OnAppearingDelegate onAppearingDelegate)
        {
            // This replaces any earlier callback, and passing null turns the callback off.
            this.onAppearingDelegate = onAppearingDelegate;
        }
    }
}
