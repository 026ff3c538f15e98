/*
 * Holds the constant identifiers sent for each server API, development and production proxy URLs
 * for each site key (TW, OA, FABTN and so on) with matching IP forms, APK download endpoints with
 * their IP forms, and the verification-code page URLs. Two static checks read the device OS
 * version through RaldeLinUtility.GetSDKVersion, which resolves the platform IRaldeLin service.
 * CanDownload compares that version with an app's minimum OS version, and CanShowFido compares it
 * with a fixed minimum per platform. Both parse version strings with int.Parse, so a non-numeric
 * value throws instead of returning false.
 */
using System;
using Xamarin.Forms;

namespace RaldeLin
{
    /// <summary>
    /// Has only constants and static methods, and holds no state between calls.
    /// </summary>
    public class ConfigUtility
    {
        /*
         *  API
         */

        //取得最大版號API
        public const string MaxVersionAPI = "0f79dfb9-4017-86c0-890d-dd62c0553145";

        //取得系統app列表API(原系統需要輸入帳密,新系統的token自動被上層識別)
        public const string AppListAPI = "27ab1377-e392-4e25-b550-577d48f7aa46";

        //取得配置檔訊息列表API
        public const string AppInfoAPI = "dd3aefb2-7136-45ab-a653-9230abc30a5f";

        //記錄APP已安裝紀錄API
        public const string RecordInstalledAppAPI = "6055dcca-99e9-4711-bedb-8bbc721d06f1";

        //取得訊息版資訊API
        public const string GetReplysAPI = "163c7850-3efe-44a3-965a-f676cee13fc9";

        //附言訊息版API
        public const string SendReplyAPI = "31817011-3ac2-4bce-ab50-d2a446e93871";

        //create talk room
        public const string CreateTalkRoomAPI = "9fb630cb-265d-4c49-a296-d1756ab452f0";

        //get talk room
        public const string GetTalkRoomAPI = "fac73db6-f2bd-4848-82d8-4254a611a3cc";

        //send message
        public const string SendMessageAPI = "2e58681f-3312-4fb0-b2c1-c172f98ec7ce";

        //setIOSDeviceToken API
        public const string SetIOSDeviceTokenAPI = "17997697-d59c-4ac8-914d-d307b165357d";

        //isUserInTW API
        public const string IsUserInTWAPI = "70abbba3-8d5c-469e-85bc-ac4fdfc151a3";

        //setFCMToken API
        public const string SetFCMTokenAPI = "1facaa71-a3a9-42a6-b407-f0eb88116e27";

        //取得app版本資訊
        public const string GetAppVersionInfoAPI = "d7a942e2-b32d-4a93-819c-89a451bc7668";

        //取得使用者gmapp啟用狀態
        public const string GetMappStatusAPI = "8eb1d656-abaf-4383-a71e-169c59f58dfb";

        //更新裝置設置設定
        public const string UpdateDeviceIdAPI = "8eb1d656-abaf-4383-a71e-169c59f58dfb";

        //註冊Fido
        public const string RegisterFidoCheckUserAPI = "13c78081-283e-4156-baf4-36fbb35b4af3";
        public const string SaveFidoCredentialAPI = "9a22e8b7-77bd-4d12-af5f-5a0b7dd259de";
        //登入Fido
        public const string LoginFidoCheckUserAPI = "0e7fd0cb-13f8-4135-9a01-aaa4be2e3480";

        //掃描QRCode
        public const string ScanQRCodeAPI = "9a824a26-49d1-41c4-87fe-f4ec6ab7dc43";
        /// <summary>
        /// The API values are opaque identifier strings; nothing in this class builds, splits or
        /// checks them.
        /// </summary>
        public const string QRCodeLoginAPI = "29db09ec-4e54-4ae9-905e-e90d0e16ebb8";


