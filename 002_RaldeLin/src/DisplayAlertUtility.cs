/*
 * Wraps Xamarin.Forms Page.DisplayAlert so dialogs use the app's localized confirm and cancel
 * labels unless others are passed, and hands list dialogs to the platform IRaldeLin service.
 */
using Xamarin.Forms;
using System.Threading.Tasks;
using RaldeLin.Resources;
using System;

namespace RaldeLin
{
    public class DisplayAlertUtility
    {
        public static async Task ShowMessageBox(Page page, string title, string message)
        {
            await page.DisplayAlert(title, message, AppResources.confirm);
        }

        public static async Task<bool> ShowMessageBoxHasTwoButton(Page page, string title, string message)
        {
            // Resolves to true when confirm is tapped and false when cancel is tapped.
            return await page.DisplayAlert(title, message, AppResources.confirm, AppResources.cancel);
        }

        public static async Task<bool> ShowMessageBoxHasTwoButton(Page page, string title, string message, string accept, string cancel)
        {
            return await page.DisplayAlert(title, message, accept, cancel);
        }

        public static async Task<bool> ShowMessageBox(Page page, string title, string message, string acceptText, string cancelText)
        {
            return await page.DisplayAlert(title, message, acceptText, cancelText);
        }

        /// <summary>
        /// Returns nothing and cannot be awaited; the chosen item reaches the caller only through
        /// the delegate, which is passed to the service unchanged.
        /// </summary>
        public static void ShowItemDialog(string title, string[] items, App.ItemDialogClickDelegate itemDialogClickDelegate)
        {
            DependencyService.Get<IRaldeLin>().ShowItemDialog(title, items, itemDialogClickDelegate);
        }
    }
}
