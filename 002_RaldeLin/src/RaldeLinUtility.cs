/*
 * Exposes the platform IRaldeLin service as static calls for device and app identity, stored
 * common, app, installed and favorite data, the access token, server URLs, permission checks, and
 * installing, finding, opening and closing apps. Every method passes its arguments straight
 * through and returns the service's result, except GetProxyUrl, which reworks the string from
 * GetDomainName. Because this class keeps no state of its own, each Set and Get pair meets only
 * inside the service.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using RaldeLin.Resources;

namespace RaldeLin
{
    /// <summary>
    /// Thin static pass-throughs to the platform IRaldeLin service; each call resolves it again
    /// through DependencyService.
    /// </summary>
    public class RaldeLinUtility
    {
        public static String GetAppId()
        {
            return DependencyService.Get<IRaldeLin>().GetAppId();
        }

        public static String GetVersionName()
        {
            return DependencyService.Get<IRaldeLin>().GetVersionName();
        }

        public static String GetManufacturer()
        {
            return DependencyService.Get<IRaldeLin>().GetManufacturer();
        }

        public static String GetModel()
        {
            return DependencyService.Get<IRaldeLin>().GetModel();
        }

        public static String GetDeviceId()
        {
            // GetDeviceId and GetNewDeviceId are separate service calls, and nothing here relates
            // the value of one to the other.
            return DependencyService.Get<IRaldeLin>().GetDeviceId();
        }
        public static String GetNewDeviceId()
        {
            return DependencyService.Get<IRaldeLin>().GetNewDeviceId();
        }
        public static String GetDeviceKey()
        {
            return DependencyService.Get<IRaldeLin>().GetDeviceKey();
        }
        /// <summary>
        /// ConfigUtility parses this string as one integer on Android and as dot-separated integers
        /// on iOS, so the service must return that shape for CanDownload and CanShowFido to work.
        /// </summary>
        public static String GetSDKVersion()
        {
            return DependencyService.Get<IRaldeLin>().GetSDKVersion();
        }
        public static String GetOSVersion()
        {
            return DependencyService.Get<IRaldeLin>().GetOSVersion();
        }
        public static bool GetIsRegisteredAuthApp()
        {
            return DependencyService.Get<IRaldeLin>().GetIsRegisteredAuthApp();
        }

        public static void SetIsRegisteredAuthApp(bool isRegisteredAuthApp)
        {
            DependencyService.Get<IRaldeLin>().SetIsRegisteredAuthApp(isRegisteredAuthApp);
        }

        public static CommonData GetCommonData()
        {
            return DependencyService.Get<IRaldeLin>().GetCommonData();
        }

        public static void SetCommonData(CommonData commonData)
        {
            DependencyService.Get<IRaldeLin>().SetCommonData(commonData);
        }

        public static AppData GetAppData(String appId)
        {
            return DependencyService.Get<IRaldeLin>().GetAppData(appId);
        }

        public static void SetAppData(AppData appData)
        {
            DependencyService.Get<IRaldeLin>().SetAppData(appData);
        }

        public static void AddInstalledData(InstalledData installedData)
        {
            DependencyService.Get<IRaldeLin>().AddInstalledData(installedData);
        }

        public static List<FavoriteData> GetFavoriteData()
        {
            return DependencyService.Get<IRaldeLin>().GetFavoriteData();
        }

        public static AuthInfoData GetAuthInfoData()
        {
            return DependencyService.Get<IRaldeLin>().GetAuthInfoData();
        }

        public static String GetAccessToken()
        {
            return DependencyService.Get<IRaldeLin>().GetAccessToken();
        }

        /// <summary>
        /// GetProxyUrl derives its value from this string, so anything that changes the domain name
        /// also changes the proxy URL.
        /// </summary>
        public static String GetDomainName()
        {
            return DependencyService.Get<IRaldeLin>().GetDomainName();
        }

        public static String GetProxyUrl()
        {
            // Replaces every "/mdev_" in the domain name, so ".../api/proxy/mdev_" becomes
            // ".../api/proxy/". A string without that segment comes back unchanged, and a null
            // domain name makes Replace throw.
            return GetDomainName().Replace("/mdev_","/");
        }

        public static String GetDownloadUrl()
        {
            return DependencyService.Get<IRaldeLin>().GetDownloadUrl();
        }

        public static bool CheckWriteExternalStoragePermission(App.GetWriteExternalStoragePermissionDelegate getWriteExternalStoragePermissionDelegate)
        {
            // The delegate is handed to the service unchanged, and the bool returned is whatever
            // the service returns at call time.
            return DependencyService.Get<IRaldeLin>().CheckWriteExternalStoragePermission(getWriteExternalStoragePermissionDelegate);
        }

        public static bool CheckCallPhonePermission(App.GetCallPhonePermissionDelegate getCallPhonePermissionDelegate)
        {
            // Follows the same pattern as CheckWriteExternalStoragePermission, but with the
            // call-phone delegate type.
            return DependencyService.Get<IRaldeLin>().CheckCallPhonePermission(getCallPhonePermissionDelegate);
        }

        /**
         * 清空暫存資料夾
         */
        public static void ClearSharedData(String tempAppId)
        {
            // tempAppId is passed on as given; the service alone decides what gets cleared for it.
            DependencyService.Get<IRaldeLin>().ClearSharedData(tempAppId);
        }


        public static Dictionary<string, AppInfoData> GetGALRERIAApps()
        {
            return DependencyService.Get<IRaldeLin>().GetGALRERIAApps();
        }

        public static Dictionary<string, InstalledData> GetInstalledDatas()
        {
            return DependencyService.Get<IRaldeLin>().GetInstalledDatas();
        }
        //安装应用
        public static string InstallAPP(string filePath)
        {
            return DependencyService.Get<IRaldeLin>().InstallAPP(filePath);
        }
        //是否已安装应用
        public static bool HasApp(string redirectUri)
        {
            return DependencyService.Get<IRaldeLin>().HasApp(redirectUri);
        }

        //打开应用
        public static bool OpenApp(bool byRedirectUri, string path)
        {
            return DependencyService.Get<IRaldeLin>().OpenApp(byRedirectUri, path);
        }

        //关闭APP
        public static void CloseAPP()
        {
            DependencyService.Get<IRaldeLin>().CloseAPP();
        }

        public static bool HasNetwork()
        {
            return DependencyService.Get<IRaldeLin>().HasNetwork();
        }

    }
}
