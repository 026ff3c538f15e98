/*
 * Drives the screen that authorizes this device's login for an app and then returns to that app or
 * to the main page. The first constructor stores the app id and, when an employee or company id is
 * saved, sends the authorize request. The second constructor starts in a logged-out error state
 * for a given status. The reply sets the texts, which buttons are shown and confirmType, and that
 * one field then decides what the confirm and back buttons do. An optional FIDO registration runs
 * through the platform service and saves its credential on the server.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Newtonsoft.Json.Linq;

using Xamarin.Forms;

namespace RaldeLin
{
    public class AuthorizeViewModel : BaseViewModel
    {
        public string AuthResult
        {
            get => _AuthResult;
            set
            {
                _AuthResult = value;
                OnPropertyChanged("AuthResult");
            }
        }
        public bool IsShowIcon
        {
            get => _IsShowIcon;
            set
            {
                _IsShowIcon = value;
                OnPropertyChanged("IsShowIcon");
            }
        }
        public string AppId
        {
            get => _AppId;
            set
            {
                _AppId = value;
                OnPropertyChanged("AppId");
            }
        }
        public string LoginMessage
        {
            get => _LoginMessage;
            set
            {
                _LoginMessage = value;
                OnPropertyChanged("LoginMessage");
            }
        }
        public bool IsShowSuccess
        {
            get => _IsShowSuccess;
            set
            {
                _IsShowSuccess = value;
                OnPropertyChanged("IsShowSuccess");
            }
        }
        public string Confirm
        {
            get => _Confirm;
            set
            {
                _Confirm = value;
                OnPropertyChanged("Confirm");
            }
        }
        public bool IsShowConfirm
        {
            get => _IsShowConfirm;
            set
            {
                _IsShowConfirm = value;
                OnPropertyChanged("IsShowConfirm");
            }
        }
        public bool IsShowRegisterFido
        {
            get => _IsShowRegisterFido;
            set
            {
                _IsShowRegisterFido = value;
                OnPropertyChanged("IsShowRegisterFido");
            }
        }
        public string RegisterFido
        {
            get => RaldeLin.Resources.AppResources.register_fido;
        }
        public bool IsShowError
        {
            get => _IsShowError;
            set
            {
                _IsShowError = value;
                OnPropertyChanged("IsShowError");
            }
        }
        public string Cancel
        {
            get => RaldeLin.Resources.AppResources.cancel;
        }
        public bool IsShowCancel
        {
            get => _IsShowCancel;
            set
            {
                _IsShowCancel = value;
                OnPropertyChanged("IsShowCancel");
            }
        }


        /// <summary>
        /// These start with the in-progress texts until a reply or logout replaces them. The retry
        /// branch of clickConfirm restores the same two texts.
        /// </summary>
        string _AuthResult = RaldeLin.Resources.AppResources.login_now;
        bool _IsShowIcon;
        string _AppId;

        string _LoginMessage = RaldeLin.Resources.AppResources.login_msg;




        bool _IsShowSuccess;
        string _Confirm = RaldeLin.Resources.AppResources.confirm;
        bool _IsShowConfirm;
        bool _IsShowRegisterFido;
        bool _IsShowError;
        bool _IsShowCancel;

        /// <summary>
        /// Set only from a successful authorize reply. loginSuccess opens it when the authorized
        /// app is not this one.
        /// </summary>
        string redirect_uri;

        /// <summary>
        /// Values for confirmType. -1 means no action is set, so both confirm and back do nothing.
        /// </summary>
        const int ConfirmType_LOGOUT = 0;
        const int ConfirmType_GOLOGINANDCLEARDATA = 1;
        const int ConfirmType_LOGINSUCCESS = 2;
        const int ConfirmType_RETRY = 3;
        const int ConfirmType_RELOGIN = 4;

        int confirmType = -1;

        /// <summary>
        /// An empty access token triggers GetAuthInfoData first. The app id is then written into
        /// its AppData record, and init runs with status 0. Because 0 is neither 400 nor 403, the
        /// authorize request is sent whenever an employee or company id is stored.
        /// </summary>
        public AuthorizeViewModel(AuthorizePage authorizePage, string appId)
        {
            if (RaldeLinUtility.GetAccessToken().Equals(""))
            {
                RaldeLinUtility.GetAuthInfoData();
            }

            AppId = appId;
            reqAuth();
            init(authorizePage,0);
        }

        /// <summary>
        /// Used for a forced logout: the error state is shown first. AppId is not set here, so if
        /// init still reaches vertifyApp (status other than 400/403), it falls back to
        /// commonData.tempAppId.
        /// </summary>
        public AuthorizeViewModel(AuthorizePage authorizePage, int status, string message)
        {
            logout(status, message);
            init(authorizePage, status);
        }

        /// <summary>
        /// The page is attached first, because every dialog and navigation call triggered later by
        /// the buttons goes through it.
        /// </summary>
        private void init(AuthorizePage authorizePage, int status)
        {
            SetPage(authorizePage);

            analyzeSchemaData(status);
        }


        /// <summary>
        /// The record fetched by AppId gets its appid field set and is saved back. parse later
        /// reads the record with the same key to add tokens.
        /// </summary>
        private void reqAuth()
        {
            //save reqAuth to SharedData
            AppData appData = RaldeLinUtility.GetAppData(AppId);
            appData.appid = AppId;
            RaldeLinUtility.SetAppData(appData);
        }

        /// <summary>
        /// Clears the registered flag and shows the failure state, with the confirm button tied to
        /// ConfirmType_LOGOUT. Only 400 and 403 replace the default message, and the code is
        /// appended. For example, status 403 with message "Denied" gives "Denied(Error Code: 403)".
        /// Any other status keeps login_msg.
        /// </summary>
        private void logout(int status, string message)
        {
            RaldeLinUtility.SetIsRegisteredAuthApp(false);

            if (status == 400 || status == 403)
            {
                LoginMessage = message + "(Error Code: " + status + ")";
            }

            Confirm = RaldeLin.Resources.AppResources.confirm;
            AuthResult = RaldeLin.Resources.AppResources.login_fail;

            IsShowConfirm = true;
            confirmType = ConfirmType_LOGOUT;
            IsShowSuccess = false;
            IsShowError = true;
        }

        /// <summary>
        /// If either the employee id or the company id is stored, the request runs unless status is
        /// 400 or 403; for those statuses the logout state set by the second constructor stays on
        /// screen. If both are empty, the user is offered login with data cleared. The else-if test
        /// is the exact negation of the first test, so one of the two branches runs.
        /// </summary>
        private void analyzeSchemaData(int status)
        {
            CommonData commonData = RaldeLinUtility.GetCommonData();
            if (!String.IsNullOrEmpty(commonData.empno) || !String.IsNullOrEmpty(commonData.comid))
            {
                if (status != 400 && status != 403)
                {
                    vertifyApp(commonData);
                }
            }
            else if (String.IsNullOrEmpty(commonData.empno) && String.IsNullOrEmpty(commonData.comid))
            {
                AuthResult = RaldeLin.Resources.AppResources.login_fail;
                LoginMessage = RaldeLin.Resources.AppResources.fail_msg;

                Confirm = RaldeLin.Resources.AppResources.login;

                IsShowConfirm = true;
                confirmType = ConfirmType_GOLOGINANDCLEARDATA;
                IsShowSuccess = false;
                IsShowError = true;
            }
        }

        /// <summary>
        /// Falls back to commonData.tempAppId when no app id was passed in, and keeps it as AppId,
        /// so the tokens are saved, the retry is sent and the result is acted on for the app
        /// actually authorized. This is async void, so any exception from Authorize or parse is not
        /// awaited by the caller.
        /// </summary>
        private async void vertifyApp(CommonData commonData)
        {
            ShowLoadingView();

            if (String.IsNullOrEmpty(AppId))
            {
                AppId = commonData.tempAppId;
            }

            var response = await AppStoreAPI.Authorize(commonData.empno, commonData.comid, AppId, commonData.devicekey);

            HideLoadingView();

            parse(response, commonData);
        }

        /// <summary>
        /// With no "success" key, success stays false and status stays 0, which leads to the
        /// connection-exception branch. A body that is not JSON is read as one with no keys.
        /// </summary>
        private void parse(string response, CommonData commonData)
        {

            //parse response
            bool success = false;
            int status = 0;

            JObject joResponse = WebService.ParseReply(response, new { });

            JToken JsonResponse;
            if (joResponse.TryGetValue("success", out JsonResponse))
            {
                success = JsonResponse.Value<bool>();

                if (joResponse.TryGetValue("message", out JsonResponse))
                {
                    string message = JsonResponse.Value<string>();
                }

                if (joResponse.TryGetValue("status", out JsonResponse))
                {
                    status = JsonResponse.Value<int>();
                }

                // Tokens are saved only for a successful reply, into the AppData of the AppId in
                // use, which may be the tempAppId fallback. Token keys missing from the reply
                // leave the stored values unchanged.
                if (success)
                {
                    AppData appData = RaldeLinUtility.GetAppData(AppId);
                    if (joResponse.TryGetValue("access_token", out JsonResponse))
                    {
                        appData.access_token = JsonResponse.Value<string>();
                    }
                    if (joResponse.TryGetValue("refresh_token", out JsonResponse))
                    {
                        appData.refresh_token = JsonResponse.Value<string>();
                    }
                    if (joResponse.TryGetValue("redirect_uri", out JsonResponse))
                    {
                        redirect_uri = JsonResponse.Value<string>();
                    }

                    RaldeLinUtility.SetAppData(appData);
                }

                // The registered flag follows success, so a failed reply that has a success key
                // clears it.
                RaldeLinUtility.SetIsRegisteredAuthApp(success);
            }


            // tempAppId is consumed on every reply, whatever the result. A retry still targets the
            // same app, because vertifyApp already copied the id into AppId.
            commonData.tempAppId = "";
            RaldeLinUtility.SetCommonData(commonData);

            //parse success
            if (success && status == 200)
            {
                AuthResult = RaldeLin.Resources.AppResources.login_success;

                LoginMessage = RaldeLin.Resources.AppResources.has_login_msg + "\n" + RaldeLin.Resources.AppResources.has_got_info_msg;

                Confirm = RaldeLin.Resources.AppResources.confirm;

                IsShowIcon = true;
                IsShowConfirm = true;
                confirmType = ConfirmType_LOGINSUCCESS;
                IsShowSuccess = true;
                IsShowError = false;

                // The FIDO register button appears only if all four hold: config allows it, AppId
                // equals the fixed id in this test, the user does not already log in by FIDO, and
                // the stored site contains "Internet".
                if (ConfigUtility.CanShowFido() && AppId.Equals("5833KPNxBYS") && !DependencyService.Get<IRaldeLin>().IsLoginByFido() && commonData.site.Contains("Internet"))
                {
                    IsShowRegisterFido = true;
                }
            }
            //parse fail
            else if (!success)
            {
                AuthResult = RaldeLin.Resources.AppResources.login_fail;

                // 401, 500 and every other status except 400 and 403 (including 0, when the reply
                // has no status key) offer retry plus cancel. The 401 text is formatted with the
                // app id, and the 400 and 403 texts with the employee number.
                if (status == 401 || status == 500)
                {
                    if (status == 401)
                    {
                        LoginMessage = string.Format(RaldeLin.Resources.AppResources.fail_msg_401, AppId);
                    }
                    else if (status == 500)
                    {
                        LoginMessage = string.Format(RaldeLin.Resources.AppResources.fail_msg_500);
                    }

                    IsShowConfirm = true;
                    confirmType = ConfirmType_RETRY;
                    Confirm = RaldeLin.Resources.AppResources.retry;

                    IsShowCancel = true;

                    IsShowSuccess = false;
                    IsShowError = true;
                }
                else if (status == 400 || status == 403)
                {
                    if (status == 400)
                    {
                        LoginMessage = string.Format(RaldeLin.Resources.AppResources.fail_msg_400, commonData.empno);
                    }
                    else if (status == 403)
                    {
                        LoginMessage = string.Format(RaldeLin.Resources.AppResources.fail_msg_403, commonData.empno);
                    }

                    // Here re-login replaces retry, and no cancel button is offered.
                    Confirm = RaldeLin.Resources.AppResources.relogin;

                    IsShowConfirm = true;
                    confirmType = ConfirmType_RELOGIN;
                    IsShowSuccess = false;
                    IsShowError = true;
                }
                else
                {
                    LoginMessage = RaldeLin.Resources.AppResources.fail_msg_connection_exception;

                    IsShowConfirm = true;
                    confirmType = ConfirmType_RETRY;
                    Confirm = RaldeLin.Resources.AppResources.retry;

                    IsShowCancel = true;

                    IsShowSuccess = false;
                    IsShowError = true;
                }
            }
        }

        /// <summary>
        /// This method is async void, so callers continue at once. The CloseAPP or navigation that
        /// follows it does not wait for the revoke request to finish.
        /// </summary>
        private async void revokeDevice()
        {
            CommonData commonData = RaldeLinUtility.GetCommonData();
            await AppStoreAPI.RevokeDevice(commonData.empno, commonData.comid, commonData.devicekey);
        }

        /// <summary>
        /// Shared data is cleared (the stored tempAppId is passed in) and the registered flag is
        /// reset before navigating. From the authorize flow, a LoginPage that receives AppId
        /// replaces this page. Otherwise Android goes through App.GoLoginPage, and other platforms
        /// replace this page with a plain LoginPage.
        /// </summary>
        private void goLoginAndClearData(bool isFromAuthorize)
        {
            RaldeLinUtility.ClearSharedData(RaldeLinUtility.GetCommonData().tempAppId);

            RaldeLinUtility.SetIsRegisteredAuthApp(false);

            if (isFromAuthorize)
            {
                NavigateToPage(new LoginPage(AppId), true);

            }
            else
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    App.GoLoginPage();
                }
                else
                {
                    NavigateToPage(new LoginPage(), true);
                }
            }
        }



        /// <summary>
        /// Back differs from confirm. Only a successful login continues. Logout and re-login revoke
        /// the device and close the app. Clearing data and retry just close it. With no confirmType
        /// set, back does nothing.
        /// </summary>
        public void OnBackButtonPressed()
        {
            switch (confirmType)
            {
                case ConfirmType_LOGINSUCCESS:
                    loginSuccess();
                    break;
                case ConfirmType_LOGOUT:
                    revokeDevice();
                    RaldeLinUtility.CloseAPP();
                    break;
                case ConfirmType_RELOGIN:
                    revokeDevice();
                    RaldeLinUtility.CloseAPP();
                    break;
                case ConfirmType_GOLOGINANDCLEARDATA:
                    RaldeLinUtility.CloseAPP();
                    break;
                case ConfirmType_RETRY:
                    RaldeLinUtility.CloseAPP();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// If the authorized app is this app, the main page is shown: through App.GoMainPage on
        /// Android, elsewhere by replacing this page. For any other app its redirect_uri is opened,
        /// and this app closes after a 50 ms delay that separates the open call from CloseAPP.
        /// </summary>
        private async void loginSuccess()
        {
            if (AppId.Equals(RaldeLinUtility.GetAppId()))
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    App.GoMainPage();
                }
                else
                {
                    NavigateToPage(new MainPage(true), true);
                }
            }
            else
            {
                RaldeLinUtility.OpenApp(true, redirect_uri);

                await Task.Delay(50);

                RaldeLinUtility.CloseAPP();
            }
        }

        #region Command
        /// <summary>
        /// Each read of these properties builds a new Command.
        /// </summary>
        public ICommand ConfirmCommand => new Command(clickConfirm);
        public ICommand RegisterFidoCommand => new Command(clickRegisterFido);
        public ICommand CancelCommand => new Command(clickCancel);
        #endregion

        #region Function
        /// <summary>
        /// Retry restores the in-progress texts, hides both buttons and reads CommonData again
        /// before calling vertifyApp. AppId is kept, so the same app is retried. Logout and
        /// re-login start the revoke without waiting and then navigate.
        /// </summary>
        private void clickConfirm()
        {
            switch (confirmType)
            {
                case ConfirmType_LOGINSUCCESS:
                    loginSuccess();
                    break;
                case ConfirmType_LOGOUT:
                    revokeDevice();
                    goLoginAndClearData(false);
                    break;
                case ConfirmType_GOLOGINANDCLEARDATA:
                    goLoginAndClearData(true);
                    break;
                case ConfirmType_RELOGIN:
                    revokeDevice();
                    goLoginAndClearData(true);
                    break;
                case ConfirmType_RETRY:
                    AuthResult = RaldeLin.Resources.AppResources.login_now;
                    LoginMessage = RaldeLin.Resources.AppResources.login_msg;

                    IsShowConfirm = false;

                    IsShowCancel = false;
                    vertifyApp(RaldeLinUtility.GetCommonData());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Asks the server whether the user may register. If the reply is not JSON, ParseReply
        /// falls back to code 1000 with the connection-error text. Any code other than 200 shows
        /// "code - message". A missing code stays 0, and a missing message becomes "ERROR", giving
        /// "0 - ERROR". On 200 the raw reply, employee number and name go to the platform FIDO
        /// service, which reports back through registerFidoResultDelegate.
        /// </summary>
        private async void clickRegisterFido()
        {
            ShowLoadingView();
            string response = await AppStoreAPI.RegisterFidoCheckUser();
            HideLoadingView();

            JObject joResponse = WebService.ParseReply(response, new { code = 1000, message = RaldeLin.Resources.AppResources.fail_msg_connection_exception });
            JToken JsonResponse;

            int code = 0;
            string message = "";

            if (joResponse.TryGetValue("code", out JsonResponse))
            {
                code = JsonResponse.Value<int>();
            }

            if (code != 200)
            {
                if (joResponse.TryGetValue("message", out JsonResponse))
                {
                    message = JsonResponse.Value<string>();
                }
                else
                {
                    message = "ERROR";
                }

                ShowMessageBox("", code.ToString() + " - " + message);
            }
            else
            {
                DependencyService.Get<RaldeLin.Interfaces.IFido>().Register(response, RaldeLinUtility.GetCommonData().empno, RaldeLinUtility.GetCommonData().name, registerFidoResultDelegate);
            }
        }

        /// <summary>
        /// The platform result must be JSON, because JObject.Parse throws otherwise. With code 200
        /// and a credential, the credential id is saved to the server, and the loading view covers
        /// only that call.
        /// </summary>
        private async void registerFidoResultDelegate(string json)
        {
            JObject joResponse = JObject.Parse(json);
            JToken JsonResponse;

            int code = 0;
            string message = "";

            if (joResponse.TryGetValue("code", out JsonResponse))
            {
                code = JsonResponse.Value<int>();
            }

            if (joResponse.TryGetValue("message", out JsonResponse))
            {
                message = JsonResponse.Value<string>();
            }

            if (code == 200)
            {
                if (joResponse.TryGetValue("credential", out JsonResponse))
                {
                    string credentialId = JsonResponse.Value<string>();

                    ShowLoadingView();
                    json = await AppStoreAPI.SaveFidoCredential(credentialId);
                    HideLoadingView();

                    joResponse = WebService.ParseReply(json, new { code = 1000, message = RaldeLin.Resources.AppResources.fail_msg_connection_exception });

                    if (joResponse.TryGetValue("code", out JsonResponse))
                    {
                        code = JsonResponse.Value<int>();
                    }

                    if (joResponse.TryGetValue("message", out JsonResponse))
                    {
                        message = JsonResponse.Value<string>();
                    }

                    // On success, FIDO login is recorded and the register button is hidden. Any
                    // other code, including 1000 from a reply that is not JSON, shows "code -
                    // message".
                    if (code == 200)
                    {
                        IsShowRegisterFido = false;
                        DependencyService.Get<IRaldeLin>().SetIsLoginByFido(true);

                        ShowMessageBox("", RaldeLin.Resources.AppResources.register_success);
                    }
                    else
                    {
                        ShowMessageBox("", code.ToString() + " - " + message);
                    }
                }
                else
                {
                    ShowMessageBox("", RaldeLin.Resources.AppResources.no_credentialId_data);
                }
            }
            else
            {
                // Other results are matched by exact message text, with each library error listed
                // in English and two Chinese forms. The first group is treated as FIDO already set
                // up. Errors 10 and 11 each show their own passcode message. One group returns
                // with no dialog and leaves the button visible. Anything else shows "code -
                // message".
                if (message.Equals("One of the excluded credentials exists on the local device")
                    || message.Equals("The operation couldn’t be completed. (FidoLib.WAKError error 9.)")
                    || message.Equals("無法完成作業。（FidoLib.WAKError錯誤9 。）")
                    || message.Equals("无法完成作业。（FidoLib.WAKError错误9 。）")
                    )
                {
                    IsShowRegisterFido = false;
                    DependencyService.Get<IRaldeLin>().SetIsLoginByFido(true);

                    ShowMessageBox("", RaldeLin.Resources.AppResources.has_been_setup_passwordless_login);
                }
                else if (message.Equals("The operation couldn’t be completed. (FidoLib.WAKError error 10.)")
                        || message.Equals("無法完成作業。（FidoLib.WAKError錯誤10 。）")
                        || message.Equals("无法完成作业。（FidoLib.WAKError错误10 。）")
                        )
                {
                    ShowMessageBox("", RaldeLin.Resources.AppResources.passcode_not_set);
                }
                else if (message.Equals("The operation couldn’t be completed. (FidoLib.WAKError error 11.)")
                        || message.Equals("無法完成作業。（FidoLib.WAKError錯誤11 。）")
                        || message.Equals("无法完成作业。（FidoLib.WAKError错误11 。）")
                        )
                {
                    ShowMessageBox("", RaldeLin.Resources.AppResources.passcode_not_set2);
                }
                else if (message.Equals("已取消")
                        || message.Equals("Something went wrong during registration")
                        || message.Equals("The device is not secured with any screen lock")
                        || message.Equals("The operation couldn’t be completed. (FidoLib.WAKError error 4.)")
                        || message.Equals("無法完成作業。（FidoLib.WAKError錯誤4 。）")
                        || message.Equals("无法完成作业。（FidoLib.WAKError错误4 。）")
                        )
                {
                    return;
                }
                else
                {
                    ShowMessageBox("", code.ToString() + " - " + message);
                }
            }
        }

        /// <summary>
        /// Cancel leaves the page through BackPage without changing confirmType or any stored data.
        /// </summary>
        private void clickCancel()
        {
            BackPage();
        }
        #endregion
    }
}
