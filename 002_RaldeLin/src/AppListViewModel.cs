/*
 * Holds the grouped app list for a list page and turns actions on an entry into launching,
 * downloading or opening its detail page. SetAppListDatas fills in a display name for each entry,
 * then publishes the collection and the flag for the empty-list message. Download prompts,
 * messages, detail navigation and refresh go through the MainDetailViewModel given to the
 * constructor. This class keeps no other state of its own.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

using Xamarin.Forms;

namespace RaldeLin
{
    public class AppListViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields; each public setter raises a change notice so bound views update.
        /// </summary>
        ObservableCollection<AppListData> _AppListDatas;
        bool _IsShowNoApp;

        public string NoApp
        {
            get => Resources.AppResources.no_app;
        }

        public bool IsShowNoApp
        {
            get => _IsShowNoApp;
            set
            {
                _IsShowNoApp = value;
                OnPropertyChanged(nameof(IsShowNoApp));
            }
        }

        public ObservableCollection<AppListData> AppListDatas
        {
            get => _AppListDatas;
            set
            {
                _AppListDatas = value;
                OnPropertyChanged("AppListDatas");
            }
        }


        MainDetailViewModel mainDetailViewModel;

        public AppListViewModel(MainDetailViewModel mainDetailViewModel, ObservableCollection<AppListData> appListDatas)
        {
            this.mainDetailViewModel = mainDetailViewModel;
            SetAppListDatas(appListDatas);
        }

        /// <summary>
        /// Changes the entries in place: each GALRERIAAppData with a null or empty app_other_name
        /// gets app_name copied into it. For example, an entry with app_name "Mail" and
        /// app_other_name "" ends up with app_other_name "Mail". Each AppListData is enumerated as
        /// a sequence of GALRERIAAppData. appListDatas must not be null, because the loop runs
        /// before any check.
        /// </summary>
        public void SetAppListDatas(ObservableCollection<AppListData> appListDatas)
        {
            foreach (AppListData appListData in appListDatas)
            {
                foreach (GALRERIAAppData galreriaAppData in appListData)
                {
                    if (String.IsNullOrEmpty(galreriaAppData.app_other_name))
                    {
                        galreriaAppData.app_other_name = galreriaAppData.app_name;
                    }
                }
            }

            AppListDatas = appListDatas;

            // Only an empty outer collection shows the no-app message; a collection that holds
            // empty groups still counts as non-empty.
            if (appListDatas.Count == 0)
            {
                IsShowNoApp = true;
            }
            else
            {
                IsShowNoApp = false;
            }
        }

        /// <summary>
        /// On iOS the redirect_uri is opened, and if OpenApp returns false the user is offered the
        /// download. On Android the package name is used when present, otherwise the redirect_uri.
        /// The result is ignored there, so no download prompt appears. On other platforms nothing
        /// happens.
        /// </summary>
        private void openApp(GALRERIAAppData galreriaAppData)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                bool isAppInstalled = RaldeLinUtility.OpenApp(true, galreriaAppData.redirect_uri);
                if (isAppInstalled == false)
                {
                    mainDetailViewModel.AskDownload(galreriaAppData.app_id, galreriaAppData.app_name, galreriaAppData.app_other_name, galreriaAppData.file_path, false);
                }
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                if (String.IsNullOrEmpty(galreriaAppData.package_name))
                {
                    RaldeLinUtility.OpenApp(true, galreriaAppData.redirect_uri);
                }
                else
                {
                    RaldeLinUtility.OpenApp(false, galreriaAppData.package_name);
                }
            }
        }

        private void download(GALRERIAAppData galreriaAppData)
        {
            // The check uses os_min_version_value, while the failure message is formatted with
            // os_min_version.
            if (ConfigUtility.CanDownload(galreriaAppData.os_min_version_value))
            {
                mainDetailViewModel.AskDownload(galreriaAppData.app_id, galreriaAppData.app_name, galreriaAppData.app_other_name, galreriaAppData.file_path, false);
            }
            else
            {
                mainDetailViewModel.ShowMessageBox("", String.Format(RaldeLin.Resources.AppResources.your_mobile_operating_system_version_is_lower_than, galreriaAppData.os_min_version));
            }
        }

        public void ClickLaunch(GALRERIAAppData galreriaAppData)
        {
            openApp(galreriaAppData);
        }

        public void ClickDownload(GALRERIAAppData galreriaAppData)
        {
            download(galreriaAppData);
        }

        public void ItemTapped(GALRERIAAppData galreriaAppData)
        {
            // The detail page is pushed first, then the main view model is told that no refresh is
            // needed.
            mainDetailViewModel.NavigateToPage(new AppDetailPage(galreriaAppData.app_id, galreriaAppData.category));
            mainDetailViewModel.SetIsNeedRefresh(false);
        }

        /// <summary>
        /// Every read of this property builds a new Command that calls mainDetailViewModel.Refresh.
        /// </summary>
        public ICommand RefreshCommand => new Command(refreshCommand);

        #region Function
        private void refreshCommand()
        {
            mainDetailViewModel.Refresh();
        }
        #endregion
    }
}