        /*
         *  WebApi server url
         */
        public const string DEVEL_TW_WEB_API_PROXY_SERVER_URL = "https://apptest.appstore.example/agency/api/proxy/mdev_";
        /// <summary>
        /// Several development sites share one intranet proxy URL, but each has its own constant,
        /// so changing one site's value leaves the others untouched.
        /// </summary>
        public const string DEVEL_OA_WEB_API_PROXY_SERVER_URL = "http://tnvtwebapi.intra.example/WebApi/Agency/api/service/mdev_";
        public const string DEVEL_FABTN_WEB_API_PROXY_SERVER_URL = "http://tnvtwebapi.intra.example/WebApi/Agency/api/service/mdev_";
        public const string DEVEL_FABT12_WEB_API_PROXY_SERVER_URL = "http://tnvtwebapi.intra.example/WebApi/Agency/api/service/mdev_";
        public const string DEVEL_FABT34_WEB_API_PROXY_SERVER_URL = "http://tnvtwebapi.intra.example/WebApi/Agency/api/service/mdev_";
        /// <summary>
        /// INTERNETNGB and INTERNETFS use HTTPS paths under agency/api/proxy, while the FAB* sites
        /// use HTTP paths under WebApi/Agency/api/service; all of them end in the same mdev_
        /// segment.
        /// </summary>
        public const string DEVEL_INTERNETNGB_WEB_API_PROXY_SERVER_URL = "https://ngb.appstore.example/agency/api/proxy/mdev_";
        public const string DEVEL_FABNGB_WEB_API_PROXY_SERVER_URL = "http://tnvtwebapi.intra.example/WebApi/Agency/api/service/mdev_";
        public const string DEVEL_INTERNETFS_WEB_API_PROXY_SERVER_URL = "https://fs.appstore.example/agency/api/proxy/mdev_";
        public const string DEVEL_FABFS_WEB_API_PROXY_SERVER_URL = "http://tnvtwebapi.intra.example/WebApi/Agency/api/service/mdev_";
        public const string DEVEL_FABNJ_WEB_API_PROXY_SERVER_URL = "http://tnvtwebapi.intra.example/WebApi/Agency/api/service/mdev_";

        /// <summary>
        /// Every proxy URL ends in mdev_. RaldeLinUtility.GetProxyUrl removes "/mdev_" from the
        /// domain name the platform service returns, so for one of these values it yields the URL
        /// without that last segment.
        /// </summary>
        public const string PROD_TW_WEB_API_PROXY_SERVER_URL = "https://app2.appstore.example/agency/api/proxy/mdev_";
        public const string PROD_OA_WEB_API_PROXY_SERVER_URL = "http://jnapp04.intra.example/WebApi/Agency/api/service/mdev_";
        public const string PROD_FABTN_WEB_API_PROXY_SERVER_URL = "http://tnvpwebapi.intra.example/WebApi/Agency/api/service/mdev_";
        public const string PROD_FABT12_WEB_API_PROXY_SERVER_URL = "http://jnapp04.intra.example/WebApi/Agency/api/service/mdev_";
        public const string PROD_FABT34_WEB_API_PROXY_SERVER_URL = "http://jnvpt3webapi.intra.example/WebApi/Agency/api/service/mdev_";
        /// <summary>
        /// INTERNETNGB and INTERNETFS have the same development and production values, so switching
        /// environment changes nothing for those two sites.
        /// </summary>
        public const string PROD_INTERNETNGB_WEB_API_PROXY_SERVER_URL = "https://ngb.appstore.example/agency/api/proxy/mdev_";
        public const string PROD_FABNGB_WEB_API_PROXY_SERVER_URL = "http://pnbwebapi.intra.example/WebApi/Agency/api/service/mdev_";
        public const string PROD_INTERNETFS_WEB_API_PROXY_SERVER_URL = "https://fs.appstore.example/agency/api/proxy/mdev_";
        public const string PROD_FABFS_WEB_API_PROXY_SERVER_URL = "http://fsipmapp012.intra.example/WebApi/Agency/api/service/mdev_";
        public const string PROD_FABNJ_WEB_API_PROXY_SERVER_URL = "http://njipmweb01.intra.example/WebApi/Agency/api/service/mdev_";

