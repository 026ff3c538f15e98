// Stand-in for the company servers: the endpoints the app calls, with their state in memory.
// Seeded from seed.json: staff, twSites, apps (GALRERIAAppData JSON plus "platform", "sites" (empty = every
// site) and "versions" (newest first)), rooms (user, developer and messages), comments and installs.
//
// Data formats defined here (other stand-ins read them):
// - Download of an app's file_path: an APK (a zip, Content-Type application/vnd.android.package-archive)
//   holding the AndroidManifest.xml text: package, versionName, an application with the meta-data "app.id"
//   and a launcher activity (what the installer registers), and a classes.dex of app_size MB (zeros).
//   icon_path (query ignored) and screens[].url serve a 1x1 PNG.
// - FIDO (apim): RegisterFidoCheckUser answers {code:200, message, rpId, user:{id,name,displayName}, challenge,
//   excludeCredentials:[{type:"public-key", id}]} (the user's saved credential ids); LoginFidoCheckUser answers
//   {code:200, message, rpId, user, challenge, publicKeyCredentialDescriptors:[{type, id}]} or code 3003.
//   A credential is the JSON text {"id":"<credential id>","user":"<empno>","challenge":"<challenge answered>"};
//   it is accepted once per issued challenge, for that user, and for login only with an id saved for the user.
// - Push: see AppStoreServer.Push / PushTopic.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CompanyServer
{
    public class Staff
    {
        public string empno { get; set; }
        public string name { get; set; }
        public string comid { get; set; }
        public string site { get; set; }
        public bool isDL { get; set; }
        /// <summary>GetMappStatus "display".</summary>
        public bool mapp { get; set; }
        /// <summary>App ids the staff member may authorize.</summary>
        public List<string> apps { get; set; } = new List<string>();
    }

    public class Device
    {
        public string devicekey { get; set; }
        public string empno { get; set; }
        public string devid { get; set; }
        public string manu { get; set; }
        public string model { get; set; }
        public bool revoked { get; set; }
    }

    public class Token
    {
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public string empno { get; set; }
        public string devicekey { get; set; }
        public string appid { get; set; }
        public bool expired { get; set; }
    }

    public class Install
    {
        public string empno { get; set; }
        public string app_id { get; set; }
        public string app_name { get; set; }
        public string app_version { get; set; }
        public string device_id { get; set; }
        public string device_key { get; set; }
        public string device_os { get; set; }
        public string device_os_version { get; set; }
    }

    public class Comment
    {
        public int comment_id { get; set; }
        public string app_id { get; set; }
        public string empno { get; set; }
        public string user_name { get; set; }
        public string content { get; set; }
        public string create_time { get; set; }
        public List<Comment> replys { get; set; } = new List<Comment>();
    }

    public class Room
    {
        public string room_id { get; set; }
        public string room_name { get; set; }
        public string app_name { get; set; }
        public string user { get; set; }
        public string developer { get; set; }
        public List<Message> messages { get; set; } = new List<Message>();
    }

    public class Message
    {
        public int message_id { get; set; }
        public string room_id { get; set; }
        public string empno { get; set; }
        public string message { get; set; }
        public string create_by { get; set; }
        public long create_time { get; set; }
    }

    public class Credential
    {
        public string id { get; set; }
        public string user { get; set; }
        public string deviceId { get; set; }
    }

    public partial class AppStoreServer
    {
        const string StoreAppId = "5833KPNxBYS";
        const string MappAppId = "vY2abOSB7X3";
        const string RpId = "apim.corp.example";
        const string ExpiredHeader = "Bearer realm=\"selmenia.com\",error=\"1003\",error_description=\"The access token is expired.\"";
        const string InvalidHeader = "Bearer realm=\"selmenia.com\",error=\"1001\",error_description=\"The access token is invalid.\"";
        const string LoginFidoCheckUserId = "0e7fd0cb-13f8-4135-9a01-aaa4be2e3480";
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        public List<Staff> Staff { get; private set; }
        public List<string> TwSites { get; private set; }
        public List<JObject> Apps { get; private set; }
        public List<Room> Rooms { get; private set; }
        public List<Comment> Comments { get; private set; }
        public List<Install> Installs { get; private set; }
        public List<Device> Devices { get; } = new List<Device>();
        public List<Token> Tokens { get; } = new List<Token>();
        /// <summary>FCM push token by device_key.</summary>
        public Dictionary<string, string> FcmTokens { get; } = new Dictionary<string, string>();
        public List<Credential> Credentials { get; } = new List<Credential>();
        /// <summary>Test hook: while an endpoint's name (the last path segment) is here, every request to it
        /// is answered 200 with this text instead (empty, or a gateway's error page), as a broken server does.</summary>
        public System.Collections.Concurrent.ConcurrentDictionary<string, string> Broken { get; } = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();

        readonly Dictionary<string, string> codes = new Dictionary<string, string>();
        readonly Dictionary<string, (string user, string kind)> challenges = new Dictionary<string, (string, string)>();
        readonly Dictionary<string, (string scannedBy, string user)> webSessions = new Dictionary<string, (string, string)>();
        int nextMessageId = 1, nextCommentId = 1;

        /// <summary>Reads the state under the server's lock (requests change it from other threads).</summary>
        public T Read<T>(Func<AppStoreServer, T> read)
        {
            lock (gate)
            {
                return read(this);
            }
        }

        /// <summary>The last verification code issued to the staff number (null if none is open).</summary>
        public string VerifyCode(string empNo)
        {
            lock (gate)
            {
                return codes.TryGetValue(empNo, out var code) ? code : null;
            }
        }

        /// <summary>Expires every access token of the staff member: the next call with one gets 401 and the
        /// expired-token header, access_verify answers 300, refresh issues new tokens.</summary>
        public void ExpireTokens(string empNo)
        {
            lock (gate)
            {
                Tokens.Where(t => t.empno == empNo).ToList().ForEach(t => t.expired = true);
            }
        }

        /// <summary>Opens a web sign-in waiting for a QR scan; returns its key (the QR code's text).</summary>
        public string OpenWebSession()
        {
            lock (gate)
            {
                string key = newKey();
                webSessions[key] = (null, null);
                return key;
            }
        }

        /// <summary>The staff number the web session is signed in as, or null.</summary>
        public string WebSessionUser(string key)
        {
            lock (gate)
            {
                return webSessions.TryGetValue(key, out var session) ? session.user : null;
            }
        }

        /// <summary>A talk message from fromEmpNo to the room: stored, and pushed to the room's other member.</summary>
        public int SendTalkMessage(string roomId, string fromEmpNo, string text)
        {
            lock (gate)
            {
                var room = Rooms.First(r => r.room_id == roomId);
                return addMessage(room, fromEmpNo, text).message_id;
            }
        }

        /// <summary>A new version of the app: added to its version history and pushed (type 0) to everyone
        /// with an install of it recorded. Returns the staff numbers pushed to.</summary>
        public List<string> PushAppUpdate(string appId, string version, string history)
        {
            lock (gate)
            {
                var app = findApp(appId);
                string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                ((JArray)app["versions"]).Insert(0, JObject.FromObject(new { app_version = version, history, upload_time = now }));
                app["app_version"] = version;
                app["app_version_history"] = history;
                app["update_time"] = now;
                app["icon_path"] = ((string)app["icon_path"]).Split('?')[0] + "?v=" + version;
                var users = Installs.Where(i => i.app_id == appId).Select(i => i.empno).Distinct().ToList();
                users.ForEach(u => Push(u, 0, new { app_id = appId, app_name = (string)app["app_name"], package_name = (string)app["package_name"], version }));
                return users;
            }
        }

        /// <summary>The app's owner replies to a comment; pushed (type 2) to the comment's author.
        /// Returns the reply's comment_id.</summary>
        public int ReplyToComment(int commentId, string content)
        {
            lock (gate)
            {
                var comment = Comments.First(c => c.comment_id == commentId);
                var app = findApp(comment.app_id);
                string owner = (string)app["app_owner_empno"];
                var reply = new Comment { comment_id = nextCommentId++, app_id = comment.app_id, empno = owner, user_name = app["owner_name"] + "(" + owner + ")", content = content, create_time = DateTime.Now.ToString("yyyy/MM/dd HH:mm") };
                comment.replys.Add(reply);
                Push(comment.empno, 2, new { app_id = comment.app_id, app_name = (string)app["app_name"] });
                return reply.comment_id;
            }
        }

        void load(string json)
        {
            var seed = JObject.Parse(json);
            Staff = seed["staff"].ToObject<List<Staff>>();
            TwSites = seed["twSites"].ToObject<List<string>>();
            Apps = seed["apps"].Children<JObject>().ToList();
            Installs = seed["installs"].ToObject<List<Install>>();
            Rooms = seed["rooms"].ToObject<List<Room>>();
            foreach (var message in Rooms.SelectMany(r => r.messages.Select(m => { m.room_id = r.room_id; return m; })))
            {
                message.message_id = nextMessageId++;
                message.create_by = by(message.empno);
            }
            Comments = seed["comments"].ToObject<List<Comment>>();
            foreach (var comment in Comments.SelectMany(c => new[] { c }.Concat(c.replys.Select(r => { r.app_id = c.app_id; return r; }))))
            {
                comment.comment_id = nextCommentId++;
                comment.user_name = by(comment.empno);
            }
        }

        Staff findStaff(string empNo)
        {
            return Staff.FirstOrDefault(s => s.empno == empNo);
        }

        JObject findApp(string appId)
        {
            return Apps.FirstOrDefault(a => (string)a["app_id"] == appId);
        }

        string by(string empNo)
        {
            var staff = findStaff(empNo);
            return (staff != null ? staff.name : "") + "(" + empNo + ")";
        }

        static string newKey()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }

        Message addMessage(Room room, string empNo, string text)
        {
            var message = new Message { message_id = nextMessageId++, room_id = room.room_id, empno = empNo, message = text, create_by = by(empNo), create_time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            room.messages.Add(message);
            foreach (var member in new[] { room.user, room.developer }.Where(m => m != empNo))
            {
                Push(member, 1, new { message.room_id, message.message_id, message.message, message.create_by, message.create_time });
            }
            return message;
        }

        Reply handle(string method, Uri uri, Dictionary<string, string> headers, string body)
        {
            string name = uri.AbsolutePath.Substring(uri.AbsolutePath.LastIndexOf('/') + 1);
            headers.TryGetValue("Authorization", out var authorization);
            // The scheme must read exactly "Bearer " in that case, while HTTP treats
            // authentication scheme names as case-insensitive. A header such as "bearer x"
            // therefore gives an empty bearer here.
            string bearer = authorization != null && authorization.StartsWith("Bearer ") ? authorization.Substring(7).Trim() : "";
            if (Broken.TryGetValue(name, out var broken))
            {
                return Reply.Text(200, broken);
            }
            lock (gate)
            {
                if (method == "POST" && name.StartsWith("mdev_"))
                {
                    return Reply.Json(auth(name.Substring(5), new Form(body)));
                }
                if (method == "POST" && Guid.TryParse(name, out _))
                {
                    bool isApim = uri.Host == RpId;
                    var token = Tokens.FirstOrDefault(t => t.access_token == bearer);
                    if (!(isApim && name == LoginFidoCheckUserId) && (token == null || token.expired))
                    {
                        var reply = Reply.Json(new { message = token == null ? "The access token is invalid." : "The access token is expired." }, 401);
                        reply.Authenticate = token == null ? InvalidHeader : ExpiredHeader;
                        return reply;
                    }
                    return Reply.Json(isApim ? apim(name, JObject.Parse(body), token) : proxy(name, new Form(body), token, body.Length == 0));
                }
                if (method == "GET")
                {
                    return download(uri) ?? Reply.Text(200, "OK " + uri.Host);
                }
                return Reply.Text(404, "Not Found");
            }
        }

        /// <summary>Form fields, URL-decoded; a missing field reads as "".</summary>
        class Form : Dictionary<string, string>
        {
            public Form(string body)
            {
                foreach (var pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    this[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
                }
            }

            public new string this[string key]
            {
                get { return TryGetValue(key, out var value) ? value : ""; }
                set { base[key] = value; }
            }
        }

        static object fail(int status, string message)
        {
            return new { success = false, status, message };
        }

        /// <summary>The auth family: {success, status, message, ...}.</summary>
        object auth(string name, Form form)
        {
            if (name == "setverify" || name == "authdevice")
            {
                string uid = form["uid"];
                var staff = findStaff(uid);
                if (staff == null)
                {
                    return uid == "" ? fail(400, "The staff number is required.") : fail(404, "The staff number " + uid + " was not found.");
                }
                if (name == "setverify")
                {
                    codes[uid] = RandomNumberGenerator.GetInt32(10000).ToString("D4");
                    Log("verification code for " + uid + ": " + codes[uid]);
                    return new { success = true, status = 200, message = "The verification code has been sent.", isDL = staff.isDL };
                }
                if (form["credential"] != "" ? !credentialValid(form["credential"], uid, "login") : !codes.TryGetValue(uid, out var code) || code != form["verifycode"])
                {
                    return fail(401, form["credential"] != "" ? "The credential is not valid." : "The verification code is wrong.");
                }
                codes.Remove(uid);
                var device = new Device { devicekey = newKey(), empno = uid, devid = form["devid"], manu = form["manu"], model = form["model"] };
                Devices.Add(device);
                return new { success = true, status = 200, message = "OK", staff.empno, staff.comid, staff.name, device.devicekey };
            }

            var member = findStaff(form["empno"]);
            var dev = Devices.FirstOrDefault(d => d.devicekey == form["devicekey"] && d.empno == form["empno"] && !d.revoked);
            if (member == null || dev == null || member.comid != form["comid"])
            {
                return fail(name == "authorize" ? 400 : name == "revoke_device" ? 404 : 403, "This device is not registered.");
            }
            switch (name)
            {
                case "authorize":
                    var app = findApp(form["appid"]);
                    if (app == null || !member.apps.Contains(form["appid"]))
                    {
                        return fail(403, member.empno + " may not use " + form["appid"] + ".");
                    }
                    Tokens.RemoveAll(t => t.devicekey == dev.devicekey && t.appid == form["appid"]);
                    var token = newToken(dev, form["appid"]);
                    return new { success = true, status = 200, message = "OK", token.access_token, token.refresh_token, redirect_uri = (string)app["redirect_uri"] };
                case "access_verify":
                    var current = Tokens.FirstOrDefault(t => t.devicekey == dev.devicekey && t.access_token == form["access_token"]);
                    return current == null ? fail(405, "The access token is unknown.")
                        : current.expired ? fail(300, "The access token is expired.")
                        : new { success = true, status = 200, message = "OK" };
                case "refresh":
                    var old = Tokens.FirstOrDefault(t => t.devicekey == dev.devicekey && t.refresh_token == form["refresh_token"]);
                    if (old == null)
                    {
                        return fail(401, "The refresh token is unknown.");
                    }
                    Tokens.Remove(old);
                    var fresh = newToken(dev, old.appid);
                    return new { success = true, status = 200, message = "OK", fresh.access_token, fresh.refresh_token };
                case "revoke_device":
                    dev.revoked = true;
                    Tokens.RemoveAll(t => t.devicekey == dev.devicekey);
                    return new { success = true, status = 200, message = "OK" };
            }
            return fail(404, "Unknown call " + name + ".");
        }

        Token newToken(Device device, string appId)
        {
            var token = new Token { access_token = newKey(), refresh_token = newKey(), empno = device.empno, devicekey = device.devicekey, appid = appId };
            Tokens.Add(token);
            return token;
        }

        static object error(int code, string message)
        {
            return new { code, message };
        }

        /// <summary>The proxy family: {code, message, data}; code 0 is success.</summary>
        object proxy(string name, Form form, Token token, bool emptyBody)
        {
            var staff = findStaff(token.empno);
            var app = findApp(form["app_id"]);
            string mappVersion = Installs.LastOrDefault(i => i.empno == token.empno && i.app_id == MappAppId)?.app_version ?? "";
            switch (name)
            {
                case "27ab1377-e392-4e25-b550-577d48f7aa46": // GetAppList
                    var list = Apps.Where(a => (string)a["platform"] == form["platform"] && (!a["sites"].Any() || a["sites"].Values<string>().Contains(form["site"])));
                    return new { code = 0, message = "", mapp_current_version = mappVersion, data = list.Select(a => appJson(a, false)).ToList() };
                case "dd3aefb2-7136-45ab-a653-9230abc30a5f": // GetAppInfo
                    return app == null ? error(404, "The app was not found.") : new { code = 0, message = "", mapp_current_version = mappVersion, data = appJson(app, true) };
                case "8eb1d656-abaf-4383-a71e-169c59f58dfb": // GetMappStatus (empty body) and UpdateDeviceId
                    if (emptyBody)
                    {
                        return new { code = 0, message = "", mapp_current_version = mappVersion, display = staff.mapp };
                    }
                    Devices.First(d => d.devicekey == token.devicekey).devid = form["device_key"];
                    Installs.Where(i => i.empno == token.empno && i.device_id == form["device_id"]).ToList().ForEach(i => i.device_id = form["device_key"]);
                    return error(0, "OK");
                case "6055dcca-99e9-4711-bedb-8bbc721d06f1": // RecordInstalledApp
                    Installs.RemoveAll(i => i.empno == token.empno && i.device_id == form["device_id"] && i.app_id == form["app_id"]);
                    Installs.Add(new Install { empno = token.empno, app_id = form["app_id"], app_name = form["app_name"], app_version = form["app_version"], device_id = form["device_id"], device_key = form["device_key"], device_os = form["device_os"], device_os_version = form["device_os_version"] });
                    return error(0, "OK");
                case "70abbba3-8d5c-469e-85bc-ac4fdfc151a3": // IsUserInTW
                    return new { code = 0, message = "", data = TwSites.Contains(staff.site) };
                case "1facaa71-a3a9-42a6-b407-f0eb88116e27": // SetFCMToken
                    FcmTokens.Remove(form["device_key"]);
                    if (form["device_token"] != "")
                    {
                        FcmTokens[form["device_key"]] = form["device_token"];
                    }
                    return error(0, "OK");
                case "163c7850-3efe-44a3-965a-f676cee13fc9": // GetReplys
                    return new { code = 0, message = "", data = commentsOf(form["app_id"]) };
                case "31817011-3ac2-4bce-ab50-d2a446e93871": // SendReply
                    if (app == null || form["content"] == "")
                    {
                        return error(400, app == null ? "The app was not found." : "The comment is empty.");
                    }
                    var comment = new Comment { comment_id = nextCommentId++, app_id = form["app_id"], empno = token.empno, user_name = form["cname"] + "(" + token.empno + ")", content = form["content"], create_time = DateTime.Now.ToString("yyyy/MM/dd HH:mm") };
                    Comments.Add(comment);
                    return new { code = 0, message = "OK", data = commentJson(comment) };
                case "d7a942e2-b32d-4a93-819c-89a451bc7668": // GetAppVersionInfo
                    return app == null ? error(404, "The app was not found.") : new { code = 0, message = "", data = app["versions"] };
                case "fac73db6-f2bd-4848-82d8-4254a611a3cc": // GetTalkRoom
                case "2e58681f-3312-4fb0-b2c1-c172f98ec7ce": // SendMessage
                    var room = Rooms.FirstOrDefault(r => r.room_id == form["room_id"] && (r.user == token.empno || r.developer == token.empno));
                    if (room == null)
                    {
                        return error(1001, "The talk room was not found.");
                    }
                    if (name.StartsWith("fac73db6"))
                    {
                        var last = room.messages.LastOrDefault();
                        return new { code = 0, message = "", data = new { room.room_id, room.room_name, room.app_name, create_by = by(room.user), last_message = last?.message ?? "", last_message_time = last?.create_time ?? 0, last_read_message_id = 0, last_read_message_time = 0, no_read_count = 0 } };
                    }
                    string other = room.user == token.empno ? room.developer : room.user;
                    if (findStaff(room.developer) == null || findStaff(room.user) == null)
                    {
                        return findStaff(room.developer) == null ? error(1002, "The developer's staff number was not found.") : error(1003, "The user was not found.");
                    }
                    if (!Installs.Any(i => i.empno == other && i.app_id == StoreAppId))
                    {
                        return error(1004, "The developer has not used the new app.");
                    }
                    if (form["message"] == "")
                    {
                        return error(400, "The message is empty.");
                    }
                    var sent = addMessage(room, token.empno, form["message"]);
                    return new { code = 0, message = "OK", data = new { sent.message_id, sent.room_id, message = sent.message, message_type = 0, sent.create_by, sent.create_time } };
            }
            return error(404, "Unknown API " + name + ".");
        }

        JObject appJson(JObject app, bool withComments)
        {
            var json = (JObject)app.DeepClone();
            json.Remove("platform");
            json.Remove("sites");
            json.Remove("versions");
            json["installedCount"] = (int)app["installedCount"] + Installs.Where(i => i.app_id == (string)app["app_id"]).Select(i => i.empno + "/" + i.device_id).Distinct().Count();
            if (withComments)
            {
                json["comments"] = JArray.FromObject(commentsOf((string)app["app_id"]));
            }
            return json;
        }

        List<object> commentsOf(string appId)
        {
            return Comments.Where(c => c.app_id == appId).OrderByDescending(c => c.comment_id).Select(commentJson).ToList();
        }

        static object commentJson(Comment comment)
        {
            return new { comment.comment_id, comment.user_name, comment.content, comment.create_time, reply_count = comment.replys.Count, replys = comment.replys.Select(commentJson).ToList() };
        }

        /// <summary>Downloads under .../appstorage/&lt;folder&gt;/ (the path unescaped, so file names may be
        /// non-ASCII): an app's file (see the top of this file), its icon and screens; other paths there are 404. Null for any other path (a probe).</summary>
        Reply download(Uri uri)
        {
            string[] segments = uri.AbsolutePath.Split('/');
            if (segments.Length < 4 || segments[1] != "appstorage")
            {
                return null;
            }
            string path = Uri.UnescapeDataString(string.Join("/", segments.Skip(3)));
            var app = Apps.FirstOrDefault(a => (string)a["file_path"] == path);
            if (app != null)
            {
                var manifest = new XElement("manifest", new XAttribute(XNamespace.Xmlns + "android", android), new XAttribute("package", (string)app["package_name"]), new XAttribute(android + "versionName", (string)app["app_version"]),
                    new XElement("application", new XAttribute(android + "label", (string)app["app_name"]),
                        new XElement("meta-data", new XAttribute(android + "name", "app.id"), new XAttribute(android + "value", (string)app["app_id"])),
                        new XElement("activity", new XAttribute(android + "name", ".MainActivity"), new XElement("intent-filter",
                            new XElement("action", new XAttribute(android + "name", "android.intent.action.MAIN")),
                            new XElement("category", new XAttribute(android + "name", "android.intent.category.LAUNCHER"))))));
                var apk = new MemoryStream();
                using (var zip = new ZipArchive(apk, ZipArchiveMode.Create, true))
                {
                    using (var writer = new StreamWriter(zip.CreateEntry("AndroidManifest.xml").Open()))
                    {
                        writer.Write(manifest.ToString());
                    }
                    using (var dex = zip.CreateEntry("classes.dex").Open())
                    {
                        var block = new byte[1 << 20];
                        for (int i = 0; i < int.Parse((string)app["app_size"]); i++)
                        {
                            dex.Write(block, 0, block.Length);
                        }
                    }
                }
                return new Reply { Type = "application/vnd.android.package-archive", Body = apk.ToArray() };
            }
            bool image = Apps.Any(a => ((string)a["icon_path"]).Split('?')[0] == path || a["screens"].Any(s => (string)s["url"] == path));
            return image ? new Reply { Type = "image/png", Body = png } : Reply.Text(404, "Not Found");
        }

        string newChallenge(string empNo, string kind)
        {
            string challenge = newKey();
            challenges[challenge] = (empNo, kind);
            return challenge;
        }

        object descriptors(string empNo)
        {
            return Credentials.Where(c => c.user == empNo).Select(c => new { type = "public-key", c.id }).ToList();
        }

        /// <summary>Checks a credential (JSON text, see the top of this file) against an issued challenge of
        /// that kind for the user, using the challenge up.</summary>
        bool credentialValid(string credential, string empNo, string kind)
        {
            JObject json;
            try
            {
                json = JObject.Parse(credential);
            }
            catch (JsonException)
            {
                return false;
            }
            string challenge = (string)json["challenge"] ?? "";
            if ((string)json["user"] != empNo || !challenges.TryGetValue(challenge, out var issued) || issued != (empNo, kind))
            {
                return false;
            }
            challenges.Remove(challenge);
            bool saved = Credentials.Any(c => c.id == (string)json["id"] && c.user == empNo);
            return kind == "login" ? saved : !saved && !string.IsNullOrEmpty((string)json["id"]);
        }

        /// <summary>The apim sign-in service: {code, message, ...}; code 200 is success.</summary>
        object apim(string name, JObject body, Token token)
        {
            string key = (string)body["key"] ?? "";
            switch (name)
            {
                case "13c78081-283e-4156-baf4-36fbb35b4af3": // RegisterFidoCheckUser
                    var staff = findStaff(token.empno);
                    return new { code = 200, message = "OK", rpId = RpId, user = new { id = staff.empno, name = staff.empno, displayName = staff.name }, challenge = newChallenge(staff.empno, "register"), excludeCredentials = descriptors(staff.empno) };
                case "9a22e8b7-77bd-4d12-af5f-5a0b7dd259de": // SaveFidoCredential
                    string credential = (string)body["credential"] ?? "";
                    if (!credentialValid(credential, token.empno, "register"))
                    {
                        return error(400, "The credential is not valid.");
                    }
                    Credentials.Add(new Credential { id = (string)JObject.Parse(credential)["id"], user = token.empno, deviceId = (string)body["deviceId"] });
                    return error(200, "OK");
                case LoginFidoCheckUserId:
                    string empNo = (string)body["empNo"] ?? "";
                    var user = findStaff(empNo);
                    if (user == null || !Credentials.Any(c => c.user == empNo))
                    {
                        return user == null ? error(404, "The staff number " + empNo + " was not found.") : error(3003, "Passwordless login has not been set up.");
                    }
                    return new { code = 200, message = "OK", rpId = RpId, user = new { id = user.empno, name = user.empno, displayName = user.name }, challenge = newChallenge(empNo, "login"), publicKeyCredentialDescriptors = descriptors(empNo) };
                case "9a824a26-49d1-41c4-87fe-f4ec6ab7dc43": // ScanQRCode
                    if (!webSessions.TryGetValue(key, out var waiting) || waiting.user != null)
                    {
                        return error(404, "The QR code is not valid.");
                    }
                    webSessions[key] = (token.empno, null);
                    return error(200, "OK");
                case "29db09ec-4e54-4ae9-905e-e90d0e16ebb8": // QRCodeLogin
                    if (!webSessions.TryGetValue(key, out var scanned) || scanned.scannedBy != token.empno || scanned.user != null)
                    {
                        return error(404, "The QR code is not valid.");
                    }
                    if (!credentialValid((string)body["credential"] ?? "", token.empno, "login"))
                    {
                        return error(401, "The credential is not valid.");
                    }
                    webSessions[key] = (token.empno, token.empno);
                    return error(200, "OK");
            }
            return error(404, "Unknown API " + name + ".");
        }
    }
}
