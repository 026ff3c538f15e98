/*
 * Declares the platform services that shared app code calls, so each platform can supply its own
 * implementation. It covers device and app identity, stored login and per-app data, installed and
 * favorite app lists, and permission checks. It also covers installing and launching apps, dialogs
 * and toasts, network and Wi-Fi state, screen brightness, and cached app list and icon data.
 * Nothing in the interface fixes an order of calls; each member stands on its own.
 */
using System.Collections.Generic;

namespace RaldeLin
{
    public interface IRaldeLin
    {
        bool GetIsRegisteredAuthApp();
        void SetIsRegisteredAuthApp(bool isRegisteredAuthApp);
        string GetAppId();
        string GetVersionName();
        string GetManufacturer();
        string GetModel();
        string GetDeviceId();
        string GetNewDeviceId();
        string GetDeviceKey();
        string GetSDKVersion();
        string GetOSVersion();
        CommonData GetCommonData();
        /// <summary>
        /// The verify screen stores its CommonData through a SetCommonData call only after a
        /// successful login reply.
        /// </summary>
        void SetCommonData(CommonData commonData);
        AppData GetAppData(string appId);
        void SetAppData(AppData appData);
        AuthInfoData GetAuthInfoData();
        string GetAccessToken();
        string GetDomainName();
        string GetDownloadUrl();
        void ClearSharedData(string tempAppId);
        Dictionary<string, InstalledData> GetInstalledDatas();
        void AddInstalledData(InstalledData installedData);
        List<FavoriteData> GetFavoriteData();
        void AddFavoriteData(FavoriteData favoriteData);
        void RemoveFavoriteData(string appId, string appName);
        Dictionary<string, AppInfoData> GetGALRERIAApps();
        /// <summary>
        /// Each permission check returns a bool and also takes a delegate type declared on App; the
        /// interface does not say when that delegate is invoked.
        /// </summary>
        bool CheckWriteExternalStoragePermission(App.GetWriteExternalStoragePermissionDelegate getWriteExternalStoragePermissionDelegate);
        bool CheckCallPhonePermission(App.GetCallPhonePermissionDelegate getCallPhonePermissionDelegate);
        bool CheckCameraPermission(App.GetCameraPermissionDelegate getCameraPermissionDelegate);
        bool CheckIgnoreBatteryOptimizationsPermission(App.GetIgnoreBatteryOptimizationsPermissionDelegate getIgnoreBatteryOptimizationsPermissionDelegate);
        string GetFilePath(string fileName);
        string InstallAPP(string filePath);
        bool HasApp(string path);
        /// <summary>
        /// The verify screen calls OpenApp with true and a web address to open its get-code login
        /// page.
        /// </summary>
        bool OpenApp(bool byRedirectUri, string path);
        void OpenSettings();
        /// <summary>
        /// The click delegate is declared on App, next to the title and item strings it is shown
        /// with.
        /// </summary>
        void ShowItemDialog(string title, string[] items, App.ItemDialogClickDelegate itemDialogClickDelegate);
        bool HasNetwork();
        Dictionary<string, string> GetWifiStatus();
        void CloseAPP();
        string GetNotificationId();
        /// <summary>
        /// This flag is carried as a string in both directions, unlike the Fido login flag below,
        /// which is a bool.
        /// </summary>
        void SetIsUserInTW(string inTW);
        string IsUserInTW();
        void SetIsLoginByFido(bool isLoginByFido);
        bool IsLoginByFido();
        void CallPhone(string phoneNumber);
        void ShowToast(string message);
        bool IsiPhoneXScreen();
        bool HasAirWatch();
        bool HasMAPP();
        float GetScreenBrightness();
        void SetScreenBrightness(float brightness);
        void SetAppListData(string appListData);
        string GetAppListData();
        /// <summary>
        /// Icon data is keyed by its url and held as a Base64 string; GetAppIconData takes the same
        /// url back.
        /// </summary>
        void SetAppIconData(string url, string appIconBase64String);
        string GetAppIconData(string url);
        void ShowWaitUpdateCount(int waitUpdateCount, string contentText);
    }
}
