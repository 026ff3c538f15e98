// Stands in for the device's FIDO2 service as Google Play services exposes it (Android.Gms.Fido:
// Fido.GetFido2ApiClient, Fido2ApiClient, options read from WebAuthn JSON, PublicKeyCredential and
// its error response). On a device the request goes out as a pending intent and the answer comes
// back as the activity's result; here the returned task carries the answer. The credentials the
// device holds lie in its storage (fido/credentials.json); a device without a screen lock
// (AndroidDevice.ScreenLock) makes and uses none. A credential is answered as the JSON text
// {"id","user","challenge"}: what stubs/AppStoreServer checks.
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Android.Content;
using Android.Gms.Fido.Fido2.Api.Common;

namespace Android.Gms.Fido
{
    public static class Fido
    {
        public static Fido2.Fido2ApiClient GetFido2ApiClient(Context context)
        {
            return new Fido2.Fido2ApiClient();
        }
    }
}

namespace Android.Gms.Fido.Fido2
{
    public class Fido2ApiClient
    {
        private const string NO_SCREEN_LOCK = "The device is not secured with any screen lock";
        private static readonly object gate = new object();

        /// <summary>
        /// Makes a credential for the user and relying party of the options, unless a credential
        /// of their exclude list is already on the device.
        /// </summary>
        public Task<PublicKeyCredential> RegisterAsync(PublicKeyCredentialCreationOptions options)
        {
            JsonNode request = options.Json;
            string rpId = (string)request["rp"]["id"];
            lock (gate)
            {
                if (!AndroidDevice.ScreenLock)
                {
                    return error(ErrorCode.NotAllowedErr, NO_SCREEN_LOCK);
                }
                JsonArray stored = load();
                var excluded = (request["excludeCredentials"]?.AsArray() ?? new JsonArray()).Select(d => (string)d["id"]);
                if (stored.Any(c => (string)c["rpId"] == rpId && excluded.Contains((string)c["id"])))
                {
                    return error(ErrorCode.InvalidStateErr, "One of the excluded credentials exists on the local device");
                }
                var credential = new JsonObject
                {
                    ["id"] = System.Convert.ToBase64String(RandomNumberGenerator.GetBytes(16)).TrimEnd('=').Replace('+', '-').Replace('/', '_'),
                    ["rpId"] = rpId,
                    ["user"] = (string)request["user"]["id"],
                };
                stored.Add(credential);
                Directory.CreateDirectory(Path.GetDirectoryName(storePath()));
                File.WriteAllText(storePath(), stored.ToJsonString());
                return answer(credential, (string)request["challenge"]);
            }
        }

        /// <summary>
        /// Signs the challenge with a credential of the relying party that the options allow.
        /// </summary>
        public Task<PublicKeyCredential> SignAsync(PublicKeyCredentialRequestOptions options)
        {
            JsonNode request = options.Json;
            lock (gate)
            {
                if (!AndroidDevice.ScreenLock)
                {
                    return error(ErrorCode.NotAllowedErr, NO_SCREEN_LOCK);
                }
                var allowed = (request["allowCredentials"]?.AsArray() ?? new JsonArray()).Select(d => (string)d["id"]);
                var credential = load().FirstOrDefault(c => (string)c["rpId"] == (string)request["rpId"] && allowed.Contains((string)c["id"]));
                if (credential == null)
                {
                    return error(ErrorCode.NotAllowedErr, "None of the allowed credentials can be authenticated");
                }
                return answer(credential, (string)request["challenge"]);
            }
        }

        private static string storePath()
        {
            return Path.Combine(AndroidDevice.DataDir, "fido", "credentials.json");
        }

        private static JsonArray load()
        {
            return File.Exists(storePath()) ? JsonNode.Parse(File.ReadAllText(storePath())).AsArray() : new JsonArray();
        }

        private static Task<PublicKeyCredential> answer(JsonNode credential, string challenge)
        {
            var json = new JsonObject { ["id"] = (string)credential["id"], ["user"] = (string)credential["user"], ["challenge"] = challenge };
            return Task.FromResult(new PublicKeyCredential(new AuthenticatorResponse(), json.ToJsonString()));
        }

        private static Task<PublicKeyCredential> error(ErrorCode code, string message)
        {
            return Task.FromResult(new PublicKeyCredential(new AuthenticatorErrorResponse(code, message), null));
        }
    }
}

namespace Android.Gms.Fido.Fido2.Api.Common
{
    public class PublicKeyCredentialCreationOptions
    {
        public PublicKeyCredentialCreationOptions(string requestJson)
        {
            Json = JsonNode.Parse(requestJson);
        }

        internal JsonNode Json { get; }
    }

    public class PublicKeyCredentialRequestOptions
    {
        public PublicKeyCredentialRequestOptions(string requestJson)
        {
            Json = JsonNode.Parse(requestJson);
        }

        internal JsonNode Json { get; }
    }

    public class PublicKeyCredential
    {
        private readonly string json;

        internal PublicKeyCredential(AuthenticatorResponse response, string json)
        {
            Response = response;
            this.json = json;
        }

        public AuthenticatorResponse Response { get; }

        public string ToJson()
        {
            return json;
        }
    }

    public class AuthenticatorResponse
    {
    }

    public class AuthenticatorErrorResponse : AuthenticatorResponse
    {
        internal AuthenticatorErrorResponse(ErrorCode errorCode, string errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        public ErrorCode ErrorCode { get; }

        public string ErrorMessage { get; }
    }

    /// <summary>
    /// The codes of the errors this device answers with (DOMException codes).
    /// </summary>
    public enum ErrorCode
    {
        InvalidStateErr = 11,
        NotAllowedErr = 35,
    }
}