        /// <summary>
        /// IP forms exist only for OA and the FAB* sites; TW, INTERNETNGB and INTERNETFS have no IP
        /// constant.
        /// </summary>
        public const string DEVEL_OA_WEB_API_PROXY_SERVER_IP = "http://203.0.113.1";
        public const string DEVEL_FABTN_WEB_API_PROXY_SERVER_IP = "http://203.0.113.1";
        public const string DEVEL_FABT12_WEB_API_PROXY_SERVER_IP = "http://203.0.113.1";
        public const string DEVEL_FABT34_WEB_API_PROXY_SERVER_IP = "http://203.0.113.1";
        public const string DEVEL_FABNGB_WEB_API_PROXY_SERVER_IP = "http://203.0.113.1";
        public const string DEVEL_FABFS_WEB_API_PROXY_SERVER_IP = "http://203.0.113.1";
        public const string DEVEL_FABNJ_WEB_API_PROXY_SERVER_IP = "http://203.0.113.1";

        /// <summary>
        /// OA and FABT12 share one production IP, just as their production proxy URLs share one
        /// host.
        /// </summary>
        public const string PROD_OA_WEB_API_PROXY_SERVER_IP = "http://203.0.113.2";
        public const string PROD_FABTN_WEB_API_PROXY_SERVER_IP = "http://203.0.113.3";
        public const string PROD_FABT12_WEB_API_PROXY_SERVER_IP = "http://203.0.113.2";
        public const string PROD_FABT34_WEB_API_PROXY_SERVER_IP = "http://203.0.113.4";
        public const string PROD_FABNGB_WEB_API_PROXY_SERVER_IP = "http://203.0.113.5";
        public const string PROD_FABFS_WEB_API_PROXY_SERVER_IP = "http://203.0.113.6";
        public const string PROD_FABNJ_WEB_API_PROXY_SERVER_IP = "http://203.0.113.7";

        /*
         *  Apk download Endpoint
         */
        public const string DEVEL_TW_APK_DOWNLOAD_ENDPOINT = "https://tplaystore.appstore.example/appstorage/testDL/";
        public const string DEVEL_OA_APK_DOWNLOAD_ENDPOINT = "https://tplaystore.appstore.example/appstorage/testDL/";
        /// <summary>
        /// For the FAB* sites, the development and production endpoints use the same host and
        /// differ only in testDL/ versus download/.
        /// </summary>
        public const string DEVEL_FABTN_APK_DOWNLOAD_ENDPOINT = "http://ptnwebappdl.intra.example/appstorage/testDL/";
        public const string DEVEL_FABT12_APK_DOWNLOAD_ENDPOINT = "http://PJN1WEBAPPDL.intra.example/appstorage/testDL/";
        public const string DEVEL_FABT34_APK_DOWNLOAD_ENDPOINT = "http://PJN3WEBAPPDL.intra.example/appstorage/testDL/";
        public const string DEVEL_FABNGB_APK_DOWNLOAD_ENDPOINT = "http://NGBIPMAP02.intra.example/appstorage/testDL/";
        public const string DEVEL_FABFS_APK_DOWNLOAD_ENDPOINT = "http://PFSDOTNET06.intra.example/appstorage/testDL/";
        public const string DEVEL_FABNJ_APK_DOWNLOAD_ENDPOINT = "http://njipmap03.intra.example/appstorage/testDL/";

        public const string PROD_TW_APK_DOWNLOAD_ENDPOINT = "https://playstore.appstore.example/appstorage/download/";
        public const string PROD_OA_APK_DOWNLOAD_ENDPOINT = "https://playstore.appstore.example/appstorage/download/";
        public const string PROD_FABTN_APK_DOWNLOAD_ENDPOINT = "http://ptnwebappdl.intra.example/appstorage/download/";
        public const string PROD_FABT12_APK_DOWNLOAD_ENDPOINT = "http://PJN1WEBAPPDL.intra.example/appstorage/download/";
        public const string PROD_FABT34_APK_DOWNLOAD_ENDPOINT = "http://PJN3WEBAPPDL.intra.example/appstorage/download/";
        public const string PROD_FABNGB_APK_DOWNLOAD_ENDPOINT = "http://NGBIPMAP02.intra.example/appstorage/download/";
        public const string PROD_FABFS_APK_DOWNLOAD_ENDPOINT = "http://PFSDOTNET06.intra.example/appstorage/download/";
        public const string PROD_FABNJ_APK_DOWNLOAD_ENDPOINT = "http://njipmap03.intra.example/appstorage/download/";


