/*
 * Drives the main screen that lists store apps on category pages behind a paged bottom tab bar,
 * and also handles downloads, logout, Fido registration and QR-code login. onAppearing runs
 * one-time start-up work and then getAppList. getAppList fetches the list or falls back to a
 * cached copy, gives each app a button state via getButtonType, splits the apps into an installed
 * page and per-category pages in PageDatas, and rebuilds the TabView children of slBottomBar
 * through setTab. PageDatas, PagePosition and the bar's children are shared by the tab methods,
 * the MessagingCenter handlers and the commands, so a rebuild clears and refills them together.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RaldeLin
{
    /// <summary>
    /// Bindable state raises OnPropertyChanged with each property's literal name, so renaming a
    /// property means changing its string too. The constructor receives the bottom bar StackLayout
    /// and the StatusBar, and the code changes them directly rather than through bindings.
    /// </summary>
    public class MainDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// The default tab bar colour is parsed once from a fixed hex value, and setting it
        /// notifies the view.
        /// </summary>
        Color _TabBarColor = Color.FromHex("#FF6416");
        public Color TabBarColor
        {
             get { return _TabBarColor; }
             set
             {
                    _TabBarColor = value;
                    OnPropertyChanged("TabBarColor");
             }
        }

        Color _SelectBarColor = Color.White;
        public Color SelectBarColor
        {
            get { return _SelectBarColor; }
            set
            {
                _SelectBarColor = value;
                OnPropertyChanged("SelectBarColor");
            }
        }

        double _BarWidth;
        public double BarWidth
        {
            get { return _BarWidth; }
            set
            {
                _BarWidth = value;
                OnPropertyChanged("BarWidth");
            }
        }

        /// <summary>
        /// Index into PageDatas of the page in view. Tab taps, the tab restore in getAppList and
        /// changeTabSelected write it, and setTab1, setTab2 and setTab3 read it to decide which tab
        /// to mark selected.
        /// </summary>
        int _PagePosition;
        public int PagePosition
        {
            get { return _PagePosition; }
            set
            {
                _PagePosition = value;
                OnPropertyChanged("PagePosition");
            }
        }

        /// <summary>
        /// Index 0 is always the installed page with category -1, followed by one page for each
        /// non-empty category in the order getAppList adds them. It is a plain List&lt;T&gt;, so
        /// adding items raises no notification; getAppList announces the list once after filling
        /// it.
        /// </summary>
        List<PageData> _PageDatas;
        public List<PageData> PageDatas
        {
            get { return _PageDatas; }
            set
            {
                _PageDatas = value;
                OnPropertyChanged("PageDatas");
            }
        }

        /// <summary>
        /// Makes the first-appearance work in onAppearing (notification routing, toolbar badge,
        /// region flag request) run only once.
        /// </summary>
        bool isFirst = true;

        /// <summary>
        /// When false, the next onAppearing skips its reload and sets this back to true, so exactly
        /// one appearance is skipped; clickEmail clears it before leaving the screen.
        /// </summary>
        bool isNeedRefresh = true;

        /// <summary>
        /// Push connections are opened by the first getAppList after its request returns, and this
        /// flag keeps later reloads from opening them again.
        /// </summary>
        bool isNeedConnectFCM = true;

        /// <summary>
        /// Error view text. getAppList sets it only when a failed load leaves the bar without tabs,
        /// and hides the error view at the start of every load.
        /// </summary>
        string _ErrorMessage;
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set
            {
                _ErrorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        bool _IsErrorVisible;
        public bool IsErrorVisible
        {
            get { return _IsErrorVisible; }
            set
            {
                _IsErrorVisible = value;
                OnPropertyChanged("IsErrorVisible");
            }
        }

        /// <summary>
        /// True while downloadAPK shows its overlay; clickLogout ignores taps while it is set.
        /// </summary>
        bool _IsDownloadViewVisible;
        public bool IsDownloadViewVisible
        {
            get { return _IsDownloadViewVisible; }
            set
            {
                _IsDownloadViewVisible = value;
                OnPropertyChanged("IsDownloadViewVisible");
            }
        }

        string _DownloadMessage;
        public string DownloadMessage
        {
            get { return _DownloadMessage; }
            set
            {
                _DownloadMessage = value;
                OnPropertyChanged("DownloadMessage");
            }
        }

        /// <summary>
        /// Download size in kilobytes, written by setProgress together with Progress.
        /// </summary>
        int _Total;
        public int Total
        {
            get { return _Total; }
            set
            {
                _Total = value;
                OnPropertyChanged("Total");
            }
        }

        int _Progress;
        public int Progress
        {
            get { return _Progress; }
            set
            {
                _Progress = value;
                OnPropertyChanged("Progress");
            }
        }

        /// <summary>
        /// Field initialisers run before the constructor body, so these start from the Fido setting
        /// and the stored login mode: when Fido can be shown, exactly one of the two is true. The
        /// constructor then clears both for a non-Internet site.
        /// </summary>
        bool isRegisterFidoVisible = ConfigUtility.CanShowFido() && !DependencyService.Get<IRaldeLin>().IsLoginByFido();

        bool isQRCodeLoginVisible = ConfigUtility.CanShowFido() && DependencyService.Get<IRaldeLin>().IsLoginByFido();

        /// <summary>
        /// Host page. clickUser opens its master pane, and the QR-code flow shows its confirmation
        /// dialogs on it.
        /// </summary>
        MasterDetailPage masterDetailPage;

        StatusBar statusBar;

        CommonData commonData;

        /// <summary>
        /// Bottom bar whose children are all TabView instances. The tab code casts every child to
        /// TabView, so anything else added here would break those casts.
        /// </summary>
        StackLayout slBottomBar;

        /// <summary>
        /// Width given to each tab, computed by setTab from the bar's current width.
        /// </summary>
        int tabWidth;

        /// <summary>
        /// Full download address handed from AskDownload to downloadAPK; the storage permission
        /// callback reuses it for a retry.
        /// </summary>
        string url;

        /// <summary>
        /// Last scanned QR value. loginFidoResultDelegate sends it with the credential, so it has
        /// to outlive runScanQRCode until that callback fires.
        /// </summary>
        string key;

        /// <summary>
        /// Order matters here. The database is selected for the employee first, and SetPage has to
        /// run before subscribeMessagingCenter, which registers GetPage() as the message
        /// subscriber.
        /// </summary>
        public MainDetailViewModel(MasterDetailPage masterDetailPage, BasePage basePage, StatusBar statusBar, StackLayout slBottomBar, CommonData commonData)
        {
            this.masterDetailPage = masterDetailPage;
            this.statusBar = statusBar;
            this.slBottomBar = slBottomBar;
            this.commonData = commonData;
            App.SetRaldeLinDatabase(commonData.empno);
            SetPage(basePage);
            SetTitle(Resources.AppResources.app_name);
            subscribeMessagingCenter();
            // Outside an Internet site both icon flags are cleared, so setLeft2Icon sets no icon
            // and Left2Command does nothing.
            if (!commonData.site.Contains("Internet"))
            {
                isRegisterFidoVisible = false;
                isQRCodeLoginVisible = false;
            }
            setLeft2Icon();// 先預設內網登入，收到fido回應後才判斷
        }

        /// <summary>
        /// Runs on every appearance. The first call routes pending navigation, refreshes the
        /// toolbar badge and requests the region flag if needed. Every call then reloads the list,
        /// unless SetIsNeedRefresh(false) asked it to skip one reload.
        /// </summary>
        public async void onAppearing()
        {
            if (isFirst)
            {
                isFirst = false;
                // App.appId takes priority over App.talkRoomData. The one special id goes to
                // App.GoAppDetailPage and any other id opens an AppDetailPage for that id. Only
                // when there is no id does pending talk room data open the talk room list.
                if (!string.IsNullOrEmpty(App.appId))
                {
                    if (App.appId.Equals("5833KPNxBYS"))
                    {
                        App.GoAppDetailPage();
                    }
                    else
                    {
                        await Task.Delay(1);//必須要有，不然推播會進不了畫面
                        NavigateToPage(new AppDetailPage(App.appId, 0));
                    }
                }
                else if (App.talkRoomData != null)
                {
                    await Task.Delay(1);//必須要有，不然推播會進不了畫面
                    NavigateToPage(new TalkRoomListPage());
                }
                refreshNoReadCount();
                // An empty region flag means it has not been fetched yet. logout resets it to
                // empty so the next session asks again. AskDownload later reads the flag as a
                // string.
                if (string.IsNullOrEmpty(DependencyService.Get<IRaldeLin>().IsUserInTW()))
                {
                    AppStoreAPI.IsUserInTW();
                }
            }

            // A skipped reload re-arms the flag, so the appearance after that reloads again.
            if (isNeedRefresh)
            {
                getAppList();
            }
            else
            {
                isNeedRefresh = true;
            }
        }

        /// <summary>
        /// Permission callback that reacts only to a refusal, by showing a fixed warning about
        /// background execution; a grant does nothing.
        /// </summary>
        void getIgnoreBatteryOptimizationsPermissionDelegate(bool isSuccess)
        {
            if (!isSuccess)
            {
                ShowMessageBox("", "您未允許RaldeLin在背景執行，將無法及時收到推播訊息。您可在設定/應用程式和通知中變更電池最佳化設定");
            }
        }

        /// <summary>
        /// Rebuilds the toolbar with a single logout item, clearing first so repeated calls do not
        /// stack items. refreshNoReadCount picks between this method and showNewEmailToolbar by the
        /// unread count.
        /// </summary>
        void showEmailToolbar()
        {
            GetPage().ToolbarItems.Clear();
            ToolbarItem tb_email = new ToolbarItem()
            {
                Icon = "ic_logout.png",
                Command = new Command(clickLogout)
            };
            GetPage().ToolbarItems.Add(tb_email);
        }

        void showNewEmailToolbar()
        {
            GetPage().ToolbarItems.Clear();
            ToolbarItem tb_new_email = new ToolbarItem()
            {
                Icon = "ic_logout.png",
                Command = new Command(clickLogout)
            };
            GetPage().ToolbarItems.Add(tb_new_email);
        }

        /// <summary>
        /// Opens the push connection. getAppList calls it once on its first run, and logout closes
        /// it through disconnect.
        /// </summary>
        void connect()
        {
            DependencyService.Get<IPush>().Connect();
        }

        void disconnect()
        {
            DependencyService.Get<IPush>().Disconnect();
        }

        /// <summary>
        /// Connects the IFCM service; logout disconnects it through disconnectFCM after the other
        /// sign-out steps.
        /// </summary>
        void connectFCM()
        {
            DependencyService.Get<Interfaces.IFCM>().Connect();
        }

        void disconnectFCM()
        {
            DependencyService.Get<Interfaces.IFCM>().Disconnect();
        }

        /// <summary>
        /// Starts installing an app from a download path relative to
        /// RaldeLinUtility.GetDownloadUrl(). On iOS it opens an itms-services manifest address,
        /// subscribes the IFCM topic named after the app and shows a toast. On Android it asks
        /// first: consent runs downloadAPK, and a refusal closes the app when cancelToClose is set.
        /// Other platforms do nothing.
        /// </summary>
        public async void AskDownload(string appId, string appName, string appOtherName, string url, bool cancelToClose)
        {
            url = RaldeLinUtility.GetDownloadUrl() + url;
            if (Device.RuntimePlatform == Device.iOS)
            {
                // For the two listed ids, a user whose region flag reads false (in any letter
                // case) on a non-test build gets a variant manifest. For example, base +
                // apps/x.plist becomes base + apps/x_notTW.plist.
                if (appId.Equals("5833KPNxBYS") || appId.Equals("KaYwqPna2We"))
                {
                    if (DependencyService.Get<IRaldeLin>().IsUserInTW().ToLower().Equals("false") && !App.isTest)
                    {
                        url = url.Replace(".plist", "_notTW.plist");
                    }
                }
                RaldeLinUtility.OpenApp(true, "itms-services://?action=download-manifest&url=" + url);
                DependencyService.Get<Interfaces.IFCM>().SubscribeToTopic(appName);
                DependencyService.Get<IRaldeLin>().ShowToast(Resources.AppResources.install_message);
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                // A non-empty alternative name replaces the app name, and that name is used only
                // in the confirmation text.
                if (!string.IsNullOrEmpty(appOtherName))
                {
                    appName = appOtherName;
                }
                if (await ShowMessageBoxHasTwoButton("", string.Format(Resources.AppResources.allow_download_msg, appName)))
                {
                    // The parameter shadows the field, and downloadAPK reads only the field, so
                    // the combined address is copied into the field before the download starts.
                    this.url = url;
                    downloadAPK();
                }
                else if (cancelToClose)
                {
                    RaldeLinUtility.CloseAPP();
                }
            }
        }

        /// <summary>
        /// Storage permission callback. A grant reruns downloadAPK, which reuses the address
        /// already in the url field; a refusal shows the permission message.
        /// </summary>
        void getWriteExternalStoragePermissionDelegate(bool isSuccess)
        {
            if (isSuccess)
            {
                downloadAPK();
            }
            else
            {
                ShowMessageBox("Error", Resources.AppResources.need_permission);
            }
        }

        /// <summary>
        /// Downloads from the url field and shows the overlay until the call returns. The reply is
        /// JSON. When success is true, it carries filePath, which goes to InstallAPP; a non-empty
        /// return from InstallAPP is shown as an error. When success is false, it carries message.
        /// Any exception from the download or the parsing is shown with a DownloadAPKError prefix.
        /// </summary>
        async void downloadAPK()
        {
            try
            {
                // Zeroing first clears the previous download's figures from the overlay before it
                // appears.
                setProgress(0, 0);
                showDownloadView();
                AppStoreAPI appStoreAPI = new AppStoreAPI();
                // Download finishes the whole transfer, calling reportProgress as data arrives,
                // and returns the JSON result read below.
                string content = await appStoreAPI.Download(reportProgress, url);
                hideDownloadView();
                var jObject = JObject.Parse(content);
                if (jObject["success"].Value<bool>())
                {
                    string filePath = jObject["filePath"].Value<string>();
                    // The topic is the file name without its extension. For .../apps/foo.apk,
                    // start points just after the last slash and end at the last dot, which gives
                    // foo.
                    int start = url.LastIndexOf('/') + 1;
                    int end = url.LastIndexOf('.');
                    DependencyService.Get<Interfaces.IFCM>().SubscribeToTopic(url.Substring(start, end - start));
                    string result = RaldeLinUtility.InstallAPP(filePath);
                    if (!string.IsNullOrEmpty(result))
                    {
                        ShowMessageBox("Error", "InstallAPPError: " + result);
                    }
                }
                else
                {
                    string errorMessage = jObject["message"].Value<string>();
                    ShowMessageBox("Error", errorMessage);
                }
            }
            catch (Exception e)
            {
                ShowMessageBox("Error", "DownloadAPKError: " + e.Message);
            }
        }

        /// <summary>
        /// Progress callback passed to AppStoreAPI.Download. Values arrive in bytes, and
        /// setProgress converts them.
        /// </summary>
        void reportProgress(long total, long progress)
        {
            setProgress(total, progress);
        }

        /// <summary>
        /// Reloads the whole list and rebuilds the pages and tabs. The steps run in order: fetch,
        /// fall back to the cache on failure, save the cache, classify each app, bucket the apps by
        /// category, rebuild PageDatas, rebuild the tabs, restore the selected tab, then run
        /// getMappStatus and the device id check.
        /// </summary>
        async void getAppList()
        {
            // The error view is hidden first, so the retry from ErrorCommand starts without the
            // old error on screen.
            IsErrorVisible = false;
            ShowLoadingView();
            GALRERIAAppListData galreriaAppListData = await AppStoreAPI.GetAppList();
            // Push connections open once, after the first list request returns, whether or not
            // that request succeeded.
            if (isNeedConnectFCM)
            {
                isNeedConnectFCM = false;
                connect();
                connectFCM();
            }
            // A non-zero code means the request failed. After a half-second pause off the UI
            // thread, the last saved list is read from the platform store. With no saved list, the
            // load stops here and the existing pages stay as they are. In that case the error view
            // appears only when the bar has no tabs yet, as on a first load.
            if (galreriaAppListData.code != 0)
            {
                await Task.Run(() =>
                {
                    System.Threading.Thread.Sleep(500);
                });
                string data = DependencyService.Get<IRaldeLin>().GetAppListData();
                if (data.Equals(""))
                {
                    ShowMessageBox("Error", galreriaAppListData.message);
                    HideLoadingView();
                    if (slBottomBar.Children.Count == 0)
                    {
                        ErrorMessage = galreriaAppListData.message + "\n\n" + Resources.AppResources.please_retry;
                        IsErrorVisible = true;
                    }
                    return;
                }
                else
                {
                    // With a saved list, the user is told older data is shown, and the rest of the
                    // method runs on that data.
                    ShowMessageBox("Error", galreriaAppListData.message + "\n\n" + Resources.AppResources.last_data);
                    galreriaAppListData = JsonConvert.DeserializeObject<GALRERIAAppListData>(data);
                }
            }
            // Saved before the loop below edits the items. The cache therefore keeps relative icon
            // paths, so a later fallback does not add the base address twice.
            DependencyService.Get<IRaldeLin>().SetAppListData(JsonConvert.SerializeObject(galreriaAppListData));
            // Apps the device reports, keyed by app id, each with its installed versionName.
            // getButtonType and the install records below read it.
            Dictionary<string, AppInfoData> galreriaApps = RaldeLinUtility.GetGALRERIAApps();
            string tabName = "";
            GALRERIAAppData MAPPINXAppData = null;
            GALRERIAAppData MAPPCNINXAppData = null;
            // The selected tab's name is remembered before the bar is cleared, so the same
            // category can be selected again after the rebuild.
            if (slBottomBar.Children.Count != 0)
            {
                for (int i = 0; i < slBottomBar.Children.Count; i++)
                {
                    TabView tabView = (TabView)slBottomBar.Children[i];
                    if (tabView.GetTabIsSelected())
                    {
                        tabName = tabView.GetTabName();
                        break;
                    }
                }
            }
            // The old tabs are removed here, and setTab creates new ones once the pages are built.
            slBottomBar.Children.Clear();
            Dictionary<string, InstalledData> installedDatas = RaldeLinUtility.GetInstalledDatas();
            // Each app lands in exactly one category list. Installed or waiting-update apps also
            // go into INSTALLED, so the same object can sit on the installed page and on its
            // category page.
            List<GALRERIAAppData> INSTALLED = new List<GALRERIAAppData>();
            List<GALRERIAAppData> SUPPLY = new List<GALRERIAAppData>();
            List<GALRERIAAppData> PMRD = new List<GALRERIAAppData>();
            List<GALRERIAAppData> QM = new List<GALRERIAAppData>();
            List<GALRERIAAppData> GPMC = new List<GALRERIAAppData>();
            List<GALRERIAAppData> BMIE = new List<GALRERIAAppData>();
            List<GALRERIAAppData> EHS = new List<GALRERIAAppData>();
            List<GALRERIAAppData> HRGA = new List<GALRERIAAppData>();
            List<GALRERIAAppData> MIS = new List<GALRERIAAppData>();
            List<GALRERIAAppData> CIM = new List<GALRERIAAppData>();
            List<GALRERIAAppData> OTHER = new List<GALRERIAAppData>();
            int waitUpdateCount = 0;
            foreach (GALRERIAAppData galreriaAppData in galreriaAppListData.data)
            {
                // For this id, the entry's version is compared part by part with the running app's
                // version after splitting on dots, and each of the three cases leaves for
                // App.GoAppDetailPage and stops the rebuild. For example, 2.3.1 against 2.4.0 has
                // equal majors and a lower minor, so it leaves; 2.5 against 3.0 has a lower major
                // and leaves; 2.5 against 2.5.1 differs in part count and leaves; 2.5.0 against
                // 2.5.9 continues, because only the first two parts are compared.
                if (galreriaAppData.app_id.Equals("5833KPNxBYS"))
                {
                    string[] currVersion = RaldeLinUtility.GetVersionName().Split('.');
                    string[] newVersion = galreriaAppData.app_version.Split('.');
                    if (currVersion.Length != newVersion.Length)
                    {
                        App.GoAppDetailPage();
                        return;
                    }
                    else if ((int.Parse(currVersion[0]) == int.Parse(newVersion[0])) && (int.Parse(currVersion[1]) < int.Parse(newVersion[1])))
                    {
                        App.GoAppDetailPage();
                        return;
                    }
                    else if (int.Parse(currVersion[0]) < int.Parse(newVersion[0]))
                    {
                        App.GoAppDetailPage();
                        return;
                    }
                }
                // Localised button captions are copied onto every item for the list cells to show.
                galreriaAppData.update = Resources.AppResources.update;
                galreriaAppData.launch = Resources.AppResources.launch;
                galreriaAppData.install = Resources.AppResources.install;
                galreriaAppData.buttonType = getButtonType(galreriaApps, galreriaAppData.package_name, galreriaAppData.redirect_uri, galreriaAppData.app_id, galreriaAppData.app_version);
                // Icon paths become absolute by prefixing the download base address.
                galreriaAppData.icon_path = RaldeLinUtility.GetDownloadUrl() + galreriaAppData.icon_path;
                // These two ids skip the version comparison: their state is only installed or not
                // installed. iOS probes the redirect URI and Android calls HasMAPP. Both objects
                // are kept for getMappStatus, which may change them again.
                if (galreriaAppData.app_id.Equals("vY2abOSB7X3") || galreriaAppData.app_id.Equals("8noFsEalKUP"))
                {
                    if (galreriaAppData.app_id.Equals("vY2abOSB7X3"))
                    {
                        MAPPINXAppData = galreriaAppData;
                    }
                    else if (galreriaAppData.app_id.Equals("8noFsEalKUP"))
                    {
                        MAPPCNINXAppData = galreriaAppData;
                    }
                    bool hasApp = false;
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        hasApp = RaldeLinUtility.HasApp(galreriaAppData.redirect_uri);
                    }
                    else if (Device.RuntimePlatform == Device.Android)
                    {
                        hasApp = DependencyService.Get<IRaldeLin>().HasMAPP();
                    }
                    if (hasApp)
                    {
                        galreriaAppData.buttonType = App.ButtonType_Installed;
                    }
                    else
                    {
                        galreriaAppData.buttonType = App.ButtonType_NotInstall;
                    }
                }
                // For apps the device has, the installation is reported to the server and stored
                // locally when no record exists or the recorded version differs from the installed
                // one. For example, a record of 1.0 with 1.1 installed is reported again.
                if (galreriaApps.ContainsKey(galreriaAppData.app_id))
                {
                    if (!installedDatas.ContainsKey(galreriaAppData.app_id) || !installedDatas[galreriaAppData.app_id].versionName.Equals(galreriaApps[galreriaAppData.app_id].versionName))
                    {
                        AppStoreAPI.RecordInstalledApp(galreriaAppData.app_id, galreriaAppData.app_name, galreriaApps[galreriaAppData.app_id].versionName);
                        RaldeLinUtility.AddInstalledData(new InstalledData()
                        {
                            appId = galreriaAppData.app_id,
                            appName = galreriaAppData.app_name,
                            versionName = galreriaApps[galreriaAppData.app_id].versionName,
                            packageName = galreriaAppData.package_name,
                            bundleId = galreriaAppData.bundle_id
                        });
                    }
                }
                // Installed and waiting-update apps get their IFCM topic subscription and join
                // INSTALLED; only the waiting ones count toward the badge.
                if (galreriaAppData.buttonType == App.ButtonType_Installed || galreriaAppData.buttonType == App.ButtonType_WaitUpdate)
                {
                    DependencyService.Get<Interfaces.IFCM>().SubscribeToTopic(galreriaAppData.app_name);
                    INSTALLED.Add(galreriaAppData);
                    if (galreriaAppData.buttonType == App.ButtonType_WaitUpdate)
                    {
                        waitUpdateCount++;
                    }
                }
                
                // Category values without their own case fall into OTHER, just like
                // Category_Other.
                switch (galreriaAppData.category)
                {
                    case App.Category_Other:
                        OTHER.Add(galreriaAppData);
                        break;
                    case App.Category_Supply:
                        SUPPLY.Add(galreriaAppData);
                        break;
                    case App.Category_PMRD:
                        PMRD.Add(galreriaAppData);
                        break;
                    case App.Category_QM:
                        QM.Add(galreriaAppData);
                        break;
                    case App.Category_GPMC:
                        GPMC.Add(galreriaAppData);
                        break;
                    case App.Category_BMIE:
                        BMIE.Add(galreriaAppData);
                        break;
                    case App.Category_EHS:
                        EHS.Add(galreriaAppData);
                        break;
                    case App.Category_HRGA:
                        HRGA.Add(galreriaAppData);
                        break;
                    case App.Category_MIS:
                        MIS.Add(galreriaAppData);
                        break;
                    case App.Category_CIM:
                        CIM.Add(galreriaAppData);
                        break;
                    default:
                        OTHER.Add(galreriaAppData);
                        break;
                }
            }
            // The badge gets the wait-update count, even when it is zero, together with its
            // formatted text.
            DependencyService.Get<IRaldeLin>().ShowWaitUpdateCount(waitUpdateCount, string.Format(Resources.AppResources.wait_update, waitUpdateCount));
            // On a reload, setting null first makes the bound view drop the old pages before the
            // new list is filled.
            if (PageDatas == null)
            {
                PageDatas = new List<PageData>();
            }
            else
            {
                PageDatas = null;
                OnPropertyChanged("PageDatas");
                PageDatas = new List<PageData>();
            }
            // The installed page comes first and is always added, even when empty; the categories
            // follow in this order. setCategoryDataToPageData skips empty categories, so later
            // pages move down. The installed page must be built first because it marks the special
            // id with -1, which the category builders then read.
            setInstalledDataToPageData(INSTALLED);
            setCategoryDataToPageData(MIS, App.Category_MIS);
            setCategoryDataToPageData(HRGA, App.Category_HRGA);
            setCategoryDataToPageData(SUPPLY, App.Category_Supply);
            setCategoryDataToPageData(CIM, App.Category_CIM);
            setCategoryDataToPageData(PMRD, App.Category_PMRD);
            setCategoryDataToPageData(QM, App.Category_QM);
            setCategoryDataToPageData(GPMC, App.Category_GPMC);
            setCategoryDataToPageData(BMIE, App.Category_BMIE);
            setCategoryDataToPageData(EHS, App.Category_EHS);
            setCategoryDataToPageData(OTHER, App.Category_Other);
            // One notification after all pages are added, because List<T> does not report
            // additions.
            OnPropertyChanged("PageDatas");
            // setTab adds new TabViews sized from the page count and fills them with the first
            // group.
            setTab();
            // With no remembered tab, the first page is shown. Otherwise the tab with the same
            // name is selected by its child index, and when no tab matches, PagePosition keeps its
            // old value.
            if (string.IsNullOrEmpty(tabName))
            {
                PagePosition = 0;
            }
            else
            {
                for (int i = 0; i < slBottomBar.Children.Count; i++)
                {
                    TabView tabView = (TabView)slBottomBar.Children[i];
                    string name = tabView.GetTabName();
                    if (!string.IsNullOrEmpty(name) && name.Equals(tabName))
                    {
                        PagePosition = i;
                        break;
                    }
                }
            }
            HideLoadingView();
            // Runs after the pages exist, because a hidden status removes the two special entries
            // from those pages.
            getMappStatus(installedDatas, MAPPINXAppData, MAPPCNINXAppData);
            // When a network is available, the device id is sent to the server if the stored and
            // newly computed ids differ.
            if (RaldeLinUtility.HasNetwork())
            {
                string deviceId = RaldeLinUtility.GetDeviceId();
                string newDeviceId = RaldeLinUtility.GetNewDeviceId();
                if (!deviceId.Equals(newDeviceId))
                {
                    AppStoreAPI.UpdateDeviceId();
                }
            }
        }

        /// <summary>
        /// Adjusts the two special entries from a server status. It runs only when both entries
        /// were found, and a non-zero code changes nothing. With display false, both entries are
        /// removed from every section on every page. With display true, their button states are
        /// set, and when the app is present, the first entry's installation is recorded.
        /// </summary>
        async void getMappStatus(Dictionary<string, InstalledData> installedDatas, GALRERIAAppData MAPPINXAppData, GALRERIAAppData MAPPCNINXAppData)
        {
			if (installedDatas == null || MAPPINXAppData == null || MAPPCNINXAppData == null)
			{
                return;
			}

            MappStatusData mappStatusData = await AppStoreAPI.GetMappStatus();

            if (mappStatusData.code == 0)
            {
                if (mappStatusData.display)
                {
                    bool hasMapp = false;
                    // Presence is probed through a fixed URL scheme on iOS and through HasMAPP on
                    // Android.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        hasMapp = RaldeLinUtility.HasApp("teamplus://");
                    }
                    else if (Device.RuntimePlatform == Device.Android)
                    {
                        hasMapp = DependencyService.Get<IRaldeLin>().HasMAPP();
                    }
                    // An empty version follows presence alone, and a version containing Error
                    // marks both entries as not installed. Otherwise an absent app is not
                    // installed and an equal version is installed. A version with a different
                    // number of dot parts also counts as installed, while a different version of
                    // the same length waits for update. For example, status 1.3.0 against entry
                    // 1.2.0 waits, and 1.2 against 1.2.0 is installed. Only the first entry's
                    // version is compared, and both entries always get the same state.
                    if (mappStatusData.mapp_current_version == null || mappStatusData.mapp_current_version.Equals(""))
                    {
                        if (hasMapp)
                        {
                            MAPPINXAppData.buttonType = App.ButtonType_Installed;
                            MAPPCNINXAppData.buttonType = App.ButtonType_Installed;
                        }
                        else
                        {
                            MAPPINXAppData.buttonType = App.ButtonType_NotInstall;
                            MAPPCNINXAppData.buttonType = App.ButtonType_NotInstall;
                        }
                    }
                    else if (!mappStatusData.mapp_current_version.Contains("Error"))
                    {
                        if (!hasMapp)
                        {
                            MAPPINXAppData.buttonType = App.ButtonType_NotInstall;
                            MAPPCNINXAppData.buttonType = App.ButtonType_NotInstall;
                        }
                        else
                        {
                            if (!mappStatusData.mapp_current_version.Equals(MAPPINXAppData.app_version))
                            {
                                if (mappStatusData.mapp_current_version.Split('.').Length != MAPPINXAppData.app_version.Split('.').Length)
                                {
                                    MAPPINXAppData.buttonType = App.ButtonType_Installed;
                                    MAPPCNINXAppData.buttonType = App.ButtonType_Installed;
                                }
                                else
                                {
                                    MAPPINXAppData.buttonType = App.ButtonType_WaitUpdate;
                                    MAPPCNINXAppData.buttonType = App.ButtonType_WaitUpdate;
                                }
                            }
                            else
                            {
                                MAPPINXAppData.buttonType = App.ButtonType_Installed;
                                MAPPCNINXAppData.buttonType = App.ButtonType_Installed;
                            }
                        }
                    }
                    else
                    {
                        MAPPINXAppData.buttonType = App.ButtonType_NotInstall;
                        MAPPCNINXAppData.buttonType = App.ButtonType_NotInstall;
                    }
                    // Recording happens only when the app is present and only under the first
                    // entry's id. The recorded version is the entry's own version, except that a
                    // different same-length version from the server is recorded instead. A record
                    // is written when none exists, and in the same-length and equal-version cases
                    // also when the stored version differs.
                    if (hasMapp)
                    {
                        if (mappStatusData.mapp_current_version == null || mappStatusData.mapp_current_version.Equals(""))
                        {
                            if (!installedDatas.ContainsKey(MAPPINXAppData.app_id))
                            {
                                AppStoreAPI.RecordInstalledApp(MAPPINXAppData.app_id, MAPPINXAppData.app_name, MAPPINXAppData.app_version);
                                RaldeLinUtility.AddInstalledData(new InstalledData()
                                {
                                    appId = MAPPINXAppData.app_id,
                                    appName = MAPPINXAppData.app_name,
                                    versionName = MAPPINXAppData.app_version,
                                    packageName = MAPPINXAppData.package_name,
                                    bundleId = MAPPINXAppData.bundle_id
                                });
                            }
                        }
                        else if (!mappStatusData.mapp_current_version.Contains("Error"))
                        {
                            if (!mappStatusData.mapp_current_version.Equals(MAPPINXAppData.app_version))
                            {
                                if (mappStatusData.mapp_current_version.Split('.').Length != MAPPINXAppData.app_version.Split('.').Length)
                                {
                                    if (!installedDatas.ContainsKey(MAPPINXAppData.app_id))
                                    {
                                        AppStoreAPI.RecordInstalledApp(MAPPINXAppData.app_id, MAPPINXAppData.app_name, MAPPINXAppData.app_version);
                                        RaldeLinUtility.AddInstalledData(new InstalledData()
                                        {
                                            appId = MAPPINXAppData.app_id,
                                            appName = MAPPINXAppData.app_name,
                                            versionName = MAPPINXAppData.app_version,
                                            packageName = MAPPINXAppData.package_name,
                                            bundleId = MAPPINXAppData.bundle_id
                                        });
                                    }
                                }
                                else
                                {
                                    if (!installedDatas.ContainsKey(MAPPINXAppData.app_id) || !installedDatas[MAPPINXAppData.app_id].versionName.Equals(mappStatusData.mapp_current_version))
                                    {
                                        AppStoreAPI.RecordInstalledApp(MAPPINXAppData.app_id, MAPPINXAppData.app_name, mappStatusData.mapp_current_version);
                                        RaldeLinUtility.AddInstalledData(new InstalledData()
                                        {
                                            appId = MAPPINXAppData.app_id,
                                            appName = MAPPINXAppData.app_name,
                                            versionName = mappStatusData.mapp_current_version,
                                            packageName = MAPPINXAppData.package_name,
                                            bundleId = MAPPINXAppData.bundle_id
                                        });
                                    }
                                }
                            }
                            else
                            {
                                if (!installedDatas.ContainsKey(MAPPINXAppData.app_id) || !installedDatas[MAPPINXAppData.app_id].versionName.Equals(MAPPINXAppData.app_version))
                                {
                                    AppStoreAPI.RecordInstalledApp(MAPPINXAppData.app_id, MAPPINXAppData.app_name, MAPPINXAppData.app_version);
                                    RaldeLinUtility.AddInstalledData(new InstalledData()
                                    {
                                        appId = MAPPINXAppData.app_id,
                                        appName = MAPPINXAppData.app_name,
                                        versionName = MAPPINXAppData.app_version,
                                        packageName = MAPPINXAppData.package_name,
                                        bundleId = MAPPINXAppData.bundle_id
                                    });
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Display false hides both entries by removing them from every section of
                    // every page; Remove on a section that lacks the item does nothing.
                    foreach (PageData pageData in PageDatas)
                    {
                        foreach (AppListData list in pageData.data)
                        {
                            list.Remove(MAPPINXAppData);
                            list.Remove(MAPPCNINXAppData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates at most five TabViews. With up to five pages, each page gets a tab. With more,
        /// the bar shows four pages and a more tab, and paging between groups uses sentinel indexes
        /// near int.MinValue and int.MaxValue, which cannot collide with page indexes. For example,
        /// a 360-wide bar with 3 pages gives 120 per tab, and with 6 or more pages 72.
        /// </summary>
        void setTab()
        {
            int tabCount;
            if (PageDatas.Count <= 5)
            {
                tabCount = PageDatas.Count;
                tabWidth = (int)(slBottomBar.Width / PageDatas.Count);
            }
            else
            {
                tabCount = 5;
                tabWidth = (int)(slBottomBar.Width / 5d);
            }
            for (int i = 0; i < tabCount; i++)
            {
                TabView tabView = new TabView();
                tabView.WidthRequest = tabWidth;
                // Sentinels work as follows: MaxValue opens the second group, MaxValue - 1 opens
                // the third, MinValue and MinValue + 1 return to the first, and MinValue + 2
                // returns from the third to the second. Any other value is a page index and
                // becomes PagePosition.
                tabView.setTabTappedDelegate((index) =>
                {
                    if (index == int.MinValue)
                    {
                        setTab1();
                        return;
                    }
                    else if (index == int.MaxValue)
                    {
                        setTab2();
                        return;
                    }
                    else if (index == int.MinValue + 1)
                    {
                        setTab1();
                        return;
                    }
                    else if (index == int.MaxValue - 1)
                    {
                        setTab3();
                        return;
                    }
                    else if (index == int.MinValue + 2)
                    {
                        setTab2();
                        return;
                    }
                    PagePosition = index;
                });
                slBottomBar.Children.Add(tabView);
            }
            // Fills the new tabs with the first group of pages.
            setTab1();
        }

        /// <summary>
        /// First group. With five pages or fewer, child i shows page i and is never hidden, because
        /// setTab2 and setTab3 are reached only with more pages. With more, children 0 to 3 show
        /// pages 0 to 3, and child 4 becomes the more tab, with MaxValue as both its index and its
        /// category.
        /// </summary>
        void setTab1()
        {
            if (PageDatas.Count <= 5)
            {
                for (int i = 0; i < PageDatas.Count; i++)
                {
                    TabView tabView = (TabView)slBottomBar.Children[i];
                    PageData pageData = PageDatas[i];
                    tabView.SetIndexAndCategory(i, pageData.category);
                    if (i == PagePosition)
                    {
                        tabView.SetTabSelected(i);
                    }
                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    TabView tabView = (TabView)slBottomBar.Children[i];
                    tabView.IsVisible = true;
                    PageData pageData = PageDatas[i];
                    tabView.SetIndexAndCategory(i, pageData.category);
                    if (i == PagePosition)
                    {
                        tabView.SetTabSelected(i);
                    }
                }
                TabView moreTab = (TabView)slBottomBar.Children[4];
                moreTab.IsVisible = true;
                moreTab.SetIndexAndCategory(int.MaxValue, int.MaxValue);
            }
        }

        /// <summary>
        /// Second group, reached from the more tab, from the back tab of the third group, or when
        /// PagePosition is 4 to 7. All tabs are hidden, then only the needed ones are shown, with
        /// child 0 as the back tab. With up to eight pages, page i sits at child i - 3, so pages 4
        /// to 7 fill children 1 to 4; with six pages only children 1 and 2 appear. With nine or
        /// more, pages 4 to 6 fill children 1 to 3 and child 4 moves forward.
        /// </summary>
        void setTab2()
        {
            for (int i = 0; i < slBottomBar.Children.Count; i++)
            {
                TabView tabView = (TabView)slBottomBar.Children[i];
                tabView.IsVisible = false;
            }
            if (PageDatas.Count <= 8)
            {
                TabView backTab = (TabView)slBottomBar.Children[0];
                backTab.IsVisible = true;
                backTab.SetIndexAndCategory(int.MinValue, int.MinValue);
                for (int i = 4; i < PageDatas.Count; i++)
                {
                    TabView tabView = (TabView)slBottomBar.Children[i - 3];
                    tabView.IsVisible = true;
                    PageData pageData = PageDatas[i];
                    tabView.SetIndexAndCategory(i, pageData.category);
                    if (i == PagePosition)
                    {
                        tabView.SetTabSelected(i);
                    }
                }
            }
            else
            {
                TabView backTab = (TabView)slBottomBar.Children[0];
                backTab.IsVisible = true;
                backTab.SetIndexAndCategory(int.MinValue + 1, int.MinValue + 1);
                for (int i = 4; i < 7; i++)
                {
                    TabView tabView = (TabView)slBottomBar.Children[i - 3];
                    tabView.IsVisible = true;
                    PageData pageData = PageDatas[i];
                    tabView.SetIndexAndCategory(i, pageData.category);
                    if (i == PagePosition)
                    {
                        tabView.SetTabSelected(i);
                    }
                }
                TabView forwardTab = (TabView)slBottomBar.Children[4];
                forwardTab.IsVisible = true;
                forwardTab.SetIndexAndCategory(int.MaxValue - 1, int.MaxValue - 1);
            }
        }

        /// <summary>
        /// Third group, used only with nine or more pages. Child 0 goes back to the second group,
        /// and page i sits at child i - 6. At most eleven pages exist (the installed page plus ten
        /// categories), so pages 7 to 10 fit children 1 to 4.
        /// </summary>
        void setTab3()
        {
            for (int i = 0; i < slBottomBar.Children.Count; i++)
            {
                TabView tabView = (TabView)slBottomBar.Children[i];
                tabView.IsVisible = false;
            }
            TabView backTab = (TabView)slBottomBar.Children[0];
            backTab.IsVisible = true;
            backTab.SetIndexAndCategory(int.MinValue + 2, int.MinValue + 2);
            for (int i = 7; i < PageDatas.Count; i++)
            {
                TabView tabView = (TabView)slBottomBar.Children[i - 6];
                tabView.IsVisible = true;
                PageData pageData = PageDatas[i];
                tabView.SetIndexAndCategory(i, pageData.category);
                if (i == PagePosition)
                {
                    tabView.SetTabSelected(i);
                }
            }
        }

        /// <summary>
        /// Builds page 0 from INSTALLED, with category -1 and one section for each category holding
        /// at least one app; each section's right title shows its count. The section order here is
        /// fixed and differs from the tab order. The page is added even when INSTALLED is empty, so
        /// index 0 always exists.
        /// </summary>
        void setInstalledDataToPageData(List<GALRERIAAppData> INSTALLED)
        {
            PageData pageData = new PageData();
            pageData.mainDetailViewModel = this;
            pageData.data = new System.Collections.ObjectModel.ObservableCollection<AppListData>();
            pageData.category = -1;
            if (INSTALLED.Count > 0)
            {
                AppListData SUPPLYAppListData = new AppListData();
                SUPPLYAppListData.LeftTitle = Resources.AppResources.supply;
                AppListData PMRDAppListData = new AppListData();
                PMRDAppListData.LeftTitle = Resources.AppResources.pmrd;
                AppListData QMAppListData = new AppListData();
                QMAppListData.LeftTitle = Resources.AppResources.qm;
                AppListData GPMCAppListData = new AppListData();
                GPMCAppListData.LeftTitle = Resources.AppResources.gpmc;
                AppListData BMIEAppListData = new AppListData();
                BMIEAppListData.LeftTitle = Resources.AppResources.bmie;
                AppListData EHSAppListData = new AppListData();
                EHSAppListData.LeftTitle = Resources.AppResources.ehs;
                AppListData HRGAAppListData = new AppListData();
                HRGAAppListData.LeftTitle = Resources.AppResources.hrga;
                AppListData MISAppListData = new AppListData();
                MISAppListData.LeftTitle = Resources.AppResources.mis;
                AppListData CIMAppListData = new AppListData();
                CIMAppListData.LeftTitle = Resources.AppResources.cim;
                AppListData OTHERAppListData = new AppListData();
                OTHERAppListData.LeftTitle = Resources.AppResources.other;
                foreach (GALRERIAAppData galreriaAppData in INSTALLED)
                {
                    // An installed special id is marked -1. The object is shared with its category
                    // list, so setCategoryDataToPageData, which runs after this, sees the marker
                    // and files the item under installed apps.
                    if (galreriaAppData.app_id.Equals("5833KPNxBYS") && galreriaAppData.buttonType == App.ButtonType_Installed)
                    {
                        galreriaAppData.buttonType = -1;
                    }
                    if (galreriaAppData.category == App.Category_Other)
                    {
                        OTHERAppListData.Add(galreriaAppData);
                    }
                    else if (galreriaAppData.category == App.Category_Supply)
                    {
                        SUPPLYAppListData.Add(galreriaAppData);
                    }
                    else if (galreriaAppData.category == App.Category_PMRD)
                    {
                        PMRDAppListData.Add(galreriaAppData);
                    }
                    else if (galreriaAppData.category == App.Category_QM)
                    {
                        QMAppListData.Add(galreriaAppData);
                    }
                    else if (galreriaAppData.category == App.Category_GPMC)
                    {
                        GPMCAppListData.Add(galreriaAppData);
                    }
                    else if (galreriaAppData.category == App.Category_BMIE)
                    {
                        BMIEAppListData.Add(galreriaAppData);
                    }
                    else if (galreriaAppData.category == App.Category_EHS)
                    {
                        EHSAppListData.Add(galreriaAppData);
                    }
                    else if (galreriaAppData.category == App.Category_HRGA)
                    {
                        HRGAAppListData.Add(galreriaAppData);
                    }
                    else if (galreriaAppData.category == App.Category_MIS)
                    {
                        MISAppListData.Add(galreriaAppData);
                    }
                    else if (galreriaAppData.category == App.Category_CIM)
                    {
                        CIMAppListData.Add(galreriaAppData);
                    }
                    else
                    {
                        OTHERAppListData.Add(galreriaAppData);
                    }
                }
                // Titles are formatted only after every item has been added, so each count is
                // final.
                SUPPLYAppListData.RightTitle = string.Format(Resources.AppResources.app_count, SUPPLYAppListData.Count);
                PMRDAppListData.RightTitle = string.Format(Resources.AppResources.app_count, PMRDAppListData.Count);
                QMAppListData.RightTitle = string.Format(Resources.AppResources.app_count, QMAppListData.Count);
                GPMCAppListData.RightTitle = string.Format(Resources.AppResources.app_count, GPMCAppListData.Count);
                BMIEAppListData.RightTitle = string.Format(Resources.AppResources.app_count, BMIEAppListData.Count);
                EHSAppListData.RightTitle = string.Format(Resources.AppResources.app_count, EHSAppListData.Count);
                HRGAAppListData.RightTitle = string.Format(Resources.AppResources.app_count, HRGAAppListData.Count);
                MISAppListData.RightTitle = string.Format(Resources.AppResources.app_count, MISAppListData.Count);
                CIMAppListData.RightTitle = string.Format(Resources.AppResources.app_count, CIMAppListData.Count);
                OTHERAppListData.RightTitle = string.Format(Resources.AppResources.app_count, OTHERAppListData.Count);
                if (SUPPLYAppListData.Count != 0)
                {
                    pageData.data.Add(SUPPLYAppListData);
                }
                if (PMRDAppListData.Count != 0)
                {
                    pageData.data.Add(PMRDAppListData);
                }
                if (QMAppListData.Count != 0)
                {
                    pageData.data.Add(QMAppListData);
                }
                if (GPMCAppListData.Count != 0)
                {
                    pageData.data.Add(GPMCAppListData);
                }
                if (BMIEAppListData.Count != 0)
                {
                    pageData.data.Add(BMIEAppListData);
                }
                if (EHSAppListData.Count != 0)
                {
                    pageData.data.Add(EHSAppListData);
                }
                if (HRGAAppListData.Count != 0)
                {
                    pageData.data.Add(HRGAAppListData);
                }
                if (MISAppListData.Count != 0)
                {
                    pageData.data.Add(MISAppListData);
                }
                if (CIMAppListData.Count != 0)
                {
                    pageData.data.Add(CIMAppListData);
                }
                if (OTHERAppListData.Count != 0)
                {
                    pageData.data.Add(OTHERAppListData);
                }
            }
            PageDatas.Add(pageData);
        }

        /// <summary>
        /// Builds one category page with wait-update, installed and not-installed sections in that
        /// order, leaving out empty sections. An empty category adds no page at all, which shifts
        /// the indexes of every later page and tab.
        /// </summary>
        void setCategoryDataToPageData(List<GALRERIAAppData> categoryAppData, int category)
        {
            PageData pageData = new PageData();
            pageData.mainDetailViewModel = this;
            pageData.data = new System.Collections.ObjectModel.ObservableCollection<AppListData>();
            pageData.category = category;
            if (categoryAppData.Count > 0)
            {
                AppListData waitUpdateAppListData = new AppListData();
                waitUpdateAppListData.LeftTitle = Resources.AppResources.wait_for_update;
                AppListData installAppListData = new AppListData();
                installAppListData.LeftTitle = Resources.AppResources.installed_apps;
                AppListData notInstallAppListData = new AppListData();
                notInstallAppListData.LeftTitle = Resources.AppResources.not_installed_apps;
                foreach (GALRERIAAppData galreriaAppData in categoryAppData)
                {
                    if (galreriaAppData.buttonType == App.ButtonType_NotInstall)
                    {
                        notInstallAppListData.Add(galreriaAppData);
                    }
                    else if (galreriaAppData.buttonType == App.ButtonType_Installed)
                    {
                        installAppListData.Add(galreriaAppData);
                    }
                    else if (galreriaAppData.buttonType == App.ButtonType_WaitUpdate)
                    {
                        waitUpdateAppListData.Add(galreriaAppData);
                    }
                    // Separate check rather than another branch: the -1 marker set by
                    // setInstalledDataToPageData is filed under installed apps here.
                    if (galreriaAppData.app_id.Equals("5833KPNxBYS") && galreriaAppData.buttonType == -1)
                    {
                        installAppListData.Add(galreriaAppData);
                    }
                }

                waitUpdateAppListData.RightTitle = string.Format(Resources.AppResources.app_count, waitUpdateAppListData.Count);
                installAppListData.RightTitle = string.Format(Resources.AppResources.app_count, installAppListData.Count);
                notInstallAppListData.RightTitle = string.Format(Resources.AppResources.app_count, notInstallAppListData.Count);

                if (waitUpdateAppListData.Count != 0)
                {
                    pageData.data.Add(waitUpdateAppListData);
                }
                if (installAppListData.Count != 0)
                {
                    pageData.data.Add(installAppListData);
                }
                if (notInstallAppListData.Count != 0)
                {
                    pageData.data.Add(notInstallAppListData);
                }
            }
            else
            {
                return;
            }
            PageDatas.Add(pageData);
        }

        /// <summary>
        /// Android checks the package name; iOS needs both an openable redirect URI and a device
        /// record for the id. An absent app is NotInstall. A present app is Installed only when the
        /// device record's versionName equals the store version as a string, and otherwise
        /// WaitUpdate. For example, installed 1.0.2 against store 1.0.3 waits, and so does 1.0
        /// against 1.0.0. On Android, a present app with no device record also waits.
        /// </summary>
        int getButtonType(Dictionary<string, AppInfoData> galreriaApps, string packageName, string redirectUri, string appId, string appVersion)
        {
            bool isInstalled = false;
            if (Device.RuntimePlatform == Device.Android)
            {
                isInstalled = RaldeLinUtility.HasApp(packageName);
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                isInstalled = RaldeLinUtility.HasApp(redirectUri) && galreriaApps.ContainsKey(appId);
            }
            if (!isInstalled)
            {
                return App.ButtonType_NotInstall;
            }
            else
            {
                if (galreriaApps.ContainsKey(appId) && galreriaApps[appId].versionName.Equals(appVersion))
                {
                    return App.ButtonType_Installed;
                }
                return App.ButtonType_WaitUpdate;
            }
        }

        /// <summary>
        /// Signs out in a fixed order. The push token is cleared and the device revoked while the
        /// loading view shows. Then the push connection closes and the shared data, the auth-app
        /// flag and the region flag are reset. Finally the IFCM connection closes and
        /// App.GoLoginPage runs.
        /// </summary>
        void logout()
        {
            AppStoreAPI.SetFCMToken("");
            ShowLoadingView();
            AppStoreAPI.RevokeDevice(commonData.empno, commonData.comid, commonData.devicekey);
            disconnect();
            HideLoadingView();
            RaldeLinUtility.ClearSharedData("");
            RaldeLinUtility.SetIsRegisteredAuthApp(false);
            DependencyService.Get<IRaldeLin>().SetIsUserInTW("");
            disconnectFCM();
            App.GoLoginPage();
        }

        /// <summary>
        /// Marks index as selected on every tab and stores it in PagePosition. With more than five
        /// pages, it shows the group that contains the index: 0 to 3 the first group, 4 to 6 the
        /// second, 7 the third when more than eight pages exist and the second otherwise, 8 and
        /// above the third. For example, with nine pages index 7 shows the third group holding
        /// pages 7 and 8; with eight pages it is the last tab of the second group. With no tabs it
        /// does nothing.
        /// </summary>
        void changeTabSelected(int index)
        {
            if (slBottomBar.Children.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < slBottomBar.Children.Count; i++)
            {
                TabView tabView = (TabView)slBottomBar.Children[i];
                tabView.SetTabSelected(index);
            }
            PagePosition = index;
            if (PageDatas.Count > 5)
            {
                if (PagePosition == 4 || PagePosition == 5 || PagePosition == 6)
                {
                    setTab2();
                }
                else if (PagePosition == 7)
                {
                    if (PageDatas.Count > 8)
                    {
                        setTab3();
                        return;
                    }
                    else
                    {
                        setTab2();
                    }
                }
                else if (PagePosition >= 8)
                {
                    setTab3();
                    return;
                }
                else
                {
                    setTab1();
                }
            }
        }

        void subscribeMessagingCenter()
        {
            // Another page reports a new button state as object[] { appId string, buttonType int
            // }, and every page is updated. On page 0 only the first matching item's state
            // changes, and the item keeps its section. On category pages the item also moves to
            // the section for its new state.
            MessagingCenter.Subscribe<BasePage, object[]>(GetPage(), "ChangeButtonStatus", (sender, arg) =>
            {
                string appId = (string)arg[0];
                int buttonType = (int)arg[1];
                for (int i = 0; i < PageDatas.Count; i++)
                {
                    PageData pageData = PageDatas[i];
                    if (i == 0)
                    {
                        bool isFind = false;
                        foreach (AppListData appListData in pageData.data)
                        {
                            foreach (GALRERIAAppData galreriaAppData in appListData)
                            {
                                if (galreriaAppData.app_id.Equals(appId))
                                {
                                    galreriaAppData.buttonType = buttonType;
                                    isFind = true;
                                    break;
                                }
                            }
                            if (isFind)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // While the sections are scanned, the map records, for each button type,
                        // the first section holding an item of that type; that section becomes the
                        // insert target. Sections after the match still add their first item's
                        // type, because the map is updated before the break on data.
                        GALRERIAAppData data = null;
                        AppListData deleteAppListData = null;
                        Dictionary<int, AppListData> buttonTypeAppListData = new Dictionary<int, AppListData>();
                        foreach (AppListData appListData in pageData.data)
                        {
                            foreach (GALRERIAAppData galreriaAppData in appListData)
                            {
                                if (!buttonTypeAppListData.ContainsKey(galreriaAppData.buttonType))
                                {
                                    buttonTypeAppListData.Add(galreriaAppData.buttonType, appListData);
                                }
                                if (data != null)
                                {
                                    break;
                                }
                                if (galreriaAppData.app_id.Equals(appId))
                                {
                                    int oldButtonType = galreriaAppData.buttonType;
                                    galreriaAppData.buttonType = buttonType;
                                    data = galreriaAppData;
                                    // Removing from the section being enumerated is followed
                                    // straight away by a break, so that enumerator is never
                                    // advanced again.
                                    appListData.Remove(galreriaAppData);
                                    appListData.RightTitle = string.Format(Resources.AppResources.app_count, appListData.Count);
                                    if (appListData.Count == 0)
                                    {
                                        // The emptied section's own entry is dropped, so it is
                                        // not reused as an insert target. The item may already
                                        // carry its new type (page 0 holds the same object), and
                                        // that key may belong to an earlier section: it stays.
                                        if (buttonTypeAppListData[oldButtonType] == appListData)
                                        {
                                            buttonTypeAppListData.Remove(oldButtonType);
                                        }
                                        deleteAppListData = appListData;
                                        break;
                                    }
                                    break;
                                }
                            }
                        }
                        // The emptied section is removed after the scan rather than during it,
                        // because changing pageData.data inside its own foreach would make the
                        // enumerator throw.
                        if (deleteAppListData != null)
                        {
                            pageData.data.Remove(deleteAppListData);
                        }
                        if (data != null)
                        {
                            // An existing section for the new state takes the item at its top and
                            // refreshes its count.
                            if (buttonTypeAppListData.ContainsKey(buttonType))
                            {
                                AppListData appListData = buttonTypeAppListData[buttonType];
                                appListData.Insert(0, data);
                                appListData.RightTitle = string.Format(Resources.AppResources.app_count, appListData.Count);
                            }
                            else
                            {
                                // Otherwise a new section is made at the position the fixed order
                                // requires: wait-update first, installed after a known wait-update
                                // section or else first, and not-installed last.
                                AppListData newAppListData = new AppListData();
                                newAppListData.Add(data);
                                newAppListData.RightTitle = string.Format(Resources.AppResources.app_count, newAppListData.Count);
                                if (buttonType == App.ButtonType_WaitUpdate)
                                {
                                    newAppListData.LeftTitle = Resources.AppResources.wait_for_update;
                                    pageData.data.Insert(0, newAppListData);
                                }
                                else if (buttonType == App.ButtonType_Installed)
                                {
                                    newAppListData.LeftTitle = Resources.AppResources.installed_apps;
                                    if (buttonTypeAppListData.ContainsKey(App.ButtonType_WaitUpdate))
                                    {
                                        pageData.data.Insert(1, newAppListData);
                                    }
                                    else
                                    {
                                        pageData.data.Insert(0, newAppListData);
                                    }
                                }
                                else if (buttonType == App.ButtonType_NotInstall)
                                {
                                    newAppListData.LeftTitle = Resources.AppResources.not_installed_apps;
                                    pageData.data.Add(newAppListData);
                                }
                            }
                        }
                    }
                }
                // Re-announces PageDatas so bindings pick up the changed sections and titles.
                OnPropertyChanged("PageDatas");
            });

            // App can request a toolbar badge refresh, which swaps the toolbar through
            // refreshNoReadCount.
            MessagingCenter.Subscribe<App>(App.GetApp(), "RefreshNoReadCount", (sender) =>
            {
                refreshNoReadCount();
            });
        }

        /// <summary>
        /// Public reload entry for other screens; it follows the same path as the error retry.
        /// </summary>
        public void Refresh()
        {
            getAppList();
        }

        /// <summary>
        /// Passing false makes the next onAppearing skip one reload, after which onAppearing sets
        /// the flag back to true.
        /// </summary>
        public void SetIsNeedRefresh(bool isNeedRefresh)
        {
            this.isNeedRefresh = isNeedRefresh;
        }


        /// <summary>
        /// Refreshes one app after it changes elsewhere. With a zero code, the button state is
        /// recomputed from the current device records and written, together with the new version,
        /// onto every item with that id. The installed page and the category page share objects, so
        /// one item may be written twice; items stay in their current sections.
        /// </summary>
        public async void RefreshAppList(string appId)
        {
            GALRERIAAppDetailData galreriaAppDetailData = await AppStoreAPI.GetAppInfo(appId);
            if (galreriaAppDetailData.code == 0)
            {
                Dictionary<string, AppInfoData> galreriaApps = RaldeLinUtility.GetGALRERIAApps();
                int buttonType = getButtonType(galreriaApps, galreriaAppDetailData.data.package_name, galreriaAppDetailData.data.redirect_uri, galreriaAppDetailData.data.app_id, galreriaAppDetailData.data.app_version);
                foreach (PageData pageData in PageDatas)
                {
                    foreach (AppListData appListData in pageData.data)
                    {
                        foreach (GALRERIAAppData galreriaAppData in appListData)
                        {
                            if (galreriaAppData.app_id.Equals(appId))
                            {
                                galreriaAppData.app_version = galreriaAppDetailData.data.app_version;
                                galreriaAppData.buttonType = buttonType;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zero and -1 both count as nothing unread and pick the plain toolbar.
        /// </summary>
        void refreshNoReadCount()
        {
            int noReadCount = DependencyService.Get<IPush>().GetNoReadCount();
            if (noReadCount == 0 || noReadCount == -1)
            {
                showEmailToolbar();
            }
            else
            {
                showNewEmailToolbar();
            }
        }

        /// <summary>
        /// Registration wins when both flags are set; with neither set, the icon already shown is
        /// left as it is.
        /// </summary>
        private void setLeft2Icon()
        {
            if (isRegisterFidoVisible)
            {
                statusBar.SetLeft2Icon("icon_fingerprint.png");
            }
            else if (isQRCodeLoginVisible)
            {
                statusBar.SetLeft2Icon("icon_qrcode.png");
            }
        }

        /// <summary>
        /// Asks the server whether the user may register, which needs a code of 200. A missing code
        /// stays 0 and is shown as an error with the message, or with ERROR when there is none. On
        /// success the whole server JSON goes to IFido Register with the employee number and name,
        /// and the outcome arrives in registerFidoResultDelegate.
        /// </summary>
        async void clickRegisterFido()
        {
            ShowLoadingView();
            string json = await AppStoreAPI.RegisterFidoCheckUser();
            HideLoadingView();
            JToken jToken;
            JObject json_object = JObject.Parse(json);
            int code = 0;
            string message = "";
            if (json_object.TryGetValue("code", out jToken))
            {
                code = jToken.Value<int>();
            }
            if (code != 200)
            {
                if (json_object.TryGetValue("message", out jToken))
                {
                    message = jToken.Value<string>();
                }
                else
                {
                    message = "ERROR";
                }
                ShowMessageBox("", code.ToString() + " - " + message);
                return;
            }
         
            DependencyService.Get<Interfaces.IFido>().Register(json, RaldeLinUtility.GetCommonData().empno, RaldeLinUtility.GetCommonData().name, registerFidoResultDelegate);
        }

        /// <summary>
        /// Handles the platform register result. With code 200 and a credential, the credential is
        /// saved on the server, and a 200 from that call switches the user to QR-code login.
        /// Failures are told apart only by exact message text in several languages, so any other
        /// text falls through to the generic code - message box.
        /// </summary>
        async void registerFidoResultDelegate(string json)
        {
            JToken jToken;
            JObject json_object = JObject.Parse(json);
            int code = 0;
            string message = "";
            if (json_object.TryGetValue("code", out jToken))
            {
                code = jToken.Value<int>();
            }
            if (json_object.TryGetValue("message", out jToken))
            {
                message = jToken.Value<string>();
            }
            if (code == 200)
            {
                if (json_object.TryGetValue("credential", out jToken))
                {
                    string credential = jToken.Value<string>();
                    ShowLoadingView();
                    json = await AppStoreAPI.SaveFidoCredential(credential);
                    HideLoadingView();
                    json_object = JObject.Parse(json);
                    if (json_object.TryGetValue("code", out jToken))
                    {
                        code = jToken.Value<int>();
                    }
                    if (json_object.TryGetValue("message", out jToken))
                    {
                        message = jToken.Value<string>();
                    }
                    if (code == 200)
                    {
                        DependencyService.Get<IRaldeLin>().SetIsLoginByFido(true);
                        isRegisterFidoVisible = false;
                        isQRCodeLoginVisible = true;
                        setLeft2Icon();
                        ShowMessageBox("", Resources.AppResources.register_success);
                    }
                    else
                    {
                        ShowMessageBox("", code.ToString() + " - " + message);
                    }
                }
                else
                {
                    ShowMessageBox("", Resources.AppResources.no_credentialId_data);
                }
            }
            else
            {
                // An existing credential on the device counts as registered: the same switch to
                // QR-code login happens, with a different message.
                if (message.Equals("One of the excluded credentials exists on the local device") || message.Equals("The operation couldn’t be completed. (FidoLib.WAKError error 9.)") || message.Equals("無法完成作業。（FidoLib.WAKError錯誤9 。）") || message.Equals("无法完成作业。（FidoLib.WAKError错误9 。）"))
                {
                    DependencyService.Get<IRaldeLin>().SetIsLoginByFido(true);
                    isRegisterFidoVisible = false;
                    isQRCodeLoginVisible = true;
                    setLeft2Icon();
                    ShowMessageBox("", Resources.AppResources.has_been_setup_passwordless_login);
                }
                else if (message.Equals("The operation couldn’t be completed. (FidoLib.WAKError error 10.)") || message.Equals("無法完成作業。（FidoLib.WAKError錯誤10 。）") || message.Equals("无法完成作业。（FidoLib.WAKError错误10 。）"))
                {
                    ShowMessageBox("", Resources.AppResources.passcode_not_set);
                }
                else if (message.Equals("The operation couldn’t be completed. (FidoLib.WAKError error 11.)") || message.Equals("無法完成作業。（FidoLib.WAKError錯誤11 。）") || message.Equals("无法完成作业。（FidoLib.WAKError错误11 。）"))
                {
                    ShowMessageBox("", Resources.AppResources.passcode_not_set2);
                }
                else if (message.Equals("已取消") || message.Equals("Something went wrong during registration") || message.Equals("The device is not secured with any screen lock") || message.Equals("The operation couldn’t be completed. (FidoLib.WAKError error 4.)") || message.Equals("無法完成作業。（FidoLib.WAKError錯誤4 。）") || message.Equals("无法完成作业。（FidoLib.WAKError错误4 。）"))
                {

                }
                else
                {
                    // Messages matched by none of the sets above, including the empty set that
                    // silently ignores cancellation and screen-lock texts, are shown as code -
                    // message.
                    ShowMessageBox("", code.ToString() + " - " + message);
                }
            }
        }

        /// <summary>
        /// A true result from CheckCameraPermission lets the scan start now. Otherwise
        /// getCameraPermissionDelegate, passed in here, handles a later answer, and on iOS the user
        /// is also offered the settings page.
        /// </summary>
        async void clickScanQRCode()
        {
            if (DependencyService.Get<IRaldeLin>().CheckCameraPermission(getCameraPermissionDelegate))
            {
                runScanQRCode();
            }
            else
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    if (await DisplayAlertUtility.ShowMessageBox(masterDetailPage, "Error", Resources.AppResources.need_permission3, Resources.AppResources.yes, Resources.AppResources.no))
                    {
                        DependencyService.Get<IRaldeLin>().OpenSettings();
                    }
                }
            }
        }

        /// <summary>
        /// Camera permission answer: a grant starts the scan, and a refusal shows the permission
        /// message.
        /// </summary>
        void getCameraPermissionDelegate(bool isSuccess)
        {
            if (isSuccess)
            {
                runScanQRCode();
            }
            else
            {
                ShowMessageBox("Error", Resources.AppResources.need_permission3);
            }
        }

        /// <summary>
        /// Scans a QR value into key, and an empty result ends quietly. The value goes to the
        /// server, and a 200 asks the user to confirm a web login as the stored employee. A second
        /// server call then returns the user's registered credentials for the platform login.
        /// </summary>
        async void runScanQRCode()
        {
            key = await DependencyService.Get<IQRCode>().ScanAsync();
            if (!string.IsNullOrEmpty(key))
            {
                ShowLoadingView();
                string json = await AppStoreAPI.ScanQRCode(key);
                HideLoadingView();
                JToken jToken;
                JObject json_object = JObject.Parse(json);
                int code = 0;
                string message = "";
                if (json_object.TryGetValue("code", out jToken))
                {
                    code = jToken.Value<int>();
                }
                if (json_object.TryGetValue("message", out jToken))
                {
                    message = jToken.Value<string>();
                }
                if (code == 200)
                {
                    if (await DisplayAlertUtility.ShowMessageBox(masterDetailPage, "", string.Format(Resources.AppResources.sure_login_by, RaldeLinUtility.GetAuthInfoData().commonData.empno), Resources.AppResources.yes, Resources.AppResources.no))
                    {
                        ShowLoadingView();
                        json = await AppStoreAPI.LoginFidoCheckUser(RaldeLinUtility.GetAuthInfoData().commonData.empno);
                        HideLoadingView();
                        json_object = JObject.Parse(json);
                        // code is reset so a reply without a code is not read as the 200 from the
                        // scan call.
                        code = 0;
                        if (json_object.TryGetValue("code", out jToken))
                        {
                            code = jToken.Value<int>();
                        }
                        if (code != 200)
                        {
                            // 3003 is handled as not registered: the device flag and the icon
                            // switch back to registration.
                            if (code == 3003)
                            {
                                DependencyService.Get<IRaldeLin>().SetIsLoginByFido(false);
                                isRegisterFidoVisible = true;
                                isQRCodeLoginVisible = false;
                                setLeft2Icon();
                                ShowMessageBox(Resources.AppResources.has_not_been_setup_passwordless_login, Resources.AppResources.has_not_been_setup_passwordless_login_message);
                            }
                            else
                            {
                                if (json_object.TryGetValue("message", out jToken))
                                {
                                    message = jToken.Value<string>();
                                    ShowMessageBox("", code.ToString() + " - " + message);
                                }
                                else
                                {
                                    ShowMessageBox("", "ERROR");
                                }
                            }
                            return;
                        }
                        // The platform login starts only when publicKeyCredentialDescriptors is a
                        // non-empty array. Otherwise the not-set-up message shows, and the icon
                        // stays unchanged.
                        if (json_object.TryGetValue("publicKeyCredentialDescriptors", out jToken) && jToken.HasValues && jToken.Value<JArray>().Count > 0)
                        {
                            DependencyService.Get<Interfaces.IFido>().Login(json, loginFidoResultDelegate);
                            return;
                        }
                        ShowMessageBox(Resources.AppResources.has_not_been_setup_passwordless_login, Resources.AppResources.has_not_been_setup_passwordless_login_message);
                    }
                }
                else
                {
                    ShowMessageBox("", code.ToString() + " - " + message);
                }
            }
        }

        /// <summary>
        /// Handles the platform login result. With 200 and a credential, the scanned key and the
        /// credential are sent to the server, whose reply may carry its result under code or,
        /// failing that, under status.
        /// </summary>
        async void loginFidoResultDelegate(string json)
        {
            JToken jToken;
            JObject json_object = JObject.Parse(json);
            int code = 0;
            string message = "";
            if (json_object.TryGetValue("code", out jToken))
            {
                code = jToken.Value<int>();
            }
            if (json_object.TryGetValue("message", out jToken))
            {
                message = jToken.Value<string>();
            }
            if (code == 200)
            {
                if (json_object.TryGetValue("credential", out jToken))
                {
                    string credential = jToken.Value<string>();
                    ShowLoadingView();
                    json = await AppStoreAPI.QRCodeLogin(key, credential);
                    HideLoadingView();
                    json_object = JObject.Parse(json);
                    if (json_object.TryGetValue("code", out jToken))
                    {
                        code = jToken.Value<int>();
                    }
                    else if (json_object.TryGetValue("status", out jToken))
                    {
                        code = jToken.Value<int>();
                    }
                    if (json_object.TryGetValue("message", out jToken))
                    {
                        message = jToken.Value<string>();
                    }
                    if (code == 200)
                    {
                        ShowMessageBox("", Resources.AppResources.web_login_success);
                    }
                    else
                    {
                        ShowMessageBox("", code.ToString() + " - " + message);
                    }
                }
                else
                {
                    ShowMessageBox("", Resources.AppResources.no_credentialId_data);
                }
            }
            else
            {
                // Cancellation and missing-credential messages show nothing; two other fixed
                // message sets show the not-set-up and passcode prompts.
                if (message.Equals("Did not get user selected credential.") || message.Equals("已取消") || message.Equals("None of the allowed credentials can be authenticated") || message.Equals("Cannot find credential in local KeyStore or database") || message.Equals("The operation couldn’t be completed. (FidoLib.WAKError error 4.)") || message.Equals("無法完成作業。（FidoLib.WAKError錯誤4 。）") || message.Equals("无法完成作业。（FidoLib.WAKError错误4 。）"))
                {

                }
                else if (message.Equals("The operation couldn’t be completed. (FidoLib.WAKError error 6.)") || message.Equals("無法完成作業。（FidoLib.WAKError錯誤6 。）") || message.Equals("无法完成作业。（FidoLib.WAKError错误6 。）"))
                {
                    ShowMessageBox(Resources.AppResources.has_not_been_setup_passwordless_login, Resources.AppResources.has_not_been_setup_passwordless_login_message);
                }
                else if (message.Equals("The operation couldn’t be completed. (FidoLib.WAKError error 10.)") || message.Equals("無法完成作業。（FidoLib.WAKError錯誤10 。）") || message.Equals("无法完成作业。（FidoLib.WAKError错误10 。）"))
                {
                    ShowMessageBox("", Resources.AppResources.passcode_not_set);
                }
                else
                {
                    ShowMessageBox("", code.ToString() + " - " + message);
                }
            }
        }

        void showDownloadView()
        {
            IsDownloadViewVisible = true;
        }

        void hideDownloadView()
        {
            IsDownloadViewVisible = false;
        }

        /// <summary>
        /// Converts bytes to whole kilobytes before the cast to int. For example, 1,572,864 bytes
        /// becomes 1536, and 1,000 bytes becomes 0.
        /// </summary>
        void setProgress(long total, long progress)
        {
            Total = (int)(total / 1024);
            Progress = (int)(progress / 1024);
        }

        /// <summary>
        /// Suppresses the reload for the return trip, then opens the talk room list.
        /// </summary>
        void clickEmail()
        {
            SetIsNeedRefresh(false);
            NavigateToPage(new TalkRoomListPage());
        }

        /// <summary>
        /// Each get builds a new Command; this one opens the master pane.
        /// </summary>
        public ICommand LeftCommand
        {
            get { return new Command(clickUser); }
        }

        void clickUser()
        {
            masterDetailPage.IsPresented = true;
        }

        /// <summary>
        /// Runs registration or QR-code login according to the icon flags, with registration
        /// checked first.
        /// </summary>
        public ICommand Left2Command
        {
            get { return new Command(clickRegisterFidoOrScanQRCode); }
        }

        void clickRegisterFidoOrScanQRCode()
        {
            if (isRegisterFidoVisible)
            {
                clickRegisterFido();
            }
            else if (isQRCodeLoginVisible)
            {
                clickScanQRCode();
            }
        }

        public ICommand RightCommand
        {
            get { return new Command(clickLogout); }
        }

        /// <summary>
        /// Ignored while a download shows progress, so logout cannot interrupt downloadAPK;
        /// otherwise logout runs only after the user confirms.
        /// </summary>
        async void clickLogout()
        {
            if (IsDownloadViewVisible)
            {
                return;
            }
            if (await ShowMessageBoxHasTwoButton("", Resources.AppResources.logout, Resources.AppResources.yes, Resources.AppResources.no))
            {
                logout();
            }
        }

        /// <summary>
        /// Lets the view report a page change, such as a swipe, so the tab bar follows
        /// PagePosition.
        /// </summary>
        public ICommand PositionSelectedCommand
        {
            get { return new Command(positionSelected); }
        }

        void positionSelected()
        {
            changeTabSelected(PagePosition);
        }

        public ICommand ErrorCommand
        {
            get { return new Command(clickError); }
        }

        /// <summary>
        /// The retry button of the error view reloads the whole list.
        /// </summary>
        void clickError()
        {
            getAppList();
        }
    }
}
