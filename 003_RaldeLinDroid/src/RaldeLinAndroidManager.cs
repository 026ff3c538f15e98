/*
 * Keeps one static instance, built by Init from an Activity, and exposes static members that
 * forward to it for login data, device identifiers, permissions, app launching and device
 * utilities. Most stored values live in the shared preferences of another package's context,
 * opened in MultiProcess mode, as Base64 text of UTF-8 JSON, while the registration flag is a JSON
 * file in this app's private storage. Reading or writing common data and app data also refreshes
 * the in-memory domain name, download URL and access token that the plain getters return. Each
 * permission check stores a callback that the matching Get...Permission method invokes later with
 * the outcome. Several Context overloads open the shared preferences themselves, so they work
 * before Init, but they still update the cached values once an instance exists.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Provider;
using AndroidX.Core.Content;
using Java.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using static RaldeLin.RaldeLinUtility;

using ApplicationInfo = Android.Content.PM.ApplicationInfo;
using Uri = Android.Net.Uri;

namespace RaldeLin.Droid
{
    /// <summary>
    /// Holds the Activity, the shared preferences handle, cached login values and permission
    /// callbacks for the single instance that every public static member forwards to.
    /// </summary>
    public class RaldeLinAndroidManager
    {
        #region Data

        /// <summary>
        /// Read by parseIsRegisteredData and written by saveIsRegisteredData through OpenFileInput
        /// and OpenFileOutput, so it lives in this app's own files and not in the shared
        /// preferences.
        /// </summary>
        private const string AUTH_PROCESS_FILE_NAME = "auth_process.setting";
        /// <summary>
        /// The key text is spelled exactly as files already written use it; renaming it makes
        /// parseIsRegisteredData fall back to false for those files.
        /// </summary>
        private const string KEY_OF_IS_REGIETERED_AUTH = "KEY_OF_IS_REGIETERED_AUTH";

        /// <summary>
        /// Used both as the package whose context is opened and as the name of its preferences
        /// file, so every read and write below goes to that package's preferences and not this
        /// app's.
        /// </summary>
        private const string SHARED_PREFERENCE_PACKAGE_NAME = "com.galreria.auth.data";
        /// <summary>
        /// The values under these five keys are Base64 of UTF-8 text; the first four hold JSON,
        /// while the app list value is whatever string the caller passed.
        /// </summary>
        private const string KEY_OF_COMMON_DATA = "COMMON_DATA";
        private const string KEY_OF_APP_DATA = "APP_DATA";
        private const string KEY_OF_INSTALLED_DATA = "INSTALLED_DATA";
        private const string KEY_OF_FAVORITE_DATA = "FAVORITE_DATA";
        private const string KEY_OF_APPLIST_DATA = "APPLIST_DATA";

        /// <summary>
        /// Stays null until Init runs; only the few members that check for null tolerate that.
        /// </summary>
        private static RaldeLinAndroidManager raldeLinAndroidManager;

        /// <summary>
        /// Must run before any other static member. Most public members dereference
        /// raldeLinAndroidManager without a null check. Calling it again replaces the instance and
        /// its in-memory tokens and delegates.
        /// </summary>
        public static void Init(Activity activity)
        {
            // The constructor has to finish first because parseIsRegisteredData only reads the
            // file; the flag is then stored on the new instance.
            raldeLinAndroidManager = new RaldeLinAndroidManager(activity);
            raldeLinAndroidManager.isRegisteredAuthApp = parseIsRegisteredData(activity);
        }

        private Activity activity;
        /// <summary>
        /// The "app.id" meta-data from this app's manifest, or "" when GetAppId fails;
        /// getAuthInfoData uses it to pick this app's tokens.
        /// </summary>
        private string appId;
        private bool isRegisteredAuthApp;
        private ISharedPreferences iSharedPreferences;
        /// <summary>
        /// Each callback is null until the matching check method stores it, and each later check
        /// replaces it, so only the latest caller hears the result.
        /// </summary>
        private App.GetWriteExternalStoragePermissionDelegate getWriteExternalStoragePermissionDelegate;
        private App.GetCallPhonePermissionDelegate getCallPhonePermissionDelegate;
        private App.GetCameraPermissionDelegate getCameraPermissionDelegate;
        private App.GetIgnoreBatteryOptimizationsPermissionDelegate getIgnoreBatteryOptimizationsPermissionDelegate;

        /// <summary>
        /// In-memory copies that start as "" and are changed only as side effects of the common
        /// data and app data methods and clearSharedData; they are never reread from preferences on
        /// their own.
        /// </summary>
        private string accessToken = "";
        private string domainName = "";
        private string downloadurl = "";

        private RaldeLinAndroidManager(Activity activity)
        {
            this.activity = activity;

            appId = GetAppId(activity);

            // CreatePackageContext throws when that package is not installed, which makes Init
            // fail before any field beyond appId is set.
            var packageContext = activity.CreatePackageContext(SHARED_PREFERENCE_PACKAGE_NAME, Android.Content.PackageContextFlags.IncludeCode);
            iSharedPreferences = packageContext.GetSharedPreferences(SHARED_PREFERENCE_PACKAGE_NAME, FileCreationMode.MultiProcess);
        }

        public static string GetAppId(Context context)
        {
            try
            {
                // The MetaData flag is required; without it the platform leaves
                // ApplicationInfo.MetaData null.
                ApplicationInfo appInfo = context.PackageManager.GetApplicationInfo(context.PackageName, Android.Content.PM.PackageInfoFlags.MetaData);
                return (string)appInfo.MetaData.Get("app.id");
            }
            catch (Exception ex)
            {
                // Any failure, such as an app with no meta-data bundle, gives an empty id instead
                // of an exception.
                return "";
            }
        }

        private static bool parseIsRegisteredData(Context context)
        {
            bool isRegisteredAuthApp;

            try
            {
                JToken jToken;
                // On first run the file does not exist yet, so OpenFileInput throws and the catch
                // below reports false.
                using (JsonTextReader jsonTextReader = new JsonTextReader(new System.IO.StreamReader(context.OpenFileInput(AUTH_PROCESS_FILE_NAME))))
                {
                    jToken = JToken.ReadFrom(jsonTextReader);
                }
                string jsonData = jToken.ToString();

                // The token is turned back into text and parsed again as an object, so a file
                // holding a JSON array or plain value throws here and also ends as false.
                JObject jObject = JObject.Parse(jsonData);
                if (jObject.TryGetValue(KEY_OF_IS_REGIETERED_AUTH, out jToken))
                {
                    // A value that cannot be converted to bool throws and falls into the catch,
                    // giving false.
                    isRegisteredAuthApp = jToken.Value<Boolean>();
                }
                else
                {
                    isRegisteredAuthApp = false;
                }
            }
            catch (Exception ex)
            {
                isRegisteredAuthApp = false;
            }

            return isRegisteredAuthApp;
        }

        /// <summary>
        /// The file is written before SetIsRegisteredAuthApp returns, and a failure reaches its
        /// caller. The file is private to this app, unlike the shared preferences.
        /// </summary>
        private void saveIsRegisteredData()
        {
            // The file holds a single object with one boolean property, the same shape
            // parseIsRegisteredData reads.
            JObject dataJO = new JObject();
            dataJO.Add(KEY_OF_IS_REGIETERED_AUTH, isRegisteredAuthApp);

            // Private mode replaces the whole file on each save.
            using (System.IO.StreamWriter outputStreamWriter = new System.IO.StreamWriter(activity.OpenFileOutput(AUTH_PROCESS_FILE_NAME, FileCreationMode.Private)))
            {
                outputStreamWriter.WriteLine(dataJO.ToString());
            }
        }

        /// <summary>
        /// Static so the Context overloads can pass their own preferences handle; with no stored
        /// key it returns a CommonData with every field left at its default.
        /// </summary>
        private static CommonData getCommonData(ISharedPreferences iSharedPreferences)
        {
            CommonData commonData = new CommonData();

            if (iSharedPreferences.Contains(KEY_OF_COMMON_DATA))
            {
                // Contains was checked, so the "" default is never used; text that is not valid
                // Base64 throws FormatException to the caller.
                string jsonString = getDecodeBase64String(iSharedPreferences.GetString(KEY_OF_COMMON_DATA, ""));
                var jsonObject = JObject.Parse(jsonString);

                JToken jToken;

                // Each field is optional; a missing property leaves that field at its default
                // rather than failing.
                if (jsonObject.TryGetValue("comid", out jToken))
                {
                    commonData.comid = jToken.Value<string>();
                }

                if (jsonObject.TryGetValue("devicekey", out jToken))
                {
                    commonData.devicekey = jToken.Value<string>();
                }

                if (jsonObject.TryGetValue("domainname", out jToken))
                {
                    string domainName = jToken.Value<string>();

                    // The null check lets GetAuthInfoData(Context) run before Init; once an
                    // instance exists, reading any preferences handle overwrites its cached domain
                    // name, and the download URL below likewise.
                    if (raldeLinAndroidManager != null)
                    {
                        raldeLinAndroidManager.domainName = domainName;
                    }

                    commonData.domainname = domainName;
                }

                if (jsonObject.TryGetValue("downloadurl", out jToken))
                {
                    string downloadurl = jToken.Value<string>();

                    if (raldeLinAndroidManager != null)
                    {
                        raldeLinAndroidManager.downloadurl = downloadurl;
                    }

                    commonData.downloadurl = downloadurl;
                }

                if (jsonObject.TryGetValue("empno", out jToken))
                {
                    commonData.empno = jToken.Value<string>();
                }

                if (jsonObject.TryGetValue("name", out jToken))
                {
                    commonData.name = jToken.Value<string>();
                }

                if (jsonObject.TryGetValue("site", out jToken))
                {
                    commonData.site = jToken.Value<string>();
                }

                if (jsonObject.TryGetValue("tempAppId", out jToken))
                {
                    commonData.tempAppId = jToken.Value<string>();
                }
            }

            return commonData;
        }

        /// <summary>
        /// Replaces the whole stored object instead of merging, so fields left unset on commonData
        /// are lost, and the cached domain name and download URL take its values even when they are
        /// null.
        /// </summary>
        private void setCommonData(CommonData commonData)
        {
            this.domainName = commonData.domainname;
            this.downloadurl = commonData.downloadurl;

            // The JSON property names come from CommonData's serialization and must match the
            // names getCommonData looks up, such as "comid" and "domainname".
            string jsonString = JsonConvert.SerializeObject(commonData);

            ISharedPreferencesEditor editor = iSharedPreferences.Edit();
            editor.PutString(KEY_OF_COMMON_DATA, getEncodeBase64String(jsonString));
            // Apply updates the in-memory preferences at once and writes to disk in the
            // background, so a read right after sees the new value.
            editor.Apply();
        }

        /// <summary>
        /// The stored value is one JSON object keyed by app id, each entry holding access_token and
        /// refresh_token; when no key matches, the returned AppData has no appid or tokens.
        /// </summary>
        private static AppData getAppData(ISharedPreferences iSharedPreferences, string appId)
        {
            AppData appData = new AppData();

            if (iSharedPreferences.Contains(KEY_OF_APP_DATA))
            {
                string jsonString = getDecodeBase64String(iSharedPreferences.GetString(KEY_OF_APP_DATA, ""));
                var jsonObject = JObject.Parse(jsonString);

                foreach (var property in jsonObject.Properties())
                {
                    string propName = property.Name;
                    // The stored key is compared with the trimmed id, but appid below keeps the id
                    // as passed; a null appId matches nothing.
                    if (propName.Equals(appId?.Trim()))
                    {

                        JToken jToken = property.Value;
                        appData.appid = appId;
                        appData.access_token = jToken["access_token"].Value<string>();
                        appData.refresh_token = jToken["refresh_token"].Value<string>();

                        if (raldeLinAndroidManager != null)
                        {
                            // The cached token changes only when a match is found, so a lookup for
                            // an unknown app leaves the previous token in place.
                            raldeLinAndroidManager.accessToken = appData.access_token;
                        }

                        break;
                    }
                }
            }

            return appData;
        }

        /// <summary>
        /// Read-modify-write of the whole app data object: every stored entry is loaded, the one
        /// with the same appid is replaced and the full dictionary is written back.
        /// </summary>
        private static void setAppData(ISharedPreferences iSharedPreferences, AppData newAppData)
        {
            string jsonString;
            Dictionary<string, AppData> appDataDictionary = new Dictionary<string, AppData>();

            if (iSharedPreferences.Contains(KEY_OF_APP_DATA))
            {
                jsonString = getDecodeBase64String(iSharedPreferences.GetString(KEY_OF_APP_DATA, ""));
                var jsonObject = JObject.Parse(jsonString);

                foreach (var property in jsonObject.Properties())
                {
                    AppData appData = new AppData();
                    appData.appid = property.Name;

                    JToken jToken = property.Value;
                    appData.access_token = jToken["access_token"].Value<string>();
                    appData.refresh_token = jToken["refresh_token"].Value<string>();

                    // Property names of a parsed JObject are unique, so this Add does not collide.
                    appDataDictionary.Add(appData.appid, appData);
                }
            }

            // A null appid makes ContainsKey throw ArgumentNullException before anything is
            // written.
            if (appDataDictionary.ContainsKey(newAppData.appid))
            {
                appDataDictionary.Remove(newAppData.appid);
            }

            appDataDictionary.Add(newAppData.appid, newAppData);

            if (raldeLinAndroidManager != null)
            {
                // The cached token becomes the token just written, even when it belongs to another
                // app or arrives through the Context overload.
                raldeLinAndroidManager.accessToken = newAppData.access_token;
            }

            // A Dictionary serializes as an object keyed by appid, which is the shape getAppData
            // and the loop above parse back.
            jsonString = JsonConvert.SerializeObject(appDataDictionary);

            ISharedPreferencesEditor editor = iSharedPreferences.Edit();
            editor.PutString(KEY_OF_APP_DATA, getEncodeBase64String(jsonString));
            editor.Apply();
        }

        /// <summary>
        /// Both reads run in order, so the cached domain name, download URL and access token are
        /// refreshed as a side effect.
        /// </summary>
        private static AuthInfoData getAuthInfoData(ISharedPreferences iSharedPreferences, string appId)
        {
            AuthInfoData authInfoData = new AuthInfoData();
            authInfoData.commonData = getCommonData(iSharedPreferences);
            authInfoData.appData = getAppData(iSharedPreferences, appId);

            return authInfoData;
        }

        /// <summary>
        /// Clears every key in the shared preferences, including the device ids, installed and
        /// favourite lists, icon cache, notification id and the battery prompt flag, then
        /// optionally saves common data with only tempAppId.
        /// </summary>
        private void clearSharedData(string tempAppId)
        {
            ISharedPreferencesEditor editor = iSharedPreferences.Edit();
            // The two editors apply in order, so the common data written by setCommonData
            // afterwards survives this Clear.
            editor.Clear();
            editor.Apply();

            if (!string.IsNullOrEmpty(tempAppId))
            {
                CommonData commonData = new CommonData();
                commonData.tempAppId = tempAppId;
                this.setCommonData(commonData);
            }

            // Runs after setCommonData, which set domain name and download URL to the new object's
            // empty fields, so all three caches end as "".
            raldeLinAndroidManager.accessToken = "";
            raldeLinAndroidManager.domainName = "";
            raldeLinAndroidManager.downloadurl = "";
        }

        /// <summary>
        /// A missing key gives a new empty list; the returned list is a fresh copy, so changing it
        /// does not change what is stored.
        /// </summary>
        private List<InstalledData> getInstalledData()
        {
            List<InstalledData> installedDataList;

            if (iSharedPreferences.Contains(KEY_OF_INSTALLED_DATA))
            {
                string jsonString = getDecodeBase64String(iSharedPreferences.GetString(KEY_OF_INSTALLED_DATA, ""));

                installedDataList = JsonConvert.DeserializeObject<List<InstalledData>>(jsonString);
            }
            else
            {
                installedDataList = new List<InstalledData>();
            }

            return installedDataList;
        }

        private Dictionary<string, InstalledData> getInstalledDatas()
        {
            Dictionary<string, InstalledData> installedDatas = new Dictionary<string, InstalledData>();
            List<InstalledData> installedDataList = getInstalledData();

            foreach (InstalledData installedData in installedDataList)
            {
                // Two stored entries with the same appId make Add throw ArgumentException.
                installedDatas.Add(installedData.appId, installedData);
            }

            return installedDatas;
        }

        /// <summary>
        /// Replaces the first entry with the same appId and appends the new one at the end of the
        /// list, then stores the whole list again.
        /// </summary>
        private void addInstalledData(InstalledData installedData)
        {
            List<InstalledData> installedDataList = getInstalledData();
            foreach (InstalledData data in installedDataList)
            {
                if (data.appId.Equals(installedData.appId))
                {
                    // Removing while enumerating is only allowed because the loop breaks at once;
                    // continuing would throw InvalidOperationException.
                    installedDataList.Remove(data);
                    break;
                }
            }
            installedDataList.Add(installedData);

            ISharedPreferencesEditor editor = iSharedPreferences.Edit();
            editor.PutString(KEY_OF_INSTALLED_DATA, getEncodeBase64String(JsonConvert.SerializeObject(installedDataList)));
            editor.Apply();
        }

        private List<FavoriteData> getFavoriteData()
        {
            List<FavoriteData> favoriteDataList;

            if (iSharedPreferences.Contains(KEY_OF_FAVORITE_DATA))
            {
                string jsonString = getDecodeBase64String(iSharedPreferences.GetString(KEY_OF_FAVORITE_DATA, ""));

                favoriteDataList = JsonConvert.DeserializeObject<List<FavoriteData>>(jsonString);
            }
            else
            {
                favoriteDataList = new List<FavoriteData>();
            }

            return favoriteDataList;
        }

        /// <summary>
        /// An existing favourite counts as the same if its id matches or either name matches either
        /// name of the new item. Only the first such entry is replaced. A stored entry without an
        /// alternate name (null) matches on its id and name only.
        /// </summary>
        private void addFavoriteData(FavoriteData favoriteData)
        {
            List<FavoriteData> favoriteDataList = getFavoriteData();
            foreach (FavoriteData data in favoriteDataList)
            {
                if (data.app_id.Equals(favoriteData.app_id))
                {
                    // The break right after Remove keeps the foreach from continuing over a
                    // changed list.
                    favoriteDataList.Remove(data);
                    break;
                }
                else if (data.app_name.Equals(favoriteData.app_name) || data.app_name.Equals(favoriteData.app_other_name)
                    || data.app_other_name?.Equals(favoriteData.app_name) == true || data.app_other_name?.Equals(favoriteData.app_other_name) == true)
                {
                    favoriteDataList.Remove(data);
                    break;
                }
            }
            // The new or replacing entry always goes to the end, so replacing moves an item to the
            // last position.
            favoriteDataList.Add(favoriteData);

            ISharedPreferencesEditor editor = iSharedPreferences.Edit();
            editor.PutString(KEY_OF_FAVORITE_DATA, getEncodeBase64String(JsonConvert.SerializeObject(favoriteDataList)));
            editor.Apply();
        }

        /// <summary>
        /// Removes at most one entry, the first in list order whose id equals appId or whose name
        /// or alternate name equals appName, and rewrites the list even when nothing matched.
        /// </summary>
        private void removeFavoriteData(string appId, string appName)
        {
            List<FavoriteData> favoriteDataList = getFavoriteData();
            foreach (FavoriteData data in favoriteDataList)
            {
                if (data.app_id.Equals(appId))
                {
                    favoriteDataList.Remove(data);
                    break;
                }
                else if (data.app_name.Equals(appName))
                {
                    favoriteDataList.Remove(data);
                    break;
                }
                else if (data.app_other_name?.Equals(appName) == true)
                {
                    favoriteDataList.Remove(data);
                    break;
                }
            }
            // Writing an unchanged or empty list still creates the key, so Contains is true
            // afterwards.
            ISharedPreferencesEditor editor = iSharedPreferences.Edit();
            editor.PutString(KEY_OF_FAVORITE_DATA, getEncodeBase64String(JsonConvert.SerializeObject(favoriteDataList)));
            editor.Apply();
        }

        /// <summary>
        /// Scans installed packages and keeps those whose manifest carries "app.id" meta-data,
        /// keyed by that id, with their version name and package name.
        /// </summary>
        private static Dictionary<string, AppInfoData> getGALRERIAApps(Context context)
        {
            Dictionary<string, AppInfoData> dictionary = new Dictionary<string, AppInfoData>();

            Android.Content.PM.PackageManager packageManager = context.PackageManager;
            var packageInfos = packageManager.GetInstalledPackages(Android.Content.PM.PackageInfoFlags.MetaData);
            foreach (Android.Content.PM.PackageInfo packageInfo in packageInfos)
            {
                try
                {
                    string id = (string)packageInfo.ApplicationInfo.MetaData.Get("app.id");
                    if (id != null)
                    {
                        AppInfoData appInfoData = new AppInfoData();
                        appInfoData.versionName = packageInfo.VersionName;
                        appInfoData.packageName = packageInfo.PackageName;

                        // A second package with the same id makes Add throw, and the catch skips
                        // it, so the first such package in the list wins.
                        dictionary.Add(id, appInfoData);
                    }
                }
                catch { /* ignore */ }
            }

            return dictionary;
        }

        /// <summary>
        /// Stores the callback first so the result handler can reach it through
        /// GetWriteExternalStoragePermission; returns true at once when already granted, without
        /// calling the callback.
        /// </summary>
        private bool checkWriteExternalStoragePermission(App.GetWriteExternalStoragePermissionDelegate getWriteExternalStoragePermissionDelegate)
        {
            this.getWriteExternalStoragePermissionDelegate = getWriteExternalStoragePermissionDelegate;

            var status = ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.WriteExternalStorage);
            if (status != Android.Content.PM.Permission.Granted)
            {
                // The request is asynchronous; the request code comes back to the Activity's
                // permission-result callback, which is expected to call
                // GetWriteExternalStoragePermission.
                AndroidX.Core.App.ActivityCompat.RequestPermissions(activity, new String[] { Android.Manifest.Permission.WriteExternalStorage }, 100);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same flow as the storage check, with its own callback field and request code.
        /// </summary>
        private bool checkCallPhonePermission(App.GetCallPhonePermissionDelegate getCallPhonePermissionDelegate)
        {
            this.getCallPhonePermissionDelegate = getCallPhonePermissionDelegate;

            var status = ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.CallPhone);
            if (status != Android.Content.PM.Permission.Granted)
            {
                AndroidX.Core.App.ActivityCompat.RequestPermissions(activity, new String[] { Android.Manifest.Permission.CallPhone }, 101);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same flow as the storage check, for the camera permission.
        /// </summary>
        private bool checkCameraPermission(App.GetCameraPermissionDelegate getCameraPermissionDelegate)
        {
            this.getCameraPermissionDelegate = getCameraPermissionDelegate;

            var status = ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.Camera);
            if (status != Android.Content.PM.Permission.Granted)
            {
                AndroidX.Core.App.ActivityCompat.RequestPermissions(activity, new String[] { Android.Manifest.Permission.Camera }, 102);
                return false;
            }

            return true;
        }

        /// <summary>
        /// One-shot prompt: the first call records a flag in shared preferences before anything
        /// else, and every later call returns true without checking, until ClearSharedData removes
        /// the flag.
        /// </summary>
        private bool ignoreBatteryOptimizations(App.GetIgnoreBatteryOptimizationsPermissionDelegate getIgnoreBatteryOptimizationsPermissionDelegate)
        {
            // Any non-empty value counts as already asked; the stored "False" is only a marker.
            string value = iSharedPreferences.GetString("IsFirstGetIgnoreBatteryOptimizationsPermission", "");
            if (!string.IsNullOrEmpty(value))
            {
                return true;
            }

            // 取得權限後就不再提示本對話,無論手機是否重啟過.
            var editor = iSharedPreferences.Edit();
            editor.PutString("IsFirstGetIgnoreBatteryOptimizationsPermission", "False");
            editor.Apply();

            // Stored only on the first call; the early return above leaves the previous callback
            // in place.
            this.getIgnoreBatteryOptimizationsPermissionDelegate = getIgnoreBatteryOptimizationsPermissionDelegate;

            // Below API level 24 the method returns true without asking.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                PowerManager pm = (PowerManager)activity.GetSystemService(Context.PowerService);
                if (!pm.IsIgnoringBatteryOptimizations(activity.PackageName))
                {
                    Intent intent = new Intent();
                    intent.SetAction(Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations);
                    intent.SetData(Android.Net.Uri.Parse("package:" + activity.PackageName));
                    // The settings screen reports back through the Activity's result callback with
                    // this request code, where GetIgnoreBatteryOptimizationsPermission is expected
                    // to be called.
                    activity.StartActivityForResult(intent, 100);

                    return false;
                }
            }

            return true;
        }

        private static Intent getIntentByPackageName(Context context, string packageName)
        {
            // Returns null when the package is absent or has no launcher activity, which HasApp
            // and openAppByPackageName rely on.
            return context.PackageManager.GetLaunchIntentForPackage(packageName);
        }

        /// <summary>
        /// Asks the platform to open the URI in whichever app handles it; when none does,
        /// StartActivity throws and the method returns false.
        /// </summary>
        private bool openAppByRedirectUri(string redirect_uri)
        {
            // open app by redirect_uri
            try
            {
                Intent intent = new Intent(Intent.ActionView);
                intent.SetData(Uri.Parse(redirect_uri));
                // NewTask lets the target start in its own task.
                intent.AddFlags(ActivityFlags.NewTask);
                activity.StartActivity(intent);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false when there is no launch intent; a failure in StartActivity is not caught
        /// here.
        /// </summary>
        private bool openAppByPackageName(string packageName)
        {
            Intent intent = getIntentByPackageName(activity, packageName);
            if (intent != null)
            {
                intent.AddFlags(ActivityFlags.NewTask);
                activity.StartActivity(intent);
                return true;
            }

            return false;
        }

        #endregion

        #region Tool

        private static string getDecodeBase64String(string data)
        {
            // Base64 text is decoded to bytes and read as UTF-8; invalid Base64 throws
            // FormatException, which the stored-data readers do not catch.
            return Encoding.UTF8.GetString(Convert.FromBase64String(data));
        }

        private static string getEncodeBase64String(string data)
        {
            // The standard Base64 alphabet can produce '+', '/' and '=', which GetFilePath
            // accounts for by replacing '/'.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
        }

        #endregion

        #region Public Function

        public static bool GetIsRegisteredAuthApp()
        {
            // Returns the flag held in memory since Init or the last SetIsRegisteredAuthApp,
            // without rereading the file.
            return raldeLinAndroidManager.isRegisteredAuthApp;
        }

        public static bool GetIsRegisteredAuthApp(Context context)
        {
            // Reads the file on every call and needs no instance, so it works before Init.
            return parseIsRegisteredData(context);
        }

        public static void SetIsRegisteredAuthApp(bool isRegisteredAuthApp)
        {
            // The flag in memory changes before the save, so if saving throws, memory and file
            // disagree.
            raldeLinAndroidManager.isRegisteredAuthApp = isRegisteredAuthApp;

            raldeLinAndroidManager.saveIsRegisteredData();
        }

        public static string GetAppId()
        {
            return raldeLinAndroidManager.appId;
        }

        public static string GetVersionName()
        {
            // Reads this app's own package info; flags 0 is enough for the version name.
            return GetActivity().PackageManager.GetPackageInfo(GetActivity().PackageName, 0).VersionName;
        }

        public static string GetManufacturer()
        {
            // The fallback text is kept as spelled, since callers may compare against it.
            string manufacturer = "UNKNOW";
            if (!string.IsNullOrEmpty(Build.Manufacturer))
            {
                manufacturer = Build.Manufacturer;
            }
            return manufacturer;
        }

        public static string GetModel()
        {
            string model = "UNKNOW";
            if (!string.IsNullOrEmpty(Build.Model))
            {
                model = Build.Model;
            }
            return model;
        }

        /// <summary>
        /// Returns the id stored under DEVICEID or, when there is none, a new random UUID; either
        /// way it is written back, so later calls return the same value until ClearSharedData,
        /// SetDeviceId or GetNewDeviceId changes it.
        /// </summary>
        public static string GetDeviceId()
        {
            // Xamarin.Device Id is iOS only. Technically not allowed on Android.
            // We return and store a randomly generated UUID instead.
            // It is used to uniquely identify this specific installation,
            // rather than uniquely identify the current device.

            string deviceid = raldeLinAndroidManager.iSharedPreferences.GetString("DEVICEID", "");

            if (string.IsNullOrEmpty(deviceid))
            {
                deviceid = UUID.RandomUUID().ToString();
            }


            if (string.IsNullOrEmpty(deviceid))
            {
                if (!string.IsNullOrEmpty(Build.Serial) && !Build.Serial.Equals("unknown"))
                {
                    deviceid = Build.Serial;
                }
            }

            SetDeviceId(deviceid);

            return deviceid;
        }


        /// <summary>
        /// Picks the first available of: the platform ANDROID_ID setting on API level 26 or later,
        /// the build serial when it is not "unknown" in any case, the stored NewDeviceId, or a new
        /// random UUID saved as NewDeviceId.
        /// </summary>
        public static string GetNewDeviceId()
        {
            string deviceid = "";

            // The level comes from RaldeLinUtility.GetSDKVersion, not from this class's own
            // GetSDKVersion, and int.Parse throws if that text is not a number.
            if (int.Parse(RaldeLinUtility.GetSDKVersion()) >= 26)
            {
                deviceid = Android.Provider.Settings.System.GetString(raldeLinAndroidManager.activity.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
            }
            else if (!string.IsNullOrEmpty(Build.Serial) && !Build.Serial.ToLower().Equals("unknown"))
            {
                deviceid = Build.Serial;
            }

            if (string.IsNullOrEmpty(deviceid))
            {
                deviceid = raldeLinAndroidManager.iSharedPreferences.GetString("NewDeviceId", "");
            }


            if (string.IsNullOrEmpty(deviceid))
            {
                deviceid = UUID.RandomUUID().ToString();
                SetNewDeviceId(deviceid);
            }

            // The chosen id also replaces DEVICEID, so GetDeviceId afterwards returns this same
            // value.
            SetDeviceId(deviceid);

            return deviceid;
        }

        public static string GetDeviceKey()
        {
            // Parses the whole common data, so it also refreshes the cached domain name and
            // download URL.
            return GetCommonData().devicekey;
        }

        public static string GetSDKVersion()
        {
            // Build.VERSION.Sdk is the API level as text, for example "33".
            return Build.VERSION.Sdk.ToString();
        }

        /// <summary>
        /// Also called by both device id getters; the value is stored as plain text, not Base64.
        /// </summary>
        public static void SetDeviceId(string deviceId)
        {
            ISharedPreferencesEditor editor = raldeLinAndroidManager.iSharedPreferences.Edit();
            editor.PutString("DEVICEID", deviceId);
            editor.Apply();
        }

        public static void SetNewDeviceId(string deviceId)
        {
            ISharedPreferencesEditor editor = raldeLinAndroidManager.iSharedPreferences.Edit();
            editor.PutString("NewDeviceId", deviceId);
            editor.Apply();
        }

        public static string GetOSVersion()
        {
            return Build.VERSION.Release;
        }

        public static CommonData GetCommonData()
        {
            return getCommonData(raldeLinAndroidManager.iSharedPreferences);
        }

        public static void SetCommonData(CommonData commonData)
        {
            raldeLinAndroidManager.setCommonData(commonData);
        }

        public static AppData GetAppData(string appId)
        {
            return getAppData(raldeLinAndroidManager.iSharedPreferences, appId);
        }

        public static void SetAppData(AppData appData)
        {
            setAppData(raldeLinAndroidManager.iSharedPreferences, appData);
        }

        /// <summary>
        /// Works without Init because it opens the shared preferences through the given context,
        /// but setAppData still overwrites the cached access token when an instance exists.
        /// </summary>
        public static void SetAppData(Context context, AppData appData)
        {
            var packageContext = context.CreatePackageContext(SHARED_PREFERENCE_PACKAGE_NAME, Android.Content.PackageContextFlags.IncludeCode);
            ISharedPreferences iSharedPreferences = packageContext.GetSharedPreferences(SHARED_PREFERENCE_PACKAGE_NAME, FileCreationMode.MultiProcess);

            setAppData(iSharedPreferences, appData);
        }

        public static AuthInfoData GetAuthInfoData()
        {
            return getAuthInfoData(raldeLinAndroidManager.iSharedPreferences, raldeLinAndroidManager.appId);
        }

        /// <summary>
        /// Reads with the given context's own app id from its manifest, so the returned tokens
        /// belong to that app rather than the initialised one.
        /// </summary>
        public static AuthInfoData GetAuthInfoData(Context context)
        {
            var packageContext = context.CreatePackageContext(SHARED_PREFERENCE_PACKAGE_NAME, Android.Content.PackageContextFlags.IncludeCode);
            ISharedPreferences iSharedPreferences = packageContext.GetSharedPreferences(SHARED_PREFERENCE_PACKAGE_NAME, FileCreationMode.MultiProcess);

            return getAuthInfoData(iSharedPreferences, GetAppId(context));
        }

        public static string GetAccessToken()
        {
            // Holds whatever token was last read or written through app data, which may belong to
            // another app, and "" before any such call.
            return raldeLinAndroidManager.accessToken;
        }

        public static string GetDomainName()
        {
            return raldeLinAndroidManager.domainName;
        }

        public static string GetDownloadUrl()
        {
            return raldeLinAndroidManager.downloadurl;
        }

        public static void ClearSharedData(string tempAppId)
        {
            // Forwards to the instance method, which also resets the cached values on the static
            // instance.
            raldeLinAndroidManager.clearSharedData(tempAppId);
        }

        public static List<InstalledData> GetInstalledData()
        {
            return raldeLinAndroidManager.getInstalledData();
        }

        public static Dictionary<string, InstalledData> GetInstalledDatas()
        {
            return raldeLinAndroidManager.getInstalledDatas();
        }

        public static void AddInstalledData(InstalledData installedData)
        {
            raldeLinAndroidManager.addInstalledData(installedData);
        }

        public static List<FavoriteData> GetFavoriteData()
        {
            return raldeLinAndroidManager.getFavoriteData();
        }

        public static void AddFavoriteData(FavoriteData favoriteData)
        {
            raldeLinAndroidManager.addFavoriteData(favoriteData);
        }

        public static void RemoveFavoriteData(string appId, string appName)
        {
            raldeLinAndroidManager.removeFavoriteData(appId, appName);
        }

        public static Dictionary<string, AppInfoData> GetGALRERIAApps()
        {
            // Scans through the Activity's package manager.
            return GetGALRERIAApps(raldeLinAndroidManager.activity);
        }

        public static Dictionary<string, AppInfoData> GetGALRERIAApps(Context context)
        {
            return getGALRERIAApps(context);
        }

        public static bool CheckWriteExternalStoragePermission(App.GetWriteExternalStoragePermissionDelegate getWriteExternalStoragePermissionDelegate)
        {
            return raldeLinAndroidManager.checkWriteExternalStoragePermission(getWriteExternalStoragePermissionDelegate);
        }

        public static bool CheckCallPhonePermission(App.GetCallPhonePermissionDelegate getCallPhonePermissionDelegate)
        {
            return raldeLinAndroidManager.checkCallPhonePermission(getCallPhonePermissionDelegate);
        }

        public static bool CheckCameraPermission(App.GetCameraPermissionDelegate getCameraPermissionDelegate)
        {
            return raldeLinAndroidManager.checkCameraPermission(getCameraPermissionDelegate);
        }

        public static bool CheckIgnoreBatteryOptimizationsPermission(App.GetIgnoreBatteryOptimizationsPermissionDelegate getIgnoreBatteryOptimizationsPermissionDelegate)
        {
            return raldeLinAndroidManager.ignoreBatteryOptimizations(getIgnoreBatteryOptimizationsPermissionDelegate);
        }

        public static void GetWriteExternalStoragePermission(bool isSuccess)
        {
            // Invoked from the permission-result path; throws NullReferenceException when
            // CheckWriteExternalStoragePermission was never called since Init.
            raldeLinAndroidManager.getWriteExternalStoragePermissionDelegate(isSuccess);
        }

        public static void GetCallPhonePermission(bool isSuccess)
        {
            // Same as above for the call permission callback.
            raldeLinAndroidManager.getCallPhonePermissionDelegate(isSuccess);
        }

        public static void GetCameraPermission(bool isSuccess)
        {
            // Same as above for the camera permission callback.
            raldeLinAndroidManager.getCameraPermissionDelegate(isSuccess);
        }

        public static void GetIgnoreBatteryOptimizationsPermission(bool isSuccess)
        {
            // Same as above for the battery optimisation callback, which is stored only on the
            // first check.
            raldeLinAndroidManager.getIgnoreBatteryOptimizationsPermissionDelegate(isSuccess);
        }

        /// <summary>
        /// Every call first deletes the cached files, so only one downloaded file is kept at a
        /// time. Uses the first non-null external cache dir, falling back to files/cache. The file
        /// name is Base64-encoded with '/' as '_', so it stays one name in that folder, and errors
        /// come back as "Error:"+message instead of throwing.
        /// </summary>
        public static string GetFilePath(string fileName)
        {
            // Clearing happens before the path is built, so a file returned by an earlier call is
            // gone once this method runs again.
            deleteAllFile();

            string path = raldeLinAndroidManager.activity.GetExternalFilesDir("cache").ToString();
            try
            {
                // Entries can be null for storage volumes that are not mounted, so the loop takes
                // the first non-null one.
                Java.IO.File[] externalCacheFiles = raldeLinAndroidManager.activity.GetExternalCacheDirs();
                if (externalCacheFiles != null && externalCacheFiles.Length > 0)
                {
                    foreach (Java.IO.File file in externalCacheFiles)
                    {
                        if (file != null)
                        {
                            path = file.ToString();
                            break;
                        }
                    }
                }
                // Example: "a.apk" encodes to "YS5hcGs=", which has no '/', so it is used
                // unchanged; '+' and '=' stay in the name.
                fileName = getEncodeBase64String(fileName).Replace('/', '_');
                return System.IO.Path.Combine(path, fileName);
            }
            catch (Java.Lang.Exception e)
            {
                // Only Java exceptions are caught; a .NET exception from Path.Combine reaches the
                // caller.
                return "Error:" + e.Message;
            }
        }

        /// <summary>
        /// Deletes the files in files/cache and then that folder, then the files in the first
        /// external cache folder; subfolders are not walked.
        /// </summary>
        private static void deleteAllFile()
        {
            try
            {
                string path = raldeLinAndroidManager.activity.GetExternalFilesDir("cache").ToString();
                if (System.IO.Directory.Exists(path))
                {
                    var files = System.IO.Directory.GetFiles(path);
                    foreach (var file in files)
                    {
                        System.IO.File.Delete(file);
                    }
                    // Directory.Delete fails if a subfolder remains, and since everything sits in
                    // one try, that also skips clearing the external cache.
                    System.IO.Directory.Delete(path);
                }

                Java.IO.File[] externalCacheFiles = raldeLinAndroidManager.activity.GetExternalCacheDirs();
                if (externalCacheFiles != null && externalCacheFiles.Length > 0)
                {
                    path = externalCacheFiles[0].ToString();
                    if (System.IO.Directory.Exists(path))
                    {
                        var files = System.IO.Directory.GetFiles(path);
                        foreach (var file in files)
                        {
                            System.IO.File.Delete(file);
                        }
                    }
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Opens the platform installer for an APK file and returns "" when the installer starts,
        /// or the exception text when a Java exception occurs.
        /// </summary>
        public static string InstallAPP(string filePath)
        {
            try
            {
                Intent intent = new Intent(Intent.ActionView);
                intent.AddFlags(Android.Content.ActivityFlags.NewTask);
                intent.AddFlags(ActivityFlags.ReorderToFront);
                if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                {
                    // From API level 24 a content URI from the app's FileProvider is needed; the
                    // authority string has to match a provider declared in the manifest, or
                    // GetUriForFile throws.
                    var apkUri = FileProvider.GetUriForFile(GetActivity(), "com.galreria.auth.data.fileprovider", new Java.IO.File(filePath));
                    // Grants the installer read access to the content URI for this launch.
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    intent.SetDataAndType(apkUri, "application/vnd.android.package-archive");
                }
                else
                {
                    // Before API level 24 a plain file URI is passed.
                    intent.SetDataAndType(Uri.FromFile(new Java.IO.File(filePath)), "application/vnd.android.package-archive");
                }

                GetActivity().StartActivity(intent);   // launch installer

                return "";
            }
            catch (Java.Lang.Exception e)
            {
                return e.Message;
            }
        }

        public static bool HasApp(string packageName)
        {
            return HasApp(raldeLinAndroidManager.activity, packageName);
        }

        public static bool HasApp(Context context, string packageName)
        {
            // Presence is judged by having a launch intent, so an installed package without a
            // launcher activity counts as absent.
            return getIntentByPackageName(context, packageName) != null;
        }

        public static bool OpenAppByRedirectUri(string redirect_uri)
        {
            return raldeLinAndroidManager.openAppByRedirectUri(redirect_uri);
        }

        public static bool OpenAppByPackageName(string packageName)
        {
            return raldeLinAndroidManager.openAppByPackageName(packageName);
        }

        /// <summary>
        /// Shows a list dialog and passes the index of the tapped item to the callback; a null
        /// callback just lets the dialog close, and an empty or null title shows no title.
        /// </summary>
        public static void ShowItemDialog(string title, string[] items, App.ItemDialogClickDelegate itemDialogClickDelegate)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(GetActivity());
            if (!string.IsNullOrEmpty(title))
            {
                builder.SetTitle(title);
            }
            builder.SetItems(items, (sender, e) =>
            {
                if (itemDialogClickDelegate != null)
                {
                    itemDialogClickDelegate(e.Which);
                }
            });

            // Show has to run on the UI thread.
            builder.Show();
        }

        /// <summary>
        /// Returns false before Init instead of throwing.
        /// </summary>
        public static bool HasNetwork()
        {
            if (raldeLinAndroidManager != null && raldeLinAndroidManager.activity != null)
            {
                return HasNetwork(raldeLinAndroidManager.activity);
            }

            return false;
        }

        public static bool HasNetwork(Context context)
        {
            ConnectivityManager cm = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);

            NetworkInfo activeNetwork = cm.ActiveNetworkInfo;
            // All four checks must pass; no active network at all also gives false.
            if (activeNetwork != null && activeNetwork.IsConnected && activeNetwork.GetState() == NetworkInfo.State.Connected && activeNetwork.IsAvailable)
            {
                return true;
            }

            return false;
        }

        public static bool PingNetwork(string domainName)
        {
            if (string.IsNullOrEmpty(domainName))
            {
                return true;
            }

            domainName = domainName.Replace("https://", "").Replace("http://", "");
            int slashIndex = domainName.IndexOf('/');
            if (slashIndex >= 0)
            {
                domainName = domainName.Substring(0, slashIndex);
            }

            Java.Lang.Runtime runtime = Java.Lang.Runtime.GetRuntime();
            try
            {
                // "-c 1" sends one packet; exit code 0 means a reply came back, and WaitFor blocks
                // the calling thread until ping ends.
                Java.Lang.Process process = runtime.Exec(new string[] { "/system/bin/ping", "-c", "1", domainName });
                return process.WaitFor() == 0;
            }
            catch (Java.Lang.Exception ex)
            {
                // A failure to start the process is printed and reported as unreachable.
                ex.PrintStackTrace();
            }

            return false;
        }

        /// <summary>
        /// Returns "status" "OK" with the connection fields when the Wi-Fi service is available, or
        /// only "status" "ERROR" otherwise.
        /// </summary>
        public static Dictionary<string, string> GetWifiStatus(Context context)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            Android.Net.Wifi.WifiManager wifiManager = (Android.Net.Wifi.WifiManager)context.GetSystemService(Context.WifiService);
            if (wifiManager != null)
            {
                dictionary.Add("status", "OK");
                // Quotes and every space are removed from the SSID, so a name with spaces comes
                // back joined together.
                dictionary.Add("SSID", wifiManager.ConnectionInfo.SSID.Replace(" ", "").Replace("\"", ""));
                dictionary.Add("IpAddress", formatString(wifiManager.ConnectionInfo.IpAddress));
                dictionary.Add("MacAddress", getMacAddress());
                dictionary.Add("Dns1", formatString(wifiManager.DhcpInfo.Dns1));
                dictionary.Add("Dns2", formatString(wifiManager.DhcpInfo.Dns2));
                // Frequency is reported as an integer with "MHz" appended, for example "2437MHz".
                dictionary.Add("Frequency", wifiManager.ConnectionInfo.Frequency.ToString() + "MHz");
            }
            else
            {
                dictionary.Add("status", "ERROR");
            }

            return dictionary;
        }

        /// <summary>
        /// Formats the hardware address of eth1, or of wlan0 when eth1 is absent, as uppercase hex
        /// pairs joined by colons; a fixed string is returned when neither exists and a different
        /// fixed string on any error.
        /// </summary>
        private static string getMacAddress()
        {
            string str = null;

            var buf = new Java.Lang.StringBuffer();
            Java.Net.NetworkInterface nwi = null;
            try
            {
                nwi = Java.Net.NetworkInterface.GetByName("eth1");
                if (nwi == null)
                {
                    nwi = Java.Net.NetworkInterface.GetByName("wlan0");
                }

                if (nwi == null)
                {
                    return "02:00:00:00:00:01";
                }

                // A null hardware address makes the foreach throw, which lands in the catch below.
                byte[] mac = nwi.GetHardwareAddress();
                foreach (var b in mac)
                {
                    buf.Append(string.Format("{0:X2}:", b));
                }

                if (buf.Length() > 0)
                {
                    // Each byte adds "XX:", so the trailing colon is removed; bytes 0x0A and 0x1B
                    // give "0A:1B".
                    buf.DeleteCharAt(buf.Length() - 1);
                }

                str = buf.ToString();
            }
            catch
            {
                /* ignore */
                return "02:00:00:00:00:02";
            }

            return str;
        }
        private static string formatString(int value)
        {
            string strValue = "";
            var ary = intToByteArray(value);

            for (int i = ary.Length - 1; i >= 0; i--)
            {
                // byte is unsigned, so each part prints as 0 to 255 even for a negative int.
                strValue += ary[i].ToString();
                if (i > 0)
                {
                    strValue += ".";
                }
            }

            return strValue;
        }
        /// <summary>
        /// Returns the four bytes highest first: i = 0 shifts by 24, i = 3 by 0, and the mask keeps
        /// each byte whole for negative values.
        /// </summary>
        private static byte[] intToByteArray(int value)
        {
            var b = new byte[4];
            int shift;
            for (int i = 0; i < 4; i++)
            {
                shift = (b.Length - 1 - i) * 8;
                b[i] = (byte)((value >> shift) & 0xFF);
            }

            return b;
        }

        public static void CloseAPP()
        {
            // Ends this process at once, without the usual Activity lifecycle callbacks.
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

        /// <summary>
        /// Works without Init because it opens the shared preferences through the given context.
        /// </summary>
        public static void SetNotificationId(Context context, string notificationId)
        {
            var packageContext = context.CreatePackageContext(SHARED_PREFERENCE_PACKAGE_NAME, Android.Content.PackageContextFlags.IncludeCode);
            ISharedPreferences iSharedPreferences = packageContext.GetSharedPreferences(SHARED_PREFERENCE_PACKAGE_NAME, FileCreationMode.MultiProcess);

            ISharedPreferencesEditor editor = iSharedPreferences.Edit();
            editor.PutString("NotificationId", notificationId);
            editor.Apply();
        }

        public static string GetNotificationId()
        {
            // Reads the value stored by SetNotificationId; "" when none is stored.
            return raldeLinAndroidManager.iSharedPreferences.GetString("NotificationId", "");
        }

        /// <summary>
        /// Does nothing before Init; otherwise opens the shared preferences again through the
        /// Activity instead of using the stored handle.
        /// </summary>
        public static void SetIsUserInTW(string inTW)
        {
            if (raldeLinAndroidManager != null && raldeLinAndroidManager.activity != null)
            {
                var packageContext = raldeLinAndroidManager.activity.CreatePackageContext(SHARED_PREFERENCE_PACKAGE_NAME, Android.Content.PackageContextFlags.IncludeCode);
                ISharedPreferences iSharedPreferences = packageContext.GetSharedPreferences(SHARED_PREFERENCE_PACKAGE_NAME, FileCreationMode.MultiProcess);

                ISharedPreferencesEditor editor = iSharedPreferences.Edit();
                editor.PutString("IsUserInTW", inTW);
                editor.Apply();
            }
        }

        public static string IsUserInTW()
        {
            return raldeLinAndroidManager.iSharedPreferences.GetString("IsUserInTW", "");
        }

        /// <summary>
        /// Same guard as SetIsUserInTW; the value is stored as a boolean, matching the GetBoolean
        /// read in IsLoginByFido.
        /// </summary>
        public static void SetIsLoginByFido(bool isLoginByFido)
        {
            if (raldeLinAndroidManager != null && raldeLinAndroidManager.activity != null)
            {
                var packageContext = raldeLinAndroidManager.activity.CreatePackageContext(SHARED_PREFERENCE_PACKAGE_NAME, Android.Content.PackageContextFlags.IncludeCode);
                ISharedPreferences iSharedPreferences = packageContext.GetSharedPreferences(SHARED_PREFERENCE_PACKAGE_NAME, FileCreationMode.MultiProcess);

                ISharedPreferencesEditor editor = iSharedPreferences.Edit();
                editor.PutBoolean("IsLoginByFido", isLoginByFido);
                editor.Apply();
            }
        }

        public static bool IsLoginByFido()
        {
            // Defaults to false when nothing has been stored.
            return raldeLinAndroidManager.iSharedPreferences.GetBoolean("IsLoginByFido", false);
        }

        public static Activity GetActivity()
        {
            return raldeLinAndroidManager.activity;
        }

        public static void CallPhone(string phoneNumber)
        {
            // ActionCall dials at once and needs the call permission, which
            // CheckCallPhonePermission requests; without it StartActivity throws a
            // SecurityException.
            Intent intent = new Intent(Intent.ActionCall, Uri.Parse("tel:" + phoneNumber));
            GetActivity().StartActivity(intent);
        }

        public static bool HasAirWatch()
        {
            // MatchUninstalledPackages also lists packages removed but with data kept, and the
            // loop returns true on an exact package name match.
            var apps = raldeLinAndroidManager.activity.PackageManager.GetInstalledApplications(Android.Content.PM.PackageInfoFlags.MetaData | Android.Content.PM.PackageInfoFlags.SharedLibraryFiles | Android.Content.PM.PackageInfoFlags.MatchUninstalledPackages);
            foreach (var app in apps)
            {
                if (app.PackageName.Equals("com.airwatch.lockdown.launcher"))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool HasMAPP()
        {
            // Same scan as HasAirWatch with a different package name.
            var apps = raldeLinAndroidManager.activity.PackageManager.GetInstalledApplications(Android.Content.PM.PackageInfoFlags.MetaData | Android.Content.PM.PackageInfoFlags.SharedLibraryFiles | Android.Content.PM.PackageInfoFlags.MatchUninstalledPackages);
            foreach (var app in apps)
            {
                if (app.PackageName.Equals("com.every8d.teamplus.selmenia"))
                {
                    return true;
                }
            }

            return false;
        }

        public static float GetScreenBrightness()
        {
            try
            {
                // Reads the system-wide setting, which the platform keeps as 0 to 255; a missing
                // setting throws and 0 is returned.
                return Settings.System.GetFloat(raldeLinAndroidManager.activity.ContentResolver, Settings.System.ScreenBrightness);
            }
            catch
            {

            }

            return 0f;
        }

        public static void SetScreenBrightness(float brightness)
        {
            // Sets a brightness for this window only, where the platform expects 0 to 1, or a
            // negative value to follow the system setting; the attributes must be assigned back
            // for the change to apply.
            var attr = raldeLinAndroidManager.activity.Window.Attributes;
            attr.ScreenBrightness = brightness;
            raldeLinAndroidManager.activity.Window.Attributes = attr;
        }

        public static void SetAppListData(string appListData)
        {
            ISharedPreferencesEditor editor = raldeLinAndroidManager.iSharedPreferences.Edit();
            // Stored as Base64 of the caller's text without parsing it, so GetAppListData returns
            // the same string.
            editor.PutString(KEY_OF_APPLIST_DATA, getEncodeBase64String(appListData));
            editor.Apply();
        }

        /// <summary>
        /// With no stored value it decodes "" and returns "".
        /// </summary>
        public static string GetAppListData()
        {
            return getDecodeBase64String(raldeLinAndroidManager.iSharedPreferences.GetString(KEY_OF_APPLIST_DATA, ""));
        }


        /// <summary>
        /// Caches an icon under the URL without its query, with the value prefixed by the version
        /// and "_"; for "a/icon.png?v=3" the key is "a/icon.png" and the value "3_" plus the data.
        /// </summary>
        public static void SetAppIconData(string url, string appIconBase64String)
        {
            string[] urlStrs = url.Split("?");
            url = urlStrs[0];
            // The version is the text between the first and second '=' of the query, so "?v=3&x=1"
            // gives "3&x"; a URL without '?' or a query without '=' throws
            // IndexOutOfRangeException.
            string version = urlStrs[1].Split("=")[1];

            ISharedPreferencesEditor editor = raldeLinAndroidManager.iSharedPreferences.Edit();
            // Keys sit at the top level of the shared preferences beside the other keys, so
            // ClearSharedData also removes cached icons.
            editor.PutString(url, version + "_" + appIconBase64String);
            editor.Apply();
        }

        /// <summary>
        /// Returns the cached icon only when the stored value begins with the requested version
        /// plus "_". A url without "?", a query without "=" or an older version yields "". Example:
        /// stored "3_xyz" with "?v=3" returns "xyz", and with "?v=4" returns "".
        /// </summary>
        public static string GetAppIconData(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                if (url.Contains("?") && url.Split("?")[1].Contains("="))
                {
                    string[] urlStrs = url.Split("?");
                    url = urlStrs[0];
                    // Parsed the same way as SetAppIconData, so both agree on the key and version
                    // for the same URL.
                    string version = urlStrs[1].Split("=")[1];

                    string base64String = raldeLinAndroidManager.iSharedPreferences.GetString(url, "");
                    if (base64String.StartsWith(version + "_"))
                    {
                        return base64String.Substring((version + "_").Length);
                    }
                }
            }

            return "";
        }

        #endregion
    }
}
