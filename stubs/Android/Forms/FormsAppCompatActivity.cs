// Stands in for FormsAppCompatActivity of Xamarin.Forms.Platform.Android: LoadApplication shows
// Application.MainPage as the renderers would: pages become platform-enabled, get Appearing and
// Disappearing as they are shown, pushed, popped and replaced (and, as the Android platform's
// default is, when the activity pauses and resumes), alerts are answered, and each element gets the
// renderer exported for it (and is platform-enabled with it).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        internal Screen Screen { get; private set; }

        protected void LoadApplication(Application application)
        {
            Screen = new Screen(this, application);
        }

        protected override void OnDestroy()
        {
            Screen?.Close();
            base.OnDestroy();
        }

        protected override void OnPause()
        {
            Screen?.Shown?.SendDisappearing();
            base.OnPause();
        }

        protected override void OnResume()
        {
            base.OnResume();
            Screen?.Shown?.SendAppearing();
        }
    }

    internal sealed class Screen
    {
        private readonly global::Android.Content.Context context;
        private readonly Application application;
        private readonly HashSet<Page> shown = new HashSet<Page>();
        /// <summary>
        /// Every element attached, with its renderer (or null when none is exported for it).
        /// </summary>
        private readonly ConditionalWeakTable<Element, IVisualElementRenderer> attached = new ConditionalWeakTable<Element, IVisualElementRenderer>();

        public Screen(global::Android.Content.Context context, Application application)
        {
            this.context = context;
            this.application = application;
            // Only alerts are answered in this stub; with no subscriber for action sheets, the
            // task of DisplayActionSheet never completes, whereas Xamarin.Forms shows a sheet and
            // completes it.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => answer(alert));
            application.PageAppearing += onPageAppearing;
            application.PageDisappearing += onPageDisappearing;
            application.DescendantAdded += onDescendantAdded;
            watch(application);
            if (application.MainPage != null)
            {
                show(application.MainPage);
            }
        }

        /// <summary>
        /// The page on screen: the top modal page or the main page, down through navigation and
        /// flyout pages.
        /// </summary>
        public Page Current
        {
            get
            {
                var page = application.MainPage;
                var modalStack = page?.Navigation.ModalStack;
                if (modalStack?.Count > 0)
                {
                    page = modalStack[modalStack.Count - 1];
                }
                while (true)
                {
                    switch (page)
                    {
                        case NavigationPage navigationPage:
                            page = navigationPage.CurrentPage;
                            break;
                        case FlyoutPage flyoutPage:
                            page = flyoutPage.IsPresented ? flyoutPage.Flyout : flyoutPage.Detail;
                            break;
                        default:
                            return page;
                    }
                }
            }
        }

        /// <summary>
        /// The page the main page shows (through a flyout page's detail and a navigation page),
        /// which gets Disappearing and Appearing as the activity pauses and resumes.
        /// </summary>
        public IPageController Shown
        {
            get
            {
                var page = application.MainPage is FlyoutPage flyoutPage ? flyoutPage.Detail : application.MainPage;
                return page is NavigationPage navigationPage ? navigationPage.CurrentPage : page;
            }
        }

        public void Close()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            application.PageAppearing -= onPageAppearing;
            application.PageDisappearing -= onPageDisappearing;
            application.DescendantAdded -= onDescendantAdded;
            application.PropertyChanging -= onChanging;
            application.PropertyChanged -= onChanged;
        }

        private void answer(AlertArguments alert)
        {
            lock (global::Android.AndroidDevice.Alerts)
            {
                global::Android.AndroidDevice.Alerts.Add(alert);
            }
            // No dialog shows in this stub: the answer is AndroidDevice.AlertAnswer, or when that
            // is null, true only when the alert has an accept button, where Xamarin.Forms waits
            // for the user's tap.
            alert.SetResult(global::Android.AndroidDevice.AlertAnswer ?? alert.Accept != null);
        }

        private void onPageAppearing(object sender, Page page)
        {
            lock (shown)
            {
                shown.Add(page);
            }
        }

        private void onPageDisappearing(object sender, Page page)
        {
            lock (shown)
            {
                shown.Remove(page);
            }
        }

        private void onDescendantAdded(object sender, ElementEventArgs e)
        {
            attach(e.Element);
        }

        private void show(Page page)
        {
            attach(page);
            ((IPageController)page).SendAppearing();
            if (page is FlyoutPage flyoutPage)
            {
                show(flyoutPage.Detail);
            }
        }

        private void attach(Element element)
        {
            lock (attached)
            {
                if (element == null || attached.TryGetValue(element, out _))
                {
                    return;
                }
                attached.Add(element, null);
            }
            if (element is Page page)
            {
                // Pages are platform-enabled here even when no renderer is found, whereas in
                // Xamarin.Forms it is setting a renderer that does this.
                page.IsPlatformEnabled = true;
                if (page is NavigationPage || page is FlyoutPage)
                {
                    watch(page);
                }
            }
            if (element is VisualElement visual)
            {
                // Only renderers the app exports are registered in this stub, so an element
                // without one gets none, where Xamarin.Forms would give it a built-in or default
                // renderer.
                var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(visual, context);
                if (renderer != null)
                {
                    attached.AddOrUpdate(element, renderer);
                    visual.IsPlatformEnabled = true;
                    renderer.SetElement(visual);
                }
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                attach(child);
            }
        }

        private void watch(BindableObject container)
        {
            container.PropertyChanging += onChanging;
            container.PropertyChanged += onChanged;
        }

        /// <summary>
        /// The page a container (the application, a navigation or a flyout page) shows, when the
        /// property named is that page.
        /// </summary>
        private static Page shownBy(object container, string propertyName)
        {
            switch (container)
            {
                case Application app when propertyName == nameof(Application.MainPage): return app.MainPage;
                case NavigationPage navigationPage when propertyName == nameof(NavigationPage.CurrentPage): return navigationPage.CurrentPage;
                case FlyoutPage flyoutPage when propertyName == nameof(FlyoutPage.Detail): return flyoutPage.Detail;
                default: return null;
            }
        }

        private bool isShown(object container)
        {
            lock (shown)
            {
                return container is Application || shown.Contains((Page)container);
            }
        }

        private void onChanging(object sender, PropertyChangingEventArgs e)
        {
            var page = shownBy(sender, e.PropertyName);
            if (page != null && isShown(sender))
            {
                ((IPageController)page).SendDisappearing();
            }
        }

        private void onChanged(object sender, PropertyChangedEventArgs e)
        {
            var page = shownBy(sender, e.PropertyName);
            if (page != null && isShown(sender))
            {
                show(page);
            }
        }
    }
}
