/*
 * Wraps the app's server calls as static methods: device login and authorization, token checking
 * and refresh, FIDO and QR-code sign-in, app catalogue and version lookups, message-board and
 * talk-room requests. Each method builds a request body and posts it through WebService, or
 * AndroidWebService for the overloads that take a proxy URL and token. Form-encoded calls read
 * stored employee, company, device and token values from RaldeLinUtility, while the FIDO and QR
 * calls send compact JSON built with JObject. AccessTokenVerify drives the token flow: depending
 * on the returned status it refreshes tokens, reauthorizes, or sends the user to the authorize
 * page, and it saves new tokens through RaldeLinUtility.SetAppData. Most proxy calls that return a
 * typed result hand the raw reply to a private parser with one shared scheme: a reply with a
 * success key becomes code 1000, any other reply is deserialized whole, and a parse failure
 * becomes code 1.
 */
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json.Linq;
using Xamarin.Forms;

using RaldeLin;

namespace RaldeLin
{
    /// <summary>
    /// Holds no state of its own. Every method except Download is static and reads the stored
    /// settings it needs through RaldeLinUtility at the moment it is called.
    /// </summary>
    public class AppStoreAPI
    {
        #region 驗證
        /// <summary>
        /// Checks the stored access token and reacts only when the server reports failure. Status
        /// 300 refreshes the tokens, 400 and 403 open the authorize page, and 405 reauthorizes from
        /// scratch and stores the new tokens. Status 500, any other status and any successful reply
        /// change nothing. An empty reply, or one missing any of success, status or message, is
        /// ignored.
        /// </summary>
        public static async Task AccessTokenVerify()
        {
            // Relative path, appended directly to GetDomainName, so the stored domain name has to
            // end where this path can follow it.
            const string url = "access_verify";

            // Taken once here. In the 400/403 and 405 branches this same object is changed and
            // written back, so any fields that have changed in storage since this read are
            // overwritten with the values read here.
            var authInfoData = RaldeLinUtility.GetAuthInfoData();

            var postData = new StringBuilder();
            postData.Append("empno=").Append(WebUtility.UrlEncode(authInfoData.commonData.empno));
            postData.Append("&comid=").Append(WebUtility.UrlEncode(authInfoData.commonData.comid));
            postData.Append("&devicekey=").Append(WebUtility.UrlEncode(authInfoData.commonData.devicekey));
            postData.Append("&scope=identity");
            // The access token travels twice, once as a form field and once as the token argument
            // to WebService.PostData.
            postData.Append("&access_token=").Append(WebUtility.UrlEncode(authInfoData.appData.access_token));

            var result = await WebService.PostData(RaldeLinUtility.GetDomainName() + url, true, authInfoData.appData.access_token, postData.ToString());
            // An empty or null reply skips everything, so no tokens are changed and no page is
            // shown.
            if (!string.IsNullOrEmpty(result))
            {
                var data = JObject.Parse(result);
                if (data.TryGetValue("success", out var success) && data.TryGetValue("status", out var status) && data.TryGetValue("message", out var message))
                {
                    // The values are read as strings and then parsed. A success value other than
                    // true or false, in any letter case, or a non-numeric status makes bool.Parse
                    // or int.Parse throw out of this method.
                    var bSuccess = bool.Parse(success.Value<string>());
                    var nStatus = int.Parse(status.Value<string>());
                    var strMessage = message.Value<string>();

                    if (!bSuccess)
                    {
                        switch (nStatus)
                        {
                            // Expired-token case: updateTokenWithAppID tries the refresh token and
                            // does its own follow-up handling of the refresh reply.
                            case 300:
                                await updateTokenWithAppID();
                                break;
                            case 400:
                            case 403:
                                // The app id is saved as tempAppId and persisted before
                                // GoAuthorizePage runs, so the page opens with it already stored.
                                authInfoData.commonData.tempAppId = RaldeLinUtility.GetAppId();
                                RaldeLinUtility.SetCommonData(authInfoData.commonData);

                                App.GoAuthorizePage(nStatus, strMessage);
                                break;
                            case 405:
                                // Runs the full authorize request again from stored employee,
                                // company and device data. The reply is parsed with the same
                                // three-key check as the first reply.
                                result = await authorize();
                                if (!string.IsNullOrEmpty(result))
                                {
                                    data = JObject.Parse(result);
                                    if (data.TryGetValue("success", out success) && data.TryGetValue("status", out status) && data.TryGetValue("message", out message))
                                    {
                                        bSuccess = bool.Parse(success.Value<string>());
                                        nStatus = int.Parse(status.Value<string>());
                                        strMessage = message.Value<string>();

                                        // Tokens are replaced only on success. A failed
                                        // reauthorization leaves the old pair in storage and shows
                                        // nothing.
                                        if (bSuccess)
                                        {
                                            // A successful reply must carry both access_token and
                                            // refresh_token. Both are written before a single
                                            // SetAppData call, so the stored pair changes
                                            // together.
                                            authInfoData.appData.access_token = data["access_token"].Value<string>();
                                            authInfoData.appData.refresh_token = data["refresh_token"].Value<string>();
                                            RaldeLinUtility.SetAppData(authInfoData.appData);
                                        }
                                    }
                                }
                                break;
                            // Named only to show it is handled. Like any unlisted status, it
                            // leaves state unchanged.
                            case 500:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Posts the refresh token and saves the new pair only when the reply has success true and
        /// status 200. On failure, 400 and 403 store the app id as tempAppId and open the authorize
        /// page with the server message, 401 opens the authorize page by app id, and 402, 500 and
        /// other statuses do nothing.
        /// </summary>
        private static async Task updateTokenWithAppID()
        {
            string result = await refresh();
            if (!string.IsNullOrEmpty(result))
            {
                var data = JObject.Parse(result);
                if (data.TryGetValue("success", out var success) && data.TryGetValue("status", out var status) && data.TryGetValue("message", out var message))
                {
                    var bSuccess = bool.Parse(success.Value<string>());
                    var nStatus = int.Parse(status.Value<string>());
                    var strMessage = message.Value<string>();

                    if (bSuccess)
                    {
                        // A success reply with any status other than 200 is ignored, and the old
                        // tokens stay in storage.
                        if (nStatus == 200)
                        {
                            // Fresh read after the await, so the tokens are written onto the
                            // current stored data rather than a copy taken before the refresh.
                            var authInfoData = RaldeLinUtility.GetAuthInfoData();
                            authInfoData.appData.access_token = data["access_token"].Value<string>();
                            authInfoData.appData.refresh_token = data["refresh_token"].Value<string>();
                            RaldeLinUtility.SetAppData(authInfoData.appData);
                        }
                    }
                    else
                    {
                        switch (nStatus)
                        {
                            case 400:
                            case 403:
                                // Only the common data is read and written here, which leaves the
                                // stored tokens untouched.
                                var commonData = RaldeLinUtility.GetCommonData();
                                commonData.tempAppId = RaldeLinUtility.GetAppId();
                                RaldeLinUtility.SetCommonData(commonData);

                                App.GoAuthorizePage(nStatus, strMessage);
                                break;
                            case 401:
                                // The 401 case uses the GoAuthorizePage overload that takes the
                                // app id instead of the status and message.
                                App.GoAuthorizePage(RaldeLinUtility.GetAppId());
                                break;
                            case 402:
                            case 500:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the refresh request from stored values and returns the raw reply, which may be
        /// empty. The current access token is still passed to PostData next to the refresh token in
        /// the body.
        /// </summary>
        private static async Task<string> refresh()
        {
            const string url = "refresh";

            var authInfoData = RaldeLinUtility.GetAuthInfoData();

            var postData = new StringBuilder();
            postData.Append("empno=").Append(WebUtility.UrlEncode(authInfoData.commonData.empno));
            postData.Append("&comid=").Append(WebUtility.UrlEncode(authInfoData.commonData.comid));
            postData.Append("&devicekey=").Append(WebUtility.UrlEncode(authInfoData.commonData.devicekey));
            postData.Append("&scope=identity");
            postData.Append("&refresh_token=").Append(WebUtility.UrlEncode(authInfoData.appData.refresh_token));

            return await WebService.PostData(RaldeLinUtility.GetDomainName() + url, true, authInfoData.appData.access_token, postData.ToString());
        }

        /// <summary>
        /// Adapter that fills the public Authorize with the stored employee number, company id and
        /// device key, plus the app id.
        /// </summary>
        private static async Task<string> authorize()
        {
            var authInfoData = RaldeLinUtility.GetAuthInfoData();
            return await Authorize(authInfoData.commonData.empno, authInfoData.commonData.comid, RaldeLinUtility.GetAppId(), authInfoData.commonData.devicekey);
        }
        #endregion

        /// <summary>
        /// The caller supplies the base address, and "setverify" is appended directly to it. The
        /// reply is returned unparsed.
        /// </summary>
        public static async Task<string> SendVerifyCode(string domainname, string uid)
        {
            var postData = new StringBuilder();
            postData.Append("uid=").Append(WebUtility.UrlEncode(uid));

            return await WebService.PostData(domainname + "setverify", postData.ToString());
        }

        /// <summary>
        /// Direct pass-through to WebService.CheckUrl; the reply string is returned unchanged.
        /// </summary>
        public static async Task<string> CheckUrl(string url)
        {
            return await WebService.CheckUrl(url);
        }

        /// <summary>
        /// Signs in the device. Manufacturer, model and the new device id come from
        /// RaldeLinUtility, and the verify code and credential come from the caller. All values are
        /// URL-encoded and joined as form fields in the order shown. The raw reply is returned for
        /// the caller to parse.
        /// </summary>
        public static async Task<string> Login(string domainname, string uid, string verifycode, string credential)
        {
            var postData = new StringBuilder();
            postData.Append("uid=").Append(WebUtility.UrlEncode(uid));
            postData.Append("&verifycode=").Append(WebUtility.UrlEncode(verifycode));
            postData.Append("&manu=").Append(WebUtility.UrlEncode(RaldeLinUtility.GetManufacturer()));
            postData.Append("&model=").Append(WebUtility.UrlEncode(RaldeLinUtility.GetModel()));
            postData.Append("&devid=").Append(WebUtility.UrlEncode(RaldeLinUtility.GetNewDeviceId()));
            postData.Append("&credential=").Append(WebUtility.UrlEncode(credential));

            return await WebService.PostData(domainname + "authdevice", postData.ToString());
        }

        /// <summary>
        /// Requests authorization for one app. Unlike AccessTokenVerify and refresh, it calls the
        /// PostData overload with no token, since it is the step that obtains one. It returns the
        /// raw reply that AccessTokenVerify parses in its 405 branch.
        /// </summary>
        public static async Task<string> Authorize(string empNo, string comid, string appId, string deviceKey)
        {
            var postData = new StringBuilder();
            postData.Append("empno=").Append(WebUtility.UrlEncode(empNo));
            postData.Append("&comid=").Append(WebUtility.UrlEncode(comid));
            postData.Append("&appid=").Append(WebUtility.UrlEncode(appId));
            postData.Append("&devicekey=").Append(WebUtility.UrlEncode(deviceKey));
            postData.Append("&scope=identity");

            return await WebService.PostData(RaldeLinUtility.GetDomainName() + "authorize", postData.ToString());
        }

        /// <summary>
        /// The reply is awaited but discarded, so callers cannot tell whether the server revoked
        /// the device.
        /// </summary>
        public static async Task RevokeDevice(string empNo, string comid, string deviceKey)
        {
            var postData = new StringBuilder();
            postData.Append("empno=").Append(WebUtility.UrlEncode(empNo));
            postData.Append("&comid=").Append(WebUtility.UrlEncode(comid));
            postData.Append("&devicekey=").Append(WebUtility.UrlEncode(deviceKey));
            await WebService.PostData(RaldeLinUtility.GetDomainName() + "revoke_device", postData.ToString());
        }

        public static async Task<string> RegisterFidoCheckUser()
        {
            // Stays an empty string on any runtime other than iOS or Android, and is sent that
            // way.
            string platform = "";
            if (Device.RuntimePlatform == Device.iOS)
            {
                platform = "iOS";
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                platform = "Android";
            }

            // Formatting.None below serializes the object on one line with no extra whitespace,
            // for example {"platform":"iOS","deviceId":"..."}.
            var body = new JObject
            {
                { "platform", platform },
                { "deviceId", RaldeLinUtility.GetNewDeviceId() }
            };

            // Unlike the form calls, this endpoint is a fixed absolute address rather than one
            // built from GetDomainName or GetProxyUrl. The raw reply is returned.
            return await WebService.PostJsonData("https://apim.corp.example/13c78081-283e-4156-baf4-36fbb35b4af3",
                body.ToString(Newtonsoft.Json.Formatting.None));
        }

        /// <summary>
        /// Posts the caller's credential together with the new device id as compact JSON and
        /// returns the raw reply.
        /// </summary>
        public static async Task<string> SaveFidoCredential(string credential)
        {
            var body = new JObject
            {
                { "deviceId", RaldeLinUtility.GetNewDeviceId() },
                { "credential", credential }
            };

            return await WebService.PostJsonData("https://apim.corp.example/9a22e8b7-77bd-4d12-af5f-5a0b7dd259de",
                body.ToString(Newtonsoft.Json.Formatting.None));
        }

        /// <summary>
        /// Same platform detection as RegisterFidoCheckUser. This body also carries the employee
        /// number, with fields in the order empNo, deviceId, platform.
        /// </summary>
        public static async Task<string> LoginFidoCheckUser(string empNo)
        {
            string platform = "";
            if (Device.RuntimePlatform == Device.iOS)
            {
                platform = "iOS";
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                platform = "Android";
            }

            var body = new JObject
            {
                { "empNo", empNo },
                { "deviceId", RaldeLinUtility.GetNewDeviceId() },
                { "platform", platform }
            };

            return await WebService.PostJsonData("https://apim.corp.example/0e7fd0cb-13f8-4135-9a01-aaa4be2e3480",
                body.ToString(Newtonsoft.Json.Formatting.None));
        }

        /// <summary>
        /// Sends the scanned key with this device's new id and returns the raw reply.
        /// </summary>
        public static async Task<string> ScanQRCode(string key)
        {
            var body = new JObject
            {
                { "key", key },
                { "deviceId", RaldeLinUtility.GetNewDeviceId() }
            };

            return await WebService.PostJsonData("https://apim.corp.example/9a824a26-49d1-41c4-87fe-f4ec6ab7dc43",
                body.ToString(Newtonsoft.Json.Formatting.None));
        }

        /// <summary>
        /// Completes a QR sign-in by sending the scanned key, the device id and the caller's
        /// credential as one JSON object.
        /// </summary>
        public static async Task<string> QRCodeLogin(string key, string credential)
        {
            var body = new JObject
            {
                { "key", key },
                { "deviceId", RaldeLinUtility.GetNewDeviceId() },
                { "credential", credential }
            };

            return await WebService.PostJsonData("https://apim.corp.example/29db09ec-4e54-4ae9-905e-e90d0e16ebb8",
                body.ToString(Newtonsoft.Json.Formatting.None));
        }

        /// <summary>
        /// Asks the proxy for the newest published version. The app id and app name fields are
        /// fixed literals, and the platform field is added only on iOS or Android. getMaxVersion
        /// parses the reply.
        /// </summary>
        public static async Task<INXAPPVersion> GetMaxVersion()
        {
            var postData = new StringBuilder();
            postData.Append("app_id=5833KPNxBYS");
            postData.Append("&appname=RaldeLin");
            if (Device.RuntimePlatform == Device.iOS)
            {
                postData.Append("&platform=iOS");
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                postData.Append("&platform=Android");
            }

            // The proxy base from GetProxyUrl is joined directly to a fixed path segment, the same
            // way as in every proxy call below.
            return getMaxVersion(await WebService.PostData(RaldeLinUtility.GetProxyUrl() + "0f79dfb9-4017-86c0-890d-dd62c0553145", postData.ToString()));
        }

        /// <summary>
        /// Turns the version reply into an INXAPPVersion. A normal reply is a JSON array whose
        /// first element holds the version and download path, and it gives code 0. For example,
        /// [{"app_version":"2.1","apk_path":"..."}] on Android gives maxVersion "2.1". A reply that
        /// fails as an array is read as an error object and gives code 1000 with its message. An
        /// empty reply, or a runtime other than iOS or Android, returns null.
        /// </summary>
        private static INXAPPVersion getMaxVersion(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        // Both parsing the array and casting its first element to JObject throw on
                        // a non-array or empty-array reply, and either error sends control to the
                        // catch below.
                        var responseResult = (JObject)JArray.Parse(json)[0];
                        INXAPPVersion tmp = new INXAPPVersion();
                        tmp.code = 0;

                        // A missing key leaves maxVersion or url at its default rather than
                        // failing.
                        if (responseResult.TryGetValue("ios_version", out var iosVersion))
                        {
                            tmp.maxVersion = iosVersion.Value<string>();
                        }

                        if (responseResult.TryGetValue("plist_path", out var plist_path))
                        {
                            tmp.url = plist_path.Value<string>();
                        }

                        return tmp;
                    }
                    else if (Device.RuntimePlatform == Device.Android)
                    {
                        var responseResult = (JObject)JArray.Parse(json)[0];
                        INXAPPVersion tmp = new INXAPPVersion();
                        tmp.code = 0;

                        if (responseResult.TryGetValue("app_version", out var appVersion))
                        {
                            tmp.maxVersion = appVersion.Value<string>();
                        }

                        if (responseResult.TryGetValue("apk_path", out var apk_path))
                        {
                            tmp.url = apk_path.Value<string>();
                        }

                        return tmp;
                    }
                }
                catch
                {
                    // Fallback for error replies shaped as an object, such as one with a message
                    // field. This parse is outside any try, so a reply that is neither an array
                    // nor an object throws to the caller.
                    var response = JObject.Parse(json);
                    INXAPPVersion tmp = new INXAPPVersion();
                    tmp.code = 1000;

                    if (response.TryGetValue("message", out var message))
                    {
                        tmp.message = message.Value<string>();
                    }

                    return tmp;
                }
            }

            // Reached only when the reply is empty or the platform is neither iOS nor Android.
            return null;
        }

        /// <summary>
        /// Requests the app catalogue for this platform and site, with is_get_mapp_data fixed to
        /// False. The has_air_watch value is a bool appended through StringBuilder, so it is sent
        /// as "True" or "False".
        /// </summary>
        public static async Task<GALRERIAAppListData> GetAppList()
        {
            var postData = new StringBuilder();
            postData.Append("platform=");
            if (Device.RuntimePlatform == Device.iOS)
            {
                postData.Append("iOS");
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                postData.Append("Android");
            }
            // The site value is appended as stored, without URL encoding.
            postData.Append("&site=").Append(RaldeLinUtility.GetCommonData().site);
            postData.Append("&is_get_mapp_data=False");
            postData.Append("&has_air_watch=").Append(DependencyService.Get<IRaldeLin>().HasAirWatch());

            return getAppList(await WebService.PostData(RaldeLinUtility.GetProxyUrl() + "27ab1377-e392-4e25-b550-577d48f7aa46", postData.ToString()));
        }

        /// <summary>
        /// Parser scheme shared by the proxy calls below. Any reply containing a success key,
        /// whatever its value, is treated as an error and becomes code 1000 with the reply's
        /// message, if any. Any other JSON object is deserialized whole into the result type.
        /// Invalid, empty or null input fails in JObject.Parse and becomes code 1 with the
        /// exception text.
        /// </summary>
        private static GALRERIAAppListData getAppList(string json)
        {
            try
            {
                var response = JObject.Parse(json);
                // Only the presence of the key matters; success is never read. So even a reply
                // with success true takes this error branch.
                if (response.TryGetValue("success", out var success))
                {
                    GALRERIAAppListData tmp = new GALRERIAAppListData();
                    tmp.code = 1000;

                    if (response.TryGetValue("message", out var message))
                    {
                        tmp.message = message.Value<string>();
                    }

                    return tmp;
                }
                else
                {
                    // Fields of the result type are filled from the same JSON text that has
                    // already been checked for the success key.
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<GALRERIAAppListData>(json);
                }
            }
            catch (Exception exception)
            {
                GALRERIAAppListData tmp = new GALRERIAAppListData();
                tmp.code = 1;
                tmp.message = exception.Message;
                return tmp;
            }
        }

        /// <summary>
        /// Fetches one app's details through the stored proxy address, and getAppInfo parses the
        /// reply.
        /// </summary>
        public static async Task<GALRERIAAppDetailData> GetAppInfo(string app_id)
        {
            var postData = new StringBuilder();
            postData.Append("app_id=").Append(WebUtility.UrlEncode(app_id));
            postData.Append("&platform=");
            if (Device.RuntimePlatform == Device.iOS)
            {
                postData.Append("iOS");
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                postData.Append("Android");
            }

            return getAppInfo(await WebService.PostData(RaldeLinUtility.GetProxyUrl() + "dd3aefb2-7136-45ab-a653-9230abc30a5f", postData.ToString()));
        }

        /// <summary>
        /// Same request as the one-argument overload, but it takes the proxy base and access token
        /// from the caller and posts through AndroidWebService, so it needs no stored settings
        /// except the runtime platform.
        /// </summary>
        public static async Task<GALRERIAAppDetailData> GetAppInfo(string proxyUrl, string accessToken, string app_id)
        {
            var postData = new StringBuilder();
            postData.Append("app_id=").Append(WebUtility.UrlEncode(app_id));
            postData.Append("&platform=");
            if (Device.RuntimePlatform == Device.iOS)
            {
                postData.Append("iOS");
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                postData.Append("Android");
            }

            return getAppInfo(await AndroidWebService.PostData(proxyUrl + "dd3aefb2-7136-45ab-a653-9230abc30a5f", accessToken, postData.ToString()));
        }

        /// <summary>
        /// Same scheme as getAppList: a success key gives code 1000, a normal reply is
        /// deserialized, and a parse failure gives code 1.
        /// </summary>
        private static GALRERIAAppDetailData getAppInfo(string json)
        {
            try
            {
                var response = JObject.Parse(json);
                if (response.TryGetValue("success", out var success))
                {
                    GALRERIAAppDetailData tmp = new GALRERIAAppDetailData();
                    tmp.code = 1000;

                    if (response.TryGetValue("message", out var message))
                    {
                        tmp.message = message.Value<string>();
                    }

                    return tmp;
                }
                else
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<GALRERIAAppDetailData>(json);
                }
            }
            catch (Exception exception)
            {
                GALRERIAAppDetailData tmp = new GALRERIAAppDetailData();
                tmp.code = 1;
                tmp.message = exception.Message;
                return tmp;
            }
        }

        /// <summary>
        /// Posts an empty body, so the proxy path alone selects the query. UpdateDeviceId posts to
        /// the same path with a device id and key.
        /// </summary>
        public static async Task<MappStatusData> GetMappStatus()
        {
            return getMappStatus(await WebService.PostData(RaldeLinUtility.GetProxyUrl() + "8eb1d656-abaf-4383-a71e-169c59f58dfb", ""));
        }

        /// <summary>
        /// Same success-key, deserialize and code 1 scheme as getAppList, producing MappStatusData.
        /// </summary>
        private static MappStatusData getMappStatus(string json)
        {
            try
            {
                var response = JObject.Parse(json);
                if (response.TryGetValue("success", out var success))
                {
                    MappStatusData tmp = new MappStatusData();
                    tmp.code = 1000;

                    if (response.TryGetValue("message", out var message))
                    {
                        tmp.message = message.Value<string>();
                    }

                    return tmp;
                }
                else
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<MappStatusData>(json);
                }
            }
            catch (Exception exception)
            {
                MappStatusData tmp = new MappStatusData();
                tmp.code = 1;
                tmp.message = exception.Message;
                return tmp;
            }
        }

        /// <summary>
        /// async void: callers cannot await it or observe errors, and the reply is discarded. The
        /// new device id goes in device_id and the stored device key in device_key, and device_os
        /// is omitted on runtimes other than iOS and Android.
        /// </summary>
        public static async void RecordInstalledApp(string app_id, string app_name, string app_version)
        {
            var postData = new StringBuilder();
            postData.Append("app_id=").Append(WebUtility.UrlEncode(app_id));
            postData.Append("&app_name=").Append(WebUtility.UrlEncode(app_name));
            postData.Append("&app_version=").Append(WebUtility.UrlEncode(app_version));
            postData.Append("&device_id=").Append(WebUtility.UrlEncode(RaldeLinUtility.GetNewDeviceId()));
            postData.Append("&device_key=").Append(WebUtility.UrlEncode(RaldeLinUtility.GetDeviceKey()));
            if (Device.RuntimePlatform == Device.iOS)
            {
                postData.Append("&device_os=iOS");
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                postData.Append("&device_os=Android");
            }
            postData.Append("&device_os_version=").Append(WebUtility.UrlEncode(RaldeLinUtility.GetOSVersion()));
            await WebService.PostData(RaldeLinUtility.GetProxyUrl() + "6055dcca-99e9-4711-bedb-8bbc721d06f1", postData.ToString());
        }

        /// <summary>
        /// async void; isUserInTW handles every reply, a failed one included. The result only
        /// reaches the platform service through isUserInTW.
        /// </summary>
        public static async void IsUserInTW()
        {
            // Posts an empty body; the proxy path alone selects the query.
            isUserInTW(await WebService.PostData(RaldeLinUtility.GetProxyUrl() + "70abbba3-8d5c-469e-85bc-ac4fdfc151a3", ""));
        }

        /// <summary>
        /// Acts only when code is 0 and data is present. The bool is stored as the string "True" or
        /// "False". Any other reply, a malformed one included, leaves the stored value unchanged.
        /// </summary>
        private static void isUserInTW(string json)
        {
            try
            {
                var response = JObject.Parse(json);
                if (response.TryGetValue("code", out var code))
                {
                    // Value<Int32> converts the token, so a non-numeric code throws into the catch
                    // below and leaves the stored value unchanged.
                    if (code.Value<Int32>() == 0)
                    {
                        if (response.TryGetValue("data", out var data))
                        {
                            DependencyService.Get<IRaldeLin>().SetIsUserInTW(data.Value<Boolean>().ToString());
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Pairs the two device identifiers: the older GetDeviceId value goes in device_id and
        /// GetNewDeviceId in device_key. That is the reverse of the calls above, which send
        /// GetNewDeviceId as device_id. async void, with the reply discarded.
        /// </summary>
        public static async void UpdateDeviceId()
        {
            var postData = new StringBuilder();
            postData.Append("device_id=").Append(WebUtility.UrlEncode(RaldeLinUtility.GetDeviceId()));
            postData.Append("&device_key=").Append(WebUtility.UrlEncode(RaldeLinUtility.GetNewDeviceId()));
            await WebService.PostData(RaldeLinUtility.GetProxyUrl() + "8eb1d656-abaf-4383-a71e-169c59f58dfb", postData.ToString());
        }

        /// <summary>
        /// Registers the push token for this device. It sends the token, the device key and the new
        /// device id, plus the platform. async void, so registration failures are not reported to
        /// the caller.
        /// </summary>
        public static async void SetFCMToken(string token)
        {
            var postData = new StringBuilder();
            postData.Append("device_token=").Append(WebUtility.UrlEncode(token));
            postData.Append("&device_key=").Append(WebUtility.UrlEncode(RaldeLinUtility.GetDeviceKey()));
            postData.Append("&device_id=").Append(WebUtility.UrlEncode(RaldeLinUtility.GetNewDeviceId()));
            postData.Append("&platform=");
            if (Device.RuntimePlatform == Device.iOS)
            {
                postData.Append("iOS");
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                postData.Append("Android");
            }

            await WebService.PostData(RaldeLinUtility.GetProxyUrl() + "1facaa71-a3a9-42a6-b407-f0eb88116e27", postData.ToString());
        }

        #region 留言板
        /// <summary>
        /// Loads message-board replies for one app. Unlike most calls, the platform field comes
        /// first in the body, before app_id and app_name.
        /// </summary>
        public static async Task<ReplyListData> GetReplys(string app_id, string app_name)
        {
            var postData = new StringBuilder();
            postData.Append("platform=");
            if (Device.RuntimePlatform == Device.iOS)
            {
                postData.Append("iOS");
            } 
            else if (Device.RuntimePlatform == Device.Android)
            {
                postData.Append("Android");
            }

            postData.Append("&app_id=").Append(WebUtility.UrlEncode(app_id));
            postData.Append("&app_name=").Append(WebUtility.UrlEncode(app_name));

            return getReplys(await WebService.PostData(RaldeLinUtility.GetProxyUrl() + "163c7850-3efe-44a3-965a-f676cee13fc9", postData.ToString()));
        }

        /// <summary>
        /// Same success-key, deserialize and code 1 scheme as getAppList, producing ReplyListData.
        /// </summary>
        private static ReplyListData getReplys(string json)
        {
            try
            {
                var response = JObject.Parse(json);
                if (response.TryGetValue("success", out var success))
                {
                    ReplyListData tmp = new ReplyListData();
                    tmp.code = 1000;

                    if (response.TryGetValue("message", out var message))
                    {
                        tmp.message = message.Value<string>();
                    }

                    return tmp;
                }
                else
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<ReplyListData>(json);
                }
            }
            catch (Exception exception)
            {
                ReplyListData tmp = new ReplyListData();
                tmp.code = 1;
                tmp.message = exception.Message;
                return tmp;
            }
        }

        /// <summary>
        /// Posts a new message-board reply. The poster's display name is taken from the stored
        /// common data, not from the caller.
        /// </summary>
        public static async Task<SendReplyResponseData> SendReply(string app_id, string app_name, string content)
        {
            var postData = new StringBuilder();
            postData.Append("app_id=").Append(WebUtility.UrlEncode(app_id));
            postData.Append("&app_name=").Append(WebUtility.UrlEncode(app_name));
            postData.Append("&cname=").Append(WebUtility.UrlEncode(RaldeLinUtility.GetCommonData().name));
            postData.Append("&content=").Append(WebUtility.UrlEncode(content));
            postData.Append("&platform=");
            if (Device.RuntimePlatform == Device.iOS)
            {
                postData.Append("iOS");
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                postData.Append("Android");
            }

            return sendReply(await WebService.PostData(RaldeLinUtility.GetProxyUrl() + "31817011-3ac2-4bce-ab50-d2a446e93871", postData.ToString()));
        }

        /// <summary>
        /// Same scheme as getAppList, producing SendReplyResponseData. A reply carrying a success
        /// key is reported as code 1000 even when the post went through.
        /// </summary>
        private static SendReplyResponseData sendReply(string json)
        {
            try
            {
                var response = JObject.Parse(json);
                if (response.TryGetValue("success", out var success))
                {
                    SendReplyResponseData tmp = new SendReplyResponseData();
                    tmp.code = 1000;

                    if (response.TryGetValue("message", out var message))
                    {
                        tmp.message = message.Value<string>();
                    }

                    return tmp;
                }
                else
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<SendReplyResponseData>(json);
                }
            }
            catch (Exception exception)
            {
                SendReplyResponseData tmp = new SendReplyResponseData();
                tmp.code = 1;
                tmp.message = exception.Message;
                return tmp;
            }
        }
        #endregion

        #region version assessment
        /// <summary>
        /// Requests version details for one app on this platform, and getAppVersionInfo parses the
        /// reply.
        /// </summary>
        public static async Task<AppVersionInfoResponseData> GetAppVersionInfo(string app_id)
        {
            var postData = new StringBuilder();
            postData.Append("app_id=").Append(WebUtility.UrlEncode(app_id));
            postData.Append("&platform=");
            if (Device.RuntimePlatform == Device.iOS)
            {
                postData.Append("iOS");
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                postData.Append("Android");
            }

            return getAppVersionInfo(await WebService.PostData(RaldeLinUtility.GetProxyUrl() + "d7a942e2-b32d-4a93-819c-89a451bc7668", postData.ToString()));
        }

        /// <summary>
        /// Same success-key, deserialize and code 1 scheme as getAppList, producing
        /// AppVersionInfoResponseData.
        /// </summary>
        private static AppVersionInfoResponseData getAppVersionInfo(string json)
        {
            try
            {
                var response = JObject.Parse(json);
                if (response.TryGetValue("success", out var success))
                {
                    AppVersionInfoResponseData tmp = new AppVersionInfoResponseData();
                    tmp.code = 1000;

                    if (response.TryGetValue("message", out var message))
                    {
                        tmp.message = message.Value<string>();
                    }

                    return tmp;
                }
                else
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<AppVersionInfoResponseData>(json);
                }
            }
            catch (Exception exception)
            {
                AppVersionInfoResponseData tmp = new AppVersionInfoResponseData();
                tmp.code = 1;
                tmp.message = exception.Message;
                return tmp;
            }
        }
        #endregion

        /// <summary>
        /// Sends an iOS push token with the new device id and stored device key. No platform field
        /// is added here, unlike SetFCMToken.
        /// </summary>
        public static async Task<ResponseData> SetIOSDeviceToken(string device_token)
        {
            var postData = new StringBuilder();
            postData.Append("device_token=").Append(WebUtility.UrlEncode(device_token));
            postData.Append("&device_id=").Append(WebUtility.UrlEncode(RaldeLinUtility.GetNewDeviceId()));
            postData.Append("&device_key=").Append(WebUtility.UrlEncode(RaldeLinUtility.GetDeviceKey()));

            return setIOSDeviceToken(await WebService.PostData(RaldeLinUtility.GetProxyUrl() + "17997697-d59c-4ac8-914d-d307b165357d", postData.ToString()));
        }

        /// <summary>
        /// Same scheme as getAppList, producing the base ResponseData type.
        /// </summary>
        private static ResponseData setIOSDeviceToken(string json)
        {
            try
            {
                var response = JObject.Parse(json);
                if (response.TryGetValue("success", out var success))
                {
                    ResponseData tmp = new ResponseData();
                    tmp.code = 1000;

                    if (response.TryGetValue("message", out var message))
                    {
                        tmp.message = message.Value<string>();
                    }

                    return tmp;
                }
                else
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseData>(json);
                }
            }
            catch (Exception exception)
            {
                ResponseData tmp = new ResponseData();
                tmp.code = 1;
                tmp.message = exception.Message;
                return tmp;
            }
        }

        #region talk
        /// <summary>
        /// Asks the proxy to create a talk room for the named app, and createTalkRoom parses the
        /// reply.
        /// </summary>
        public static async Task<TalkRoomResponseData> CreateTalkRoom(string app_name)
        {
            var postData = new StringBuilder();
            postData.Append("app_name=").Append(WebUtility.UrlEncode(app_name));

            return createTalkRoom(await WebService.PostData(RaldeLinUtility.GetProxyUrl() + "9fb630cb-265d-4c49-a296-d1756ab452f0", postData.ToString()));
        }

        /// <summary>
        /// Same success-key, deserialize and code 1 scheme as getAppList, producing
        /// TalkRoomResponseData.
        /// </summary>
        private static TalkRoomResponseData createTalkRoom(string json)
        {
            try
            {
                var response = JObject.Parse(json);
                if (response.TryGetValue("success", out var success))
                {
                    TalkRoomResponseData tmp = new TalkRoomResponseData();
                    tmp.code = 1000;

                    if (response.TryGetValue("message", out var message))
                    {
                        tmp.message = message.Value<string>();
                    }

                    return tmp;
                }
                else
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<TalkRoomResponseData>(json);
                }
            }
            catch (Exception exception)
            {
                TalkRoomResponseData tmp = new TalkRoomResponseData();
                tmp.code = 1;
                tmp.message = exception.Message;
                return tmp;
            }
        }

        /// <summary>
        /// Looks up a room by id through the stored proxy address.
        /// </summary>
        public static async Task<TalkRoomResponseData> GetTalkRoom(string room_id)
        {
            var postData = new StringBuilder();
            postData.Append("room_id=").Append(WebUtility.UrlEncode(room_id));

            return getTalkRoom(await WebService.PostData(RaldeLinUtility.GetProxyUrl() + "fac73db6-f2bd-4848-82d8-4254a611a3cc", postData.ToString()));
        }

        /// <summary>
        /// Overload taking the proxy base and access token from the caller and posting through
        /// AndroidWebService. It hits the same path as the one-argument overload.
        /// </summary>
        public static async Task<TalkRoomResponseData> GetTalkRoom(string proxyUrl, string accessToken, string room_id)
        {
            var postData = new StringBuilder();
            postData.Append("room_id=").Append(WebUtility.UrlEncode(room_id));

            return getTalkRoom(await AndroidWebService.PostData(proxyUrl + "fac73db6-f2bd-4848-82d8-4254a611a3cc", accessToken, postData.ToString()));
        }

        /// <summary>
        /// Same scheme as createTalkRoom, producing the same TalkRoomResponseData type.
        /// </summary>
        private static TalkRoomResponseData getTalkRoom(string json)
        {
            try
            {
                var response = JObject.Parse(json);
                if (response.TryGetValue("success", out var success))
                {
                    TalkRoomResponseData tmp = new TalkRoomResponseData();
                    tmp.code = 1000;

                    if (response.TryGetValue("message", out var message))
                    {
                        tmp.message = message.Value<string>();
                    }

                    return tmp;
                }
                else
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<TalkRoomResponseData>(json);
                }
            }
            catch (Exception exception)
            {
                TalkRoomResponseData tmp = new TalkRoomResponseData();
                tmp.code = 1;
                tmp.message = exception.Message;
                return tmp;
            }
        }

        /// <summary>
        /// Posts one message to a room. The text is URL-encoded, so characters such as &amp; or =
        /// cannot split the form fields.
        /// </summary>
        public static async Task<TalkMessageResponseData> SendMessage(string room_id, string message)
        {
            var postData = new StringBuilder();
            postData.Append("room_id=").Append(WebUtility.UrlEncode(room_id));
            postData.Append("&message=").Append(WebUtility.UrlEncode(message));

            return sendMessage(await WebService.PostData(RaldeLinUtility.GetProxyUrl() + "2e58681f-3312-4fb0-b2c1-c172f98ec7ce", postData.ToString()));
        }

        /// <summary>
        /// Same scheme as getAppList, producing TalkMessageResponseData. The local named message
        /// shadows nothing here because the method has no parameter of that name.
        /// </summary>
        private static TalkMessageResponseData sendMessage(string json)
        {
            try
            {
                var response = JObject.Parse(json);
                if (response.TryGetValue("success", out var success))
                {
                    TalkMessageResponseData tmp = new TalkMessageResponseData();
                    tmp.code = 1000;

                    if (response.TryGetValue("message", out var message))
                    {
                        tmp.message = message.Value<string>();
                    }

                    return tmp;
                }
                else
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<TalkMessageResponseData>(json);
                }
            }
            catch (Exception exception)
            {
                TalkMessageResponseData tmp = new TalkMessageResponseData();
                tmp.code = 1;
                tmp.message = exception.Message;
                return tmp;
            }
        }
        #endregion

        /// <summary>
        /// The only instance method; it needs an AppStoreAPI object. The file name is the text
        /// after the last slash, so "a/b/app.apk" gives "app.apk" and "x/y.apk?v=2" keeps
        /// "y.apk?v=2". A url with no slash gives -1 + 1 = 0 and keeps the whole string.
        /// </summary>
        public async Task<string> Download(WebService.DownloadProgressChangedDelegate downloadProgressChangedDelegate, string url)
        {
            var filename = url.Substring(url.LastIndexOf("/") + 1);

            // A new WebService is created for each download, so separate downloads share no
            // WebService instance.
            WebService webService = new WebService();
            return await webService.Download(downloadProgressChangedDelegate, url, filename);
        }
    }
}
