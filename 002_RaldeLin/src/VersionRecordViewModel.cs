/*
 * Loads and lists the version history of one app. The constructor stores the app id, sets the
 * page, and starts getVersionInfos without awaiting it. The fetch shows a loading view, calls
 * AppStoreAPI.GetAppVersionInfo, and then either appends each returned AppVersionInfo to
 * VersionInfoDatas or shows the response message. LeftCommand pops the page.
 */
using System;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using RaldeLin.Resources;
using static RaldeLin.App;
using System.Collections.ObjectModel;

namespace RaldeLin
{
    public class VersionRecordViewModel : BaseViewModel
    {
        private string _Title;
        private string appId = null;

        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Filled in place, so each Add raises the collection's own change events.
        /// </summary>
        private ObservableCollection<RaldeLin.AppVersionInfo> _VersionInfoDatas = new ObservableCollection<RaldeLin.AppVersionInfo>();

        public ObservableCollection<RaldeLin.AppVersionInfo> VersionInfoDatas
        {
            get
            {
                return _VersionInfoDatas;
            }

            set
            {
                // Replacing the collection raises no property change, so bindings keep the old
                // instance.
                _VersionInfoDatas = value;
            }
        }

        /// <summary>
        /// The page is set before the fetch starts: its error dialog needs the page, and without
        /// network the fetch completes synchronously.
        /// </summary>
        public VersionRecordViewModel(VersionRecordPage versionRecordPage, string appId, string appName)
        {
            Title = appName;

            this.appId = appId;
            SetPage(versionRecordPage);
            // Not awaited; the constructor goes on to SetTitle once the fetch reaches its first
            // incomplete await.
            getVersionInfos();

            SetTitle(appName);
        }

        private async void getVersionInfos()
        {
            ShowLoadingView();
            AppVersionInfoResponseData appVersionInfoResponseData = await AppStoreAPI.GetAppVersionInfo(appId);
            HideLoadingView();

            // Code 0 counts as success; with three entries, three items are appended to the list,
            // which starts empty because this runs only from the constructor.
            if(appVersionInfoResponseData.code == 0)
            {
                foreach(AppVersionInfo appVersionInfo in appVersionInfoResponseData.data)
                {
                    VersionInfoDatas.Add(appVersionInfo);
                }

                // Reports the same instance whose items Add already announced one by one.
                OnPropertyChanged("VersionInfoDatas");
            }
            else
            {
                ShowMessageBox("Error", appVersionInfoResponseData.message);
            }
        }

        public ICommand LeftCommand
        {
            get { return new Command(clickBack); }
        }

        private async void clickBack()
        {
            await GetPage().Navigation.PopAsync();
        }
    }
}