        /// <summary>
        /// The OA download IPs use HTTPS and the rest use HTTP, matching the scheme of the
        /// corresponding endpoint constants.
        /// </summary>
        public const string DEVEL_OA_APK_DOWNLOAD_IP = "https://203.0.113.8";
        public const string DEVEL_FABTN_APK_DOWNLOAD_IP = "http://203.0.113.9";
        public const string DEVEL_FABT12_APK_DOWNLOAD_IP = "http://203.0.113.10";
        public const string DEVEL_FABT34_APK_DOWNLOAD_IP = "http://203.0.113.11";
        public const string DEVEL_FABNGB_APK_DOWNLOAD_IP = "http://203.0.113.12";
        public const string DEVEL_FABFS_APK_DOWNLOAD_IP = "http://203.0.113.13";
        public const string DEVEL_FABNJ_APK_DOWNLOAD_IP = "http://203.0.113.14";

        public const string PROD_OA_APK_DOWNLOAD_IP = "https://203.0.113.15";
        /// <summary>
        /// The FAB* production download IPs equal the development ones; OA is the only site whose
        /// download IP differs between environments.
        /// </summary>
        public const string PROD_FABTN_APK_DOWNLOAD_IP = "http://203.0.113.9";
        public const string PROD_FABT12_APK_DOWNLOAD_IP = "http://203.0.113.10";
        public const string PROD_FABT34_APK_DOWNLOAD_IP = "http://203.0.113.11";
        public const string PROD_FABNGB_APK_DOWNLOAD_IP = "http://203.0.113.12";
        public const string PROD_FABFS_APK_DOWNLOAD_IP = "http://203.0.113.13";
        public const string PROD_FABNJ_APK_DOWNLOAD_IP = "http://203.0.113.14";

        //重取驗證碼網址
        public const string DEVEL_GETVERIFYCODE_URL = "https://apptest.appstore.example/agency/login.jsp";
        /// <summary>
        /// The development and production verification-code pages differ only in host.
        /// </summary>
        public const string PROD_GETVERIFYCODE_URL = "https://app2.appstore.example/agency/login.jsp";

        //驗證是否符合可安裝標準
        public static bool CanDownload(string os_min_version_value)
        {
            // A null or empty minimum version counts as not installable rather than as having no
            // minimum.
            if (String.IsNullOrEmpty(os_min_version_value))
                return false;

            // Platforms other than Android and iOS skip both branches and reach the final false.
            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android both values are whole numbers compared directly. For example, an SDK
                // version of "26" against a minimum of "24" passes, and "23" against "24" fails; a
                // non-integer on either side makes int.Parse throw.
                if (int.Parse(RaldeLinUtility.GetSDKVersion()) >= int.Parse(os_min_version_value))
                    return true;
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS both strings are split on dots and only the first two parts are read. The
                // minor part is indexed only when the major parts are equal, so "12" against
                // "11.0" works, but "12" against "12.0" throws on the missing [1] element.
                string[] sdk_version_arr = RaldeLinUtility.GetSDKVersion().Split('.');
                string[] os_minVersion_arr = os_min_version_value.Split('.');
                // Because && binds tighter than ||, this means "major greater, or major equal and
                // minor at least as large", and any patch part is ignored. For example, "12.1"
                // against "11.4" passes on the major, "11.2" against "11.4" fails on the minor,
                // and "11.4.1" against "11.4" passes.
                if ((int.Parse(sdk_version_arr[0]) > int.Parse(os_minVersion_arr[0])) || (int.Parse(sdk_version_arr[0]) == int.Parse(os_minVersion_arr[0])) && (int.Parse(sdk_version_arr[1]) >= int.Parse(os_minVersion_arr[1])))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same version source as CanDownload but with fixed thresholds: Android SDK 24 or
        /// higher, or iOS major version 11 or higher. Any other platform gets false.
        /// </summary>
        public static bool CanShowFido()
        {
            if ((Device.RuntimePlatform == Device.Android) && (int.Parse(RaldeLinUtility.GetSDKVersion()) >= 24))
                return true;
            // Only the text before the first dot is parsed, so "11.0.3" counts as 11; a version
            // with no dot is parsed whole.
            if ((Device.RuntimePlatform == Device.iOS) && (int.Parse(RaldeLinUtility.GetSDKVersion().Split('.')[0]) >= 11))
                return true;

            return false;
        }
    }
}
