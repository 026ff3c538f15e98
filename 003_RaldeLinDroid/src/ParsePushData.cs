/*
 * Decodes push payloads by push_type and acts on each kind. App-update and comment pushes raise
 * notifications for the signed-in employee. Talk pushes store the message and its room in a
 * RaldeLinDatabase chosen by the push's empNo and status, then update unread counts, notifications
 * and open pages. Before any server call, accessTokenVerify checks the stored access token and,
 * for some status codes, refreshes or re-authorizes it and saves the new tokens. Talk rooms that
 * cannot be fetched are recorded as ErrorData so that SetTalkMessage can finish them later.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using RaldeLin.Droid;
using RaldeLin.Request;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace RaldeLin.Droid
{
    public class ParsePushData
    {
        /// <summary>
        /// These are the values of PushData.push_type. Each one is also written back as "push_type"
        /// in the JSON attached to its notification.
        /// </summary>
        public const int PushType_AppUpdate = 0;
        public const int PushType_Talk = 1;
        public const int PushType_Comment = 2;

        public static void Parse(Context context, string payload)
        {
            // The payload is PushData JSON. A push_type other than 0, 1 or 2 falls into the
            // default case and is dropped without any action.
            var pushData = JsonConvert.DeserializeObject<PushData>(payload);
            switch (pushData.push_type)
            {
                case PushType_AppUpdate:
                    appUpdate(context, pushData);
                    break;
                case PushType_Talk:
                    talk(context, pushData);
                    break;
                case PushType_Comment:
                    comment(context, pushData);
                    break;
                default:
                    break;
            }
        }

        private static async void appUpdate(Context context, PushData pushData)
        {
            // The handler acts only when the push matches the current App.status and the employee
            // stored on this device. Pushes for another account or status are ignored.
            if (pushData.status.Equals(App.status) && pushData.empNo.Equals(RaldeLinAndroidManager.GetAuthInfoData(context).commonData.empno))
            {
                // push_data is a nested JSON string that holds the AppUpdateData.
                var appUpdateData = JsonConvert.DeserializeObject<AppUpdateData>(pushData.push_data);
                if (!string.IsNullOrEmpty(appUpdateData.package_name))
                {
                    var galreriaApps = RaldeLinAndroidManager.GetGALRERIAApps(context);
                    // An app counts as updated only if it is already in the local app list and its
                    // stored versionName differs from the pushed version. An unknown app_id or an
                    // equal version ends the handler here.
                    if (galreriaApps.ContainsKey(appUpdateData.app_id) && !galreriaApps[appUpdateData.app_id].versionName.Equals(appUpdateData.version))
                    {
                        // This dictionary becomes the notification's attached JSON, for example
                        // {"push_type":0,"app_id":...,"app_name":...}.
                        Dictionary<string, object> data = new Dictionary<string, object>();
                        data.Add("push_type", PushType_AppUpdate);
                        data.Add("app_id", appUpdateData.app_id);
                        data.Add("app_name", appUpdateData.app_name);
                        // The visible page is refreshed only while the Forms app and a current
                        // page both exist.
                        if (App.GetApp() != null && App.currentPage != null)
                        {
                            // A null result means the token check failed. The method then returns
                            // before the notification below is shown, so an installed app gets no
                            // update notice in this case.
                            AuthInfoData authInfoData = await accessTokenVerify(context);
                            if (authInfoData == null)
                                return;

                            // The domain has "/mdev_" replaced by "/" before the app info request:
                            // for example, ".../mdev_x/" becomes ".../x/".
                            GALRERIAAppDetailData appDetailData = await AppStoreAPI.GetAppInfo(authInfoData.commonData.domainname.Replace("/mdev_", "/"), authInfoData.appData.access_token, appUpdateData.app_id);
                            if (appDetailData.code == 0)
                            {
                                if (App.pageName.Equals("MainPage"))
                                {
                                    // The cast expects the MainPage to sit two Parent levels above
                                    // the current page.
                                    var mainPage = (MainPage)App.currentPage.Parent.Parent;
                                    mainPage.RefreshAppList(appUpdateData.app_id);
                                }
                                else if (App.pageName.Equals("AppDetailPage"))
                                {
                                    // The detail page reloads only if it is showing the app that
                                    // was updated.
                                    if (((AppDetailPage)App.currentPage).GetAppId().Equals(appUpdateData.app_id))
                                    {
                                        ((AppDetailPage)App.currentPage).GetAppInfo(appUpdateData.app_id);
                                    }
                                }
                            }
                        }

                        // A notification is raised only if the package is installed on the device.
                        // SetNotificationId receives the app_id before the notification is shown.
                        if (RaldeLinAndroidManager.HasApp(context, appUpdateData.package_name))
                        {
                            RaldeLinAndroidManager.SetNotificationId(context, appUpdateData.app_id);
                            // App.can_be_updated is used as a format string, with app_name as its
                            // only argument.
                            PushUtils.ShowNotification(context, "APPStore", string.Format(App.can_be_updated, appUpdateData.app_name), JsonConvert.SerializeObject(data));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores a chat message from push_data and links it to its room. The database is opened
        /// for the push's own empNo and status rather than the signed-in user. The check against
        /// the signed-in employee happens later, in setTalkMessage.
        /// </summary>
        private static async void talk(Context context, PushData pushData)
        {
            JObject jsonObject = JObject.Parse(pushData.push_data);
            var room_id = jsonObject.GetValue("room_id").Value<string>();
            var message_id = jsonObject.GetValue("message_id").Value<int>();
            var database = new RaldeLinDatabase(pushData.empNo, pushData.status);
            if (database != null)
            {
                var isInsert = false;
                // A row with the same room_id and message_id is updated instead of duplicated. A
                // repeated push therefore overwrites the stored text, sender and time.
                var talkMessageData = database.GetTalkMessage(room_id, message_id);
                if (talkMessageData == null)
                {
                    talkMessageData = new TalkMessageData();
                    talkMessageData.room_id = room_id;
                    talkMessageData.message_id = message_id;
                    // New rows are always typed as text. An existing row keeps its type.
                    talkMessageData.message_type = TalkMessageData.MessageType_Text;
                    isInsert = true;
                }
                talkMessageData.message = jsonObject.GetValue("message").Value<string>();
                talkMessageData.create_by = jsonObject.GetValue("create_by").Value<string>();
                talkMessageData.create_time = jsonObject.GetValue("create_time").Value<long>();
                if (isInsert)
                {
                    database.InsertTalkMessage(talkMessageData);
                }
                else
                {
                    database.UpdateTalkMessage(talkMessageData);
                }

                // If the room is not stored locally, it is fetched from the server. The room's
                // no_read_count starts at 0 because setTalkMessage raises it for this message
                // afterwards.
                TalkRoomData talkRoomData = database.GetTalkRoomByRoomId(room_id);
                if (talkRoomData == null)
                {
                    AuthInfoData authInfoData = await accessTokenVerify(context);
                    if (authInfoData == null)
                        return;

                    TalkRoomResponseData talkRoomResponseData = await AppStoreAPI.GetTalkRoom(authInfoData.commonData.domainname.Replace("/mdev_", "/"), authInfoData.appData.access_token, room_id);
                    if (talkRoomResponseData.code == 0)
                    {
                        talkRoomData = talkRoomResponseData.data;
                        talkRoomData.no_read_count = 0;
                        database.InsertTalkRoom(talkRoomData);
                    }
                    else
                    {
                        // When the room fetch fails, an ErrorData of type 0 records the empNo,
                        // status, room and message in App.Database for a later retry. talkRoomData
                        // stays null, so the room summary is not updated now.
                        var errorData = new ErrorData();
                        errorData.type = 0;
                        errorData.empNo = pushData.empNo;
                        errorData.status = pushData.status;
                        errorData.room_id = room_id;
                        errorData.message_id = message_id;
                        App.Database.InsertError(errorData);
                    }
                }

                // This is reached both for rooms that were already stored and for rooms that were
                // just fetched.
                if (talkRoomData != null)
                {
                    setTalkMessage(context, pushData.empNo, room_id, message_id, database);
                }
            }
        }

        /// <summary>
        /// Retries a talk push that was saved as ErrorData. It fetches the room, inserts it with an
        /// unread count of zero, applies the message through setTalkMessage, and deletes the error
        /// row only when the fetch succeeds. On failure the row stays for another attempt.
        /// </summary>
        public static async void SetTalkMessage(Context context, ErrorData errorData, RaldeLinDatabase database)
        {
            // Here the token check only gates the call. The room request below uses the
            // one-argument GetTalkRoom overload, so no token or domain is passed to it.
            AuthInfoData authInfoData = await accessTokenVerify(context);
            if (authInfoData == null)
                return;

            TalkRoomResponseData talkRoomResponseData = await AppStoreAPI.GetTalkRoom(errorData.room_id);
            if (talkRoomResponseData.code == 0)
            {
                var talkRoomData = talkRoomResponseData.data;
                talkRoomData.no_read_count = 0;
                database.InsertTalkRoom(talkRoomData);
                setTalkMessage(context, errorData.empNo, errorData.room_id, errorData.message_id, database);
                database.DeleteError(errorData);
            }
        }

        /// <summary>
        /// Updates the room summary from a stored message and drives notifications and page
        /// refreshes. Both the room and the message must already exist in the database, so callers
        /// insert them first.
        /// </summary>
        private static void setTalkMessage(Context context, string empNo, string room_id, int message_id, RaldeLinDatabase database)
        {
            var talkRoomData = database.GetTalkRoomByRoomId(room_id);
            var talkMessageData = database.GetTalkMessage(room_id, message_id);
            talkRoomData.last_message = talkMessageData.message;
            talkRoomData.last_message_time = talkMessageData.create_time;
            // create_by is matched with Contains, so a message whose sender text contains empNo
            // leaves the unread count unchanged. For example, a count of 2 becomes 3 only for
            // messages from others.
            if (!talkMessageData.create_by.Contains(empNo))
            {
                talkRoomData.no_read_count++;
            }
            database.UpdateTalkRoom(talkRoomData);
            // Notifications and updates to the open chat happen only for the database of the
            // signed-in employee. Other employees' databases only get the summary update above.
            if (empNo.Equals(RaldeLinAndroidManager.GetAuthInfoData(context).commonData.empno))
            {
                // A notification is raised unless this exact room is both open and shown. No open
                // room, a different room, or a hidden talk room all lead to a notification.
                if (string.IsNullOrEmpty(App.roomId) || !talkMessageData.room_id.Equals(App.roomId) || !App.isTalkRoomShow)
                {
                    if (!talkMessageData.create_by.Contains(empNo))
                    {
                        Dictionary<string, object> data = new Dictionary<string, object>();
                        data.Add("push_type", PushType_Talk);
                        data.Add("room_id", room_id);
                        RaldeLinAndroidManager.SetNotificationId(context, room_id);
                        // The notification title is the room name and the body reads
                        // "sender:message". SetNotificationId receives the room_id first.
                        PushUtils.ShowNotification(context, talkRoomData.room_name, talkMessageData.create_by + ":" + talkMessageData.message, JsonConvert.SerializeObject(data));
                    }
                }

                // If the room is the one shown, its unread count is reset right after being
                // raised, and the open chat gets the message.
                if (talkMessageData.room_id.Equals(App.roomId) && App.isTalkRoomShow)
                {
                    talkRoomData.no_read_count = 0;
                    database.UpdateTalkRoom(talkRoomData);
                    MessagingCenter.Send<App, TalkMessageData>(App.GetApp(), "RefreshTalkMessage", talkMessageData);
                }
            }

            // The unread count is refreshed no matter which employee the message belongs to.
            PushUtils.RefreshNoReadCount(context);
            // The room list and unread-count messages are sent only while a page is showing and
            // that page is not a TalkRoomPage.
            if (App.currentPage != null && App.currentPage.GetType() != typeof(TalkRoomPage))
            {
                MessagingCenter.Send<App>(App.GetApp(), "RefreshTalkRoom");
                MessagingCenter.Send<App>(App.GetApp(), "RefreshNoReadCount");
            }
        }

        /// <summary>
        /// Uses the same employee and status check as appUpdate. There is no server call, so every
        /// matching push produces a notification.
        /// </summary>
        private static void comment(Context context, PushData pushData)
        {
            if (pushData.status.Equals(App.status) && pushData.empNo.Equals(RaldeLinAndroidManager.GetAuthInfoData(context).commonData.empno))
            {
                // push_data must hold app_id and app_name. These go into the notification data for
                // later use.
                JObject jsonObject = JObject.Parse(pushData.push_data);
                var app_id = jsonObject.GetValue("app_id").Value<string>();
                var app_name = jsonObject.GetValue("app_name").Value<string>();
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("push_type", PushType_Comment);
                data.Add("app_id", app_id);
                data.Add("app_name", app_name);
                RaldeLinAndroidManager.SetNotificationId(context, app_id);
                // The body is app_name followed by fixed notification text.
                PushUtils.ShowNotification(context, "APPStore", app_name + "有新的意見回饋，請至後台確認", JsonConvert.SerializeObject(data));
            }
        }

        /// <summary>
        /// Posts the stored identity and access token to domainname + "access_verify" and returns
        /// AuthInfoData for later calls. It returns null when the response is empty, lacks any of
        /// success, status or message, or when a status-300 refresh fails. Success, the failure
        /// codes 400, 403 and 500, any unlisted code, and a 405 whose re-authorize fails all return
        /// the stored data unchanged.
        /// </summary>
        private static async Task<AuthInfoData> accessTokenVerify(Context context)
        {
            var action = "access_verify";
            var authInfoData = RaldeLinAndroidManager.GetAuthInfoData(context);
            StringBuilder postData = new StringBuilder();
            postData.Append("empno=").Append(WebUtility.UrlEncode(authInfoData.commonData.empno));
            postData.Append("&comid=").Append(WebUtility.UrlEncode(authInfoData.commonData.comid));
            postData.Append("&devicekey=").Append(WebUtility.UrlEncode(authInfoData.commonData.devicekey));
            postData.Append("&scope=identity");
            postData.Append("&access_token=").Append(WebUtility.UrlEncode(authInfoData.appData.access_token));
            // The action is appended with no separator: for example, a domain of ".../x/" gives
            // ".../x/access_verify".
            string friendlyUrl = authInfoData.commonData.domainname + action;
            string json = await AndroidWebService.PostData(friendlyUrl, authInfoData.appData.access_token, postData.ToString());
            if (!string.IsNullOrEmpty(json))
            {
                JObject jsonObject = JObject.Parse(json);
                // All three keys must be present. Otherwise the method falls through and returns
                // null.
                if (jsonObject.TryGetValue("success", out JToken success) && jsonObject.TryGetValue("status", out JToken status) && jsonObject.TryGetValue("message", out JToken message))
                {
                    // success and status are read as text and then parsed, so values such as
                    // "true" and "405" are accepted.
                    var isSuccess = bool.Parse(success.Value<string>());
                    var statusCode = int.Parse(status.Value<string>());
                    var statusMessage = message.Value<string>();
                    if (!isSuccess)
                    {
                        switch (statusCode)
                        {
                            case 400:
                                break;
                            case 403:
                                break;
                            case 500:
                                break;
                            case 300:
                                // Status 300 triggers a refresh-token exchange. Its result, which
                                // may be null, is returned directly.
                                return await updateTokenWithAppID(context, authInfoData);
                            case 405:
                                // Status 405 requests a new authorization. When it succeeds, the
                                // new access and refresh tokens are saved and the data is read
                                // back from storage.
                                json = await authorize(context, authInfoData);
                                if (!string.IsNullOrEmpty(json))
                                {
                                    jsonObject = JObject.Parse(json);
                                    if (jsonObject.TryGetValue("success", out success) && jsonObject.TryGetValue("status", out status) && jsonObject.TryGetValue("message", out message))
                                    {
                                        isSuccess = bool.Parse(success.Value<string>());
                                        statusCode = int.Parse(status.Value<string>());
                                        statusMessage = message.Value<string>();
                                        if (isSuccess)
                                        {
                                            authInfoData.appData.access_token = jsonObject["access_token"].Value<string>();
                                            authInfoData.appData.refresh_token = jsonObject["refresh_token"].Value<string>();
                                            RaldeLinAndroidManager.SetAppData(context, authInfoData.appData);
                                            // Reading back from storage returns an object that
                                            // carries the tokens just saved.
                                            return RaldeLinAndroidManager.GetAuthInfoData(context);
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    return authInfoData;
                }
            }
            return null;
        }

        /// <summary>
        /// Exchanges the refresh token for new tokens. Only success with status 200 saves them and
        /// returns fresh data, and a 401 falls back to authorize. Every other outcome returns null,
        /// including success with a different status and the failure codes 400, 402, 403 and 500.
        /// </summary>
        private static async Task<AuthInfoData> updateTokenWithAppID(Context context, AuthInfoData authInfoData)
        {
            string json = await refresh(authInfoData);
            if (!string.IsNullOrEmpty(json))
            {
                JObject jsonObject = JObject.Parse(json);
                if (jsonObject.TryGetValue("success", out JToken success) && jsonObject.TryGetValue("status", out JToken status) && jsonObject.TryGetValue("message", out JToken message))
                {
                    var isSuccess = bool.Parse(success.Value<string>());
                    var statusCode = int.Parse(status.Value<string>());
                    var statusMessage = message.Value<string>();
                    if (isSuccess)
                    {
                        if (statusCode == 200)
                        {
                            authInfoData.appData.access_token = jsonObject["access_token"].Value<string>();
                            authInfoData.appData.refresh_token = jsonObject["refresh_token"].Value<string>();
                            RaldeLinAndroidManager.SetAppData(context, authInfoData.appData);
                            return RaldeLinAndroidManager.GetAuthInfoData(context);
                        }
                    }
                    else
                    {
                        switch (statusCode)
                        {
                            case 400:
                                break;
                            case 402:
                                break;
                            case 403:
                                break;
                            case 500:
                                break;
                            case 401:
                                json = await authorize(context, authInfoData);
                                if (!string.IsNullOrEmpty(json))
                                {
                                    jsonObject = JObject.Parse(json);
                                    if (jsonObject.TryGetValue("success", out success) && jsonObject.TryGetValue("status", out status) && jsonObject.TryGetValue("message", out message))
                                    {
                                        isSuccess = bool.Parse(success.Value<string>());
                                        statusCode = int.Parse(status.Value<string>());
                                        statusMessage = message.Value<string>();
                                        if (isSuccess)
                                        {
                                            authInfoData.appData.access_token = jsonObject["access_token"].Value<string>();
                                            authInfoData.appData.refresh_token = jsonObject["refresh_token"].Value<string>();
                                            // This branch saves through RaldeLinUtility, whereas
                                            // the 405 path uses RaldeLinAndroidManager, then
                                            // reads back through the Android manager.
                                            RaldeLinUtility.SetAppData(authInfoData.appData);
                                            return RaldeLinAndroidManager.GetAuthInfoData(context);
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Posts the identity and the URL-encoded refresh token to domainname + "refresh", still
        /// passing the current access token to PostData. It returns the raw response text, which
        /// updateTokenWithAppID parses.
        /// </summary>
        private static async Task<string> refresh(AuthInfoData authInfoData)
        {
            var action = "refresh";
            StringBuilder postData = new StringBuilder();
            postData.Append("empno=").Append(WebUtility.UrlEncode(authInfoData.commonData.empno));
            postData.Append("&comid=").Append(WebUtility.UrlEncode(authInfoData.commonData.comid));
            postData.Append("&devicekey=").Append(WebUtility.UrlEncode(authInfoData.commonData.devicekey));
            postData.Append("&scope=identity");
            postData.Append("&refresh_token=").Append(WebUtility.UrlEncode(authInfoData.appData.refresh_token));
            string friendlyUrl = authInfoData.commonData.domainname + action;
            return await AndroidWebService.PostData(friendlyUrl, authInfoData.appData.access_token, postData.ToString());
        }

        /// <summary>
        /// Posts the identity and this device's app id to domainname + "authorize", with no token
        /// in the form body, though the access token is still passed to PostData. It returns the
        /// raw response text for the caller to parse.
        /// </summary>
        private static async Task<string> authorize(Context context, AuthInfoData authInfoData)
        {
            var action = "authorize";
            StringBuilder postData = new StringBuilder();
            postData.Append("empno=").Append(WebUtility.UrlEncode(authInfoData.commonData.empno));
            postData.Append("&comid=").Append(WebUtility.UrlEncode(authInfoData.commonData.comid));
            postData.Append("&appid=").Append(WebUtility.UrlEncode(RaldeLinAndroidManager.GetAppId(context)));
            postData.Append("&devicekey=").Append(WebUtility.UrlEncode(authInfoData.commonData.devicekey));
            postData.Append("&scope=identity");
            string friendlyUrl = authInfoData.commonData.domainname + action;
            return await AndroidWebService.PostData(friendlyUrl, authInfoData.appData.access_token, postData.ToString());
        }
    }
}
