/*
 * Serves the shared Forms code its Android side through IRaldeLin, which MainActivity.OnCreate
 * registers with DependencyService so that shared classes such as ImageConverter obtain it with
 * DependencyService.Get. The class holds no fields, so any instance behaves alike: settings,
 * caches, permission requests and device facts are all handled by RaldeLinAndroidManager's
 * statics. Members needing a Context take RaldeLinAndroidManager.GetActivity(), and
 * MainActivity.OnCreate initialises the manager with itself before it registers this class.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Widget;

namespace RaldeLin.Droid
{
    /// <summary>
    /// IRaldeLin on Android: each member forwards to the RaldeLinAndroidManager static of the same
    /// name; the six the manager has no counterpart for are below the others.
    /// </summary>
    public class RaldeLinAndroid : IRaldeLin
    {
        public bool GetIsRegisteredAuthApp()
        {
            return RaldeLinAndroidManager.GetIsRegisteredAuthApp();
        }

        public void SetIsRegisteredAuthApp(bool isRegisteredAuthApp)
        {
            RaldeLinAndroidManager.SetIsRegisteredAuthApp(isRegisteredAuthApp);
        }

        public string GetAppId()
        {
            return RaldeLinAndroidManager.GetAppId();
        }

        public string GetVersionName()
        {
            return RaldeLinAndroidManager.GetVersionName();
        }

        public string GetManufacturer()
        {
            return RaldeLinAndroidManager.GetManufacturer();
        }

        public string GetModel()
        {
            return RaldeLinAndroidManager.GetModel();
        }

        public string GetDeviceId()
        {
            return RaldeLinAndroidManager.GetDeviceId();
        }

        public string GetNewDeviceId()
        {
            return RaldeLinAndroidManager.GetNewDeviceId();
        }

        public string GetDeviceKey()
        {
            return RaldeLinAndroidManager.GetDeviceKey();
        }

        public string GetSDKVersion()
        {
            return RaldeLinAndroidManager.GetSDKVersion();
        }

        public string GetOSVersion()
        {
            return RaldeLinAndroidManager.GetOSVersion();
        }

        /// <summary>
        /// Its empno names the database that MainActivity opens to find the room of a tapped talk
        /// notification.
        /// </summary>
        public CommonData GetCommonData()
        {
            return RaldeLinAndroidManager.GetCommonData();
        }

        public void SetCommonData(CommonData commonData)
        {
            RaldeLinAndroidManager.SetCommonData(commonData);
        }

        public AppData GetAppData(string appId)
        {
            return RaldeLinAndroidManager.GetAppData(appId);
        }

        public void SetAppData(AppData appData)
        {
            RaldeLinAndroidManager.SetAppData(appData);
        }

        /// <summary>
        /// This is the manager's overload without a Context; MQTTManager and
        /// PushUtils.RefreshNoReadCount call the one taking a Context and read commonData.empno
        /// from it.
        /// </summary>
        public AuthInfoData GetAuthInfoData()
        {
            return RaldeLinAndroidManager.GetAuthInfoData();
        }

        public string GetAccessToken()
        {
            return RaldeLinAndroidManager.GetAccessToken();
        }

        public string GetDomainName()
        {
            return RaldeLinAndroidManager.GetDomainName();
        }

        public string GetDownloadUrl()
        {
            return RaldeLinAndroidManager.GetDownloadUrl();
        }

        public void ClearSharedData(string tempAppId)
        {
            RaldeLinAndroidManager.ClearSharedData(tempAppId);
        }

        public Dictionary<string, InstalledData> GetInstalledDatas()
        {
            return RaldeLinAndroidManager.GetInstalledDatas();
        }

        public void AddInstalledData(InstalledData installedData)
        {
            RaldeLinAndroidManager.AddInstalledData(installedData);
        }

        public List<FavoriteData> GetFavoriteData()
        {
            return RaldeLinAndroidManager.GetFavoriteData();
        }

        public void AddFavoriteData(FavoriteData favoriteData)
        {
            RaldeLinAndroidManager.AddFavoriteData(favoriteData);
        }

        public void RemoveFavoriteData(string appId, string appName)
        {
            RaldeLinAndroidManager.RemoveFavoriteData(appId, appName);
        }

        public Dictionary<string, AppInfoData> GetGALRERIAApps()
        {
            return RaldeLinAndroidManager.GetGALRERIAApps();
        }

        /// <summary>
        /// A request the manager makes comes back in MainActivity.OnRequestPermissionsResult as
        /// code 100, where success needs at least one result and the first one granted.
        /// </summary>
        public bool CheckWriteExternalStoragePermission(App.GetWriteExternalStoragePermissionDelegate getWriteExternalStoragePermissionDelegate)
        {
            return RaldeLinAndroidManager.CheckWriteExternalStoragePermission(getWriteExternalStoragePermissionDelegate);
        }

        /// <summary>
        /// Answered through request code 101 in MainActivity, with the same first-result rule.
        /// </summary>
        public bool CheckCallPhonePermission(App.GetCallPhonePermissionDelegate getCallPhonePermissionDelegate)
        {
            return RaldeLinAndroidManager.CheckCallPhonePermission(getCallPhonePermissionDelegate);
        }

        /// <summary>
        /// Answered through request code 102 in MainActivity, with the same first-result rule.
        /// </summary>
        public bool CheckCameraPermission(App.GetCameraPermissionDelegate getCameraPermissionDelegate)
        {
            return RaldeLinAndroidManager.CheckCameraPermission(getCameraPermissionDelegate);
        }

        /// <summary>
        /// The settings page the manager opens reports back in MainActivity.OnActivityResult as
        /// code 100, and only Result.Ok counts as granted.
        /// </summary>
        public bool CheckIgnoreBatteryOptimizationsPermission(App.GetIgnoreBatteryOptimizationsPermissionDelegate getIgnoreBatteryOptimizationsPermissionDelegate)
        {
            return RaldeLinAndroidManager.CheckIgnoreBatteryOptimizationsPermission(getIgnoreBatteryOptimizationsPermissionDelegate);
        }

        public string GetFilePath(string fileName)
        {
            return RaldeLinAndroidManager.GetFilePath(fileName);
        }

        public string InstallAPP(string filePath)
        {
            return RaldeLinAndroidManager.InstallAPP(filePath);
        }

        public bool HasApp(string path)
        {
            return RaldeLinAndroidManager.HasApp(path);
        }

        public void ShowItemDialog(string title, string[] items, App.ItemDialogClickDelegate itemDialogClickDelegate)
        {
            RaldeLinAndroidManager.ShowItemDialog(title, items, itemDialogClickDelegate);
        }

        public bool HasNetwork()
        {
            return RaldeLinAndroidManager.HasNetwork();
        }

        public void CloseAPP()
        {
            RaldeLinAndroidManager.CloseAPP();
        }

        /// <summary>
        /// PushUtils.ClearNotification cancels the notification whose tag is this id and whose id
        /// is 0, matching ShowNotification, which tags by app_id, or by room_id when app_id is
        /// absent.
        /// </summary>
        public string GetNotificationId()
        {
            return RaldeLinAndroidManager.GetNotificationId();
        }

        public void SetIsUserInTW(string inTW)
        {
            RaldeLinAndroidManager.SetIsUserInTW(inTW);
        }

        public string IsUserInTW()
        {
            return RaldeLinAndroidManager.IsUserInTW();
        }

        public void SetIsLoginByFido(bool isLoginByFido)
        {
            RaldeLinAndroidManager.SetIsLoginByFido(isLoginByFido);
        }

        public bool IsLoginByFido()
        {
            return RaldeLinAndroidManager.IsLoginByFido();
        }

        public void CallPhone(string phoneNumber)
        {
            RaldeLinAndroidManager.CallPhone(phoneNumber);
        }

        public bool HasAirWatch()
        {
            return RaldeLinAndroidManager.HasAirWatch();
        }

        public bool HasMAPP()
        {
            return RaldeLinAndroidManager.HasMAPP();
        }

        public float GetScreenBrightness()
        {
            return RaldeLinAndroidManager.GetScreenBrightness();
        }

        public void SetScreenBrightness(float brightness)
        {
            RaldeLinAndroidManager.SetScreenBrightness(brightness);
        }

        public void SetAppListData(string appListData)
        {
            RaldeLinAndroidManager.SetAppListData(appListData);
        }

        public string GetAppListData()
        {
            return RaldeLinAndroidManager.GetAppListData();
        }

        /// <summary>
        /// ImageConverter calls this only after a download, for a url with "?" followed by a part
        /// holding "=", passing the whole url and the bytes as Base64.
        /// </summary>
        public void SetAppIconData(string url, string appIconBase64String)
        {
            RaldeLinAndroidManager.SetAppIconData(url, appIconBase64String);
        }

        /// <summary>
        /// ImageConverter asks this before any download and decodes a non-empty answer as Base64
        /// instead of fetching the url; null or empty leads to a download.
        /// </summary>
        public string GetAppIconData(string url)
        {
            return RaldeLinAndroidManager.GetAppIconData(url);
        }

        /// <summary>
        /// When byRedirectUri is true, path is handed on as a redirect uri; otherwise it is handed
        /// on as a package name.
        /// </summary>
        public bool OpenApp(bool byRedirectUri, string path)
        {
            return byRedirectUri ? RaldeLinAndroidManager.OpenAppByRedirectUri(path) : RaldeLinAndroidManager.OpenAppByPackageName(path);
        }

        public Dictionary<string, string> GetWifiStatus()
        {
            // The manager's method takes a Context, so the current activity is passed.
            return RaldeLinAndroidManager.GetWifiStatus(RaldeLinAndroidManager.GetActivity());
        }

        /// <summary>
        /// Opens this app's page in the system settings.
        /// </summary>
        public void OpenSettings()
        {
            var activity = RaldeLinAndroidManager.GetActivity();
            // Android's application details action needs a "package:" uri naming the app to show.
            var intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings, Android.Net.Uri.Parse("package:" + activity.PackageName));
            // NewTask opens the settings page in a task of its own rather than in this app's.
            intent.AddFlags(ActivityFlags.NewTask);
            activity.StartActivity(intent);
        }

        public void ShowToast(string message)
        {
            // Uses the short duration, with the current activity as the toast's Context.
            Toast.MakeText(RaldeLinAndroidManager.GetActivity(), message, ToastLength.Short).Show();
        }

        /// <summary>
        /// Only iPhones have that screen.
        /// </summary>
        public bool IsiPhoneXScreen()
        {
            return false;
        }

        public void ShowWaitUpdateCount(int waitUpdateCount, string contentText)
        {
            // Through PushUtils, a count above zero shows or replaces the single notification
            // tagged WaitUpdateCount, titled APPStore, whose tap opens MainActivity with no
            // extras, while zero or less cancels it.
            PushUtils.ShowWaitUpdateCount(RaldeLinAndroidManager.GetActivity(), waitUpdateCount, contentText);
        }
    }
}
