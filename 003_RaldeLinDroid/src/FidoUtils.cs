using Android.Gms.Fido;
using Android.Gms.Fido.Fido2.Api.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RaldeLin.Interfaces;

namespace RaldeLin.Droid
{
    /// <summary>
    /// FIDO registration and passwordless sign-in through the device's FIDO2 service. The apim
    /// server's request becomes the service's WebAuthn options; its answer goes back to the
    /// caller as {"code":200,"credential":"..."}, or as the service's error code and message.
    /// </summary>
    public class FidoUtils : IFido
    {
        /// <summary>
        /// The user entity is named by the staff number and shown with the user's name.
        /// </summary>
        public async void Register(string json, string empNo, string name, App.RegisterFidoResultDelegate registerFidoResultDelegate)
        {
            JObject request = JObject.Parse(json);
            var options = new JObject
            {
                { "rp", new JObject { { "id", request["rpId"] }, { "name", request["rpId"] } } },
                { "user", new JObject { { "id", request["user"]["id"] }, { "name", empNo }, { "displayName", name } } },
                { "challenge", request["challenge"] },
                { "excludeCredentials", request["excludeCredentials"] }
            };
            var client = Fido.GetFido2ApiClient(RaldeLinAndroidManager.GetActivity());
            PublicKeyCredential credential = await client.RegisterAsync(new PublicKeyCredentialCreationOptions(options.ToString(Formatting.None)));
            registerFidoResultDelegate(getResult(credential));
        }

        /// <summary>
        /// The server's credential descriptors are the credentials the device may sign with.
        /// </summary>
        public async void Login(string json, App.LoginFidoResultDelegate loginFidoResultDelegate)
        {
            JObject request = JObject.Parse(json);
            var options = new JObject
            {
                { "rpId", request["rpId"] },
                { "challenge", request["challenge"] },
                { "allowCredentials", request["publicKeyCredentialDescriptors"] }
            };
            var client = Fido.GetFido2ApiClient(RaldeLinAndroidManager.GetActivity());
            PublicKeyCredential credential = await client.SignAsync(new PublicKeyCredentialRequestOptions(options.ToString(Formatting.None)));
            loginFidoResultDelegate(getResult(credential));
        }

        private static string getResult(PublicKeyCredential credential)
        {
            if (credential.Response is AuthenticatorErrorResponse error)
            {
                return new JObject { { "code", (int)error.ErrorCode }, { "message", error.ErrorMessage } }.ToString(Formatting.None);
            }
            return new JObject { { "code", 200 }, { "credential", credential.ToJson() } }.ToString(Formatting.None);
        }
    }
}
