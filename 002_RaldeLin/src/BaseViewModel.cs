/*
 * Shared by the view models that derive from it: keeps one page reference and forwards navigation,
 * the title and dialogs to it, and holds the loading-view flag. SetPage must be called before any
 * method that uses the page, because those methods dereference thisPage directly. Only the
 * loading-view methods and ShowItemDialog work without a page.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace RaldeLin
{
    public class BaseViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Derived classes toggle this around awaited requests. It is a single flag, not a count,
        /// so with overlapping requests the first one to finish hides the view.
        /// </summary>
        private bool _IsLoadingViewVisible;
        private BasePage thisPage;

        public bool IsLoadingViewVisible
        {
            get => _IsLoadingViewVisible;
            set
            {
                _IsLoadingViewVisible = value;
                OnPropertyChanged(nameof(IsLoadingViewVisible));
            }
        }

        public void ShowLoadingView()
        {
            IsLoadingViewVisible = true;
        }

        public void HideLoadingView()
        {
            IsLoadingViewVisible = false;
        }

        public void SetPage(BasePage basePage)
        {
            thisPage = basePage;
        }

        public BasePage GetPage()
        {
            return thisPage;
        }

        public void HideNavigationBar()
        {
            thisPage.HideNavigationBar();
        }

        public void SetTitle(string title)
        {
            thisPage.Title = title;
        }

        public void NavigateToPage(Page page)
        {
            thisPage.NavigateToPage(page);
        }

        public void NavigateToPage(Page page, bool removeNowPage)
        {
            thisPage.NavigateToPage(page, removeNowPage);
        }

        public void BackPage()
        {
            thisPage.BackPage();
        }

        public void RemoveNowPage()
        {
            thisPage.RemoveNowPage();
        }

        public void ShowMessageBox(String title, String message)
        {
            DisplayAlertUtility.ShowMessageBox(thisPage, title, message);
        }

        public async Task<bool> ShowMessageBoxAndCloseAPP(String title, String message)
        {
            // This only awaits a one-button alert, passing null and "OK", and returns its result.
            // It closes nothing itself.
            return await DisplayAlertUtility.ShowMessageBox(thisPage, title, message, null, "OK");
        }

        public async Task<bool> ShowMessageBoxHasTwoButton(String title, String message)
        {
            return await DisplayAlertUtility.ShowMessageBoxHasTwoButton(thisPage, title, message);
        }

        public async Task<bool> ShowMessageBoxHasTwoButton(String title, String message, String accept, String cancel)
        {
            return await DisplayAlertUtility.ShowMessageBoxHasTwoButton(thisPage, title, message, accept, cancel);
        }

        /// <summary>
        /// Unlike the other dialogs this one takes no page, so it also works before SetPage.
        /// </summary>
        public void ShowItemDialog(string title, string[] items, App.ItemDialogClickDelegate itemDialogClickDelegate)
        {
            DisplayAlertUtility.ShowItemDialog(title, items, itemDialogClickDelegate);
        }
    }
} 
