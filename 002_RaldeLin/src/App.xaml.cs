/*
 * Holds the application's static shared state (IDs, flags, constants, the database handle and a
 * reference to the running App) and picks which page becomes the root. Each constructor loads
 * App.xaml and then chooses a start page. The default constructor decides from the stored
 * registration and token, and the others go straight to authorization with the arguments passed
 * in. Every Go* method replaces MainPage through the static app field, so a constructor must have
 * assigned that field before any of them runs. The database is created once per process, either on
 * demand or explicitly, and logging writes into it only after it exists.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

namespace RaldeLin
{
    public partial class App : Application
    {
        /// <summary>
        /// 呼叫打開的app id
        /// </summary>
        public static string appId;
        /// <summary>
        /// 呼叫打開的page name
        /// </summary>
        public static string pageName;
        /// <summary>
        /// 當前海報直播大廳room id
        /// </summary>
        public static string roomId;
        public static TalkRoomData talkRoomData;
        public static BasePage currentPage;
        /// <summary>
        /// 按鈕類別 待下載
        /// </summary>
        public const int ButtonType_WaitUpdate = 0;
        /// <summary>
        /// 按鈕類別 已可開啟
        /// </summary>
        public const int ButtonType_Installed = 1;
        /// <summary>
        /// 按鈕類別 下載安裝
        /// </summary>
        public const int ButtonType_NotInstall = 2;
        /// <summary>
        /// 類別 其他
        /// </summary>
        public const int Category_Other = 0;
        /// <summary>
        /// 類別 供應鏈
        /// </summary>
        public const int Category_Supply = 1;
        /// <summary>
        /// 類別 生技研發處
        /// </summary>
        public const int Category_PMRD = 2;
        /// <summary>
        /// 類別 品保處
        /// </summary>
        public const int Category_QM = 3;
        /// <summary>
        /// 類別 生產製造中心
        /// </summary>
        public const int Category_GPMC = 4;
        /// <summary>
        /// 類別 工業工程處
        /// </summary>
        public const int Category_BMIE = 5;
        /// <summary>
        /// 類別 環安衛處
        /// </summary>
        public const int Category_EHS = 6;
        /// <summary>
        /// 類別 人力資源暨總務處
        /// </summary>
        public const int Category_HRGA = 7;
        /// <summary>
        /// 類別 資訊管理處
        /// </summary>
        public const int Category_MIS = 8;
        /// <summary>
        /// 類別 智能製造整合處/智能化工作推動小組
        /// </summary>
        public const int Category_CIM = 9;

        /// <summary>
        /// The single running App that the static navigation methods act on. It stays null until a
        /// constructor assigns it.
        /// </summary>
        private static App app;

        /// <summary>
        /// Shared database handle. It stays null until SetRaldeLinDatabase or GetRaldeLinDatabase
        /// is called with a non-empty employee number.
        /// </summary>
        private static RaldeLinDatabase _Database;

        public static RaldeLinDatabase Database
        {
            get
            {
                return _Database;
            }
        }

        /// <summary>
        /// 呼叫取得撥打電話權限
        /// </summary>
        public delegate void GetCallPhonePermissionDelegate(bool isSuccess);
        /// <summary>
        /// 呼叫取得寫入硬碟權限
        /// </summary>
        public delegate void GetWriteExternalStoragePermissionDelegate(bool isSuccess);
        /// <summary>
        /// 呼叫取得相機權限
        /// </summary>
        public delegate void GetCameraPermissionDelegate(bool isSuccess);
        /// <summary>
        /// 呼叫取得忽略電池最佳化權限
        /// </summary>
        public delegate void GetIgnoreBatteryOptimizationsPermissionDelegate(bool isSuccess);
        /// <summary>
        /// 呼叫選單項目點擊
        /// </summary>
        public delegate void ItemDialogClickDelegate(int which);

        /// <summary>
        /// Get from php. 前台APP如果是測試時，為true
        /// </summary>
        public static bool isTest = false;

        public static bool isIgnoreSSLError = false;

        /// <summary>
        /// 是否顯示自建研討大廳
        /// </summary>
        public static bool isTalkRoomShow = true;

        /// <summary>
        /// 呼叫發佈版本有更新的提示
        /// </summary>
        public static string can_be_updated = RaldeLin.Resources.AppResources.can_be_updated;

        /// <summary>
        /// Get from php.
        /// </summary>
        public static string status = isTest ? "dev" : "prod";

        /// <summary>
        /// 紀錄登入時Fcm用
        /// </summary>
        public static List<string> topics = new List<string>();
        /// <summary>
        /// Backing field for AppTheme. It is empty until the parameterless constructor sets it to
        /// "light"; the other constructors leave it unchanged.
        /// </summary>
        private static string _AppTheme = "";

        /// <summary>
        /// 主題顏色(white/dark)
        /// </summary>
        public static string AppTheme
        {
            get { return _AppTheme; }
            // Only stores the string. Setting it does not swap the merged resource dictionaries.
            set {
                _AppTheme = value;
            }
        }

        /// <summary>
        /// 呼叫FIDO註冊結果成功
        /// </summary>
        public delegate void RegisterFidoResultDelegate(string json);
        /// <summary>
        /// 呼叫FIDO登入結果
        /// </summary>
        public delegate void LoginFidoResultDelegate(string json);

        public App()
        {
            InitializeComponent();
            // Assigned before the navigation calls below, because they dereference app.
            app = this;
#pragma warning disable CS0618 // 類型或成員已經過時
            // The theme is merged into the dictionary that InitializeComponent loaded from App.xaml,
            // so both the theme's keys and App.xaml's keys resolve.
            Application.Current.Resources.MergedDictionaries.Add(new Styles.WhiteTheme());
            AppTheme = "light";
#pragma warning restore CS0618 // 類型或成員已經過時
            // Three-way start: registered with a token goes to the main page, registered without a
            // token goes to authorization for the stored app id, and not registered goes to login.
            if (RaldeLinUtility.GetIsRegisteredAuthApp())
            {
                // GetAuthInfoData().appData is dereferenced directly, so it must be non-null
                // whenever the app reports itself as registered.
                if (!string.IsNullOrEmpty(RaldeLinUtility.GetAuthInfoData().appData.access_token))
                {
                    GoMainPage();
                }
                else
                {
                    GoAuthorizePage(RaldeLinUtility.GetAppId());
                }
            }
            else
            {
                GoLoginPage();
            }
        }

        public App(string appId)
        {
            InitializeComponent();
            // The static reference is replaced by this instance only on Android. On other
            // platforms app keeps whatever an earlier constructor stored, and GoAuthorizePage acts
            // on that.
            if(Device.RuntimePlatform == Device.Android)
            {
                app = this;
            }
            GoAuthorizePage(appId);
        }

        public App(int status, string message)
        {
            InitializeComponent();
            if (Device.RuntimePlatform == Device.Android)
            {
                app = this;
            }
            // Passes the status code and message through unchanged to the authorize page.
            GoAuthorizePage(status, message);
        }

        public static void GoMainPage()
        {
            // Unlike the other Go* methods, the main page is set directly, without a
            // NavigationPage wrapper or bar colours.
            app.MainPage = new RaldeLin.MainPage();
            
        }

        public static void GoLoginPage()
        {
            // Wrapping the page in a NavigationPage gives it a navigation bar, and the next two
            // lines colour it white with black text. The three login and authorize methods repeat
            // this same setup.
            NavigationPage mainpage = new NavigationPage(new LoginPage());
#pragma warning disable CS0612 // 類型或成員已過時
            mainpage.BarBackgroundColor = Color.White;
            mainpage.BarTextColor = Color.Black;
#pragma warning restore CS0612 // 類型或成員已過時
            app.MainPage = mainpage;
        }

        public static void GoAuthorizePage(string appId)
        {
            NavigationPage mainpage = new NavigationPage(new AuthorizePage(appId));
#pragma warning disable CS0612 // 類型或成員已過時
            mainpage.BarBackgroundColor = Color.White;
            mainpage.BarTextColor = Color.Black;
#pragma warning restore CS0612 // 類型或成員已過時
            app.MainPage = mainpage;
        }

        public static void GoAuthorizePage(int status, string message)
        {
            NavigationPage mainpage = new NavigationPage(new AuthorizePage(status, message));
#pragma warning disable CS0612 // 類型或成員已過時
            mainpage.BarBackgroundColor = Color.White;
            mainpage.BarTextColor = Color.Black;
#pragma warning restore CS0612 // 類型或成員已過時
            app.MainPage = mainpage;
        }

        /// <summary>
        /// Test AppDetailPage
        /// </summary>
        public static void GoAppDetailPage()
        {
            // Opens the detail page for a fixed id with the ApplyHistory tag, as a standalone
            // navigation root.
            NavigationPage mainpage = new NavigationPage(new AppDetailPage("5833KPNxBYS", FormDetailTag.ApplyHistory));
#pragma warning disable CS0612 // 類型或成員已過時
            mainpage.BarBackgroundColor = Color.White;
            mainpage.BarTextColor = Color.Black;
#pragma warning restore CS0612 // 類型或成員已過時
            app.MainPage = mainpage;
        }

        public static void SetRaldeLinDatabase(string empNo)
        {
            // Always creates a new database for this employee number and replaces any existing
            // one.
            _Database = new RaldeLinDatabase(empNo);
        }

        /// <summary>
        /// Lazily creates the database on first use. Once it exists, empNo is ignored: a first call
        /// with "A" creates A's database, and a later call with "B" still returns A's.
        /// </summary>
        public static RaldeLinDatabase GetRaldeLinDatabase(string empNo)
        {
            if (_Database == null)
            {
                // Returns null without creating anything if there is no database yet and no
                // employee number to open one with.
                if (string.IsNullOrEmpty(empNo))
                {
                    return null;
                }
                _Database = new RaldeLinDatabase(empNo);
            }
            return _Database;
        }

        /// <summary>
        /// logcat顯示於呼叫端APP
        /// </summary>
        public static void SetLog(string message)
        {
            // Messages logged before any database exists are dropped silently.
            if (_Database != null)
            {
                // The timestamp is local time formatted as text with a four-digit year and 24-hour
                // clock, for example 2024/01/31 14:05:09.
                _Database.InsertLog(new LogData { time = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), message = message });
            }
        }

        /// <summary>
        /// 是否為內網環境
        /// </summary>
        /// <returns></returns>
        public static bool IsInternet()
        {
            // Uses the commonData from the stored auth info. It throws if that info or its
            // commonData is null.
            return IsInternet(RaldeLinUtility.GetAuthInfoData().commonData);
        }

        /// <summary>
        /// 是否為內網環境
        /// </summary>
        /// <returns></returns>
        public static bool IsInternet(CommonData commonData)
        {
            // A plain substring match against two fixed host prefixes, so any domainname
            // containing either one counts. A null domainname throws NullReferenceException.
            return (commonData.domainname.Contains("https://apptest.intranet.example") || commonData.domainname.Contains("https://app2.intranet.example"));
        }

        /// <summary>
        /// 取得目前App
        /// </summary>
        public static App GetApp()
        {
            // Returns null if no constructor has run yet.
            return app;
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
