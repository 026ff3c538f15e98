/*
 * Backs the verification page, where an employee number and a verification code are exchanged for
 * a login. The constructors keep the site data and the authorize target, and clickLogin rejects an
 * empty code. login then builds CommonData from the site's server URL, download URL and site,
 * sends the credentials through AppStoreAPI.Login, and hands the reply to parse. On success with
 * status 200, parse saves the registered flag and CommonData, opens AuthorizePage and sends
 * ClosePage; every other reply either shows a message box or, in one case, shows nothing.
 */
using System;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using RaldeLin.Resources;
using static RaldeLin.App;

namespace RaldeLin
{
    public class VerifyViewModel : BaseViewModel
    {
        private string _EmpNo;

        private string _VerifyCode;

        private bool _ShowGetVerifyCode;
        /// <summary>
        /// Set only by the second constructor; when true, a successful login opens the authorize
        /// page for appId rather than the app's own id.
        /// </summary>
        private bool isFromAuthorize;

        /// <summary>
        /// login dereferences this for ServerUrl, DownloadUrl and ServerSite, so both constructors
        /// must be given a non-null value.
        /// </summary>
        private VertifySiteData vertifySiteData = null;

        public string EmpNo
        {
            get { return _EmpNo; }
            set
            {
                _EmpNo = value;
                OnPropertyChanged("EmpNo");
            }
        }

        /// <summary>
        /// Returns tip1dl when the get-code button is shown (isDL true) and tip1 otherwise; no
        /// change notification is raised for Tip1, so a later change to ShowGetVerifyCode is not
        /// announced for it.
        /// </summary>
        public string Tip1
        {
            get
            {
                if (ShowGetVerifyCode)
                {
                    return AppResources.tip1dl;
                }
                else
                {
                    return AppResources.tip1;
                }
            }
        }

        public string Tip2
        {
           get { return AppResources.tip2; }
        }

        public string VerifyCodeMessage
        {
            get { return AppResources.verify_code_message; }
        }

        public string EnterVertifyPassword
        {
            get { return AppResources.enter_vertify_password; }
        }

        public string VerifyCode
        {
           get
            {
                return _VerifyCode;
            }
            set
            {
                _VerifyCode = value;
                OnPropertyChanged("VerifyCode");
            }
        }

        public string Login
        {
            get { return AppResources.login; }
        }

        public bool ShowGetVerifyCode
        {
            get
            {
                return _ShowGetVerifyCode;
            }
            set
            {
                _ShowGetVerifyCode = value;
                OnPropertyChanged("ShowGetVerifyCode");
            }
        }

        public string GetVerifyCode
        {
            get { return AppResources.get_verify_code; }
        }

        /// <summary>
        /// isFromAuthorize stays false and appId stays empty, so a successful login opens the
        /// authorize page for RaldeLinUtility.GetAppId().
        /// </summary>
        public VerifyViewModel(VerifyPage verifyPage, VertifySiteData vertifySiteData, string empno, bool isDL)
        {
            init(verifyPage, vertifySiteData, empno, isDL);
        }

        /// <summary>
        /// Only read when isFromAuthorize is true.
        /// </summary>
        private string appId = "";

        /// <summary>
        /// The authorize fields are assigned before init, which reads neither of them.
        /// </summary>
        public VerifyViewModel(VerifyPage verifyPage, VertifySiteData vertifySiteData, bool isFromAuthorize, string appId, string empno, bool isDL)
        {
            this.isFromAuthorize = isFromAuthorize;
            this.appId = appId;
            init(verifyPage, vertifySiteData, empno, isDL);
        }

        /// <summary>
        /// Both constructors funnel through here; EmpNo and ShowGetVerifyCode are set through their
        /// properties so their change notifications fire.
        /// </summary>
        private void init(VerifyPage verifyPage, VertifySiteData vertifySiteData, string empno, bool isDL)
        {
            SetPage(verifyPage);
            SetTitle(AppResources.app_name);

            this.vertifySiteData = vertifySiteData;

            EmpNo = empno;
            ShowGetVerifyCode = isDL;
        }

        /// <summary>
        /// clickLogin returns at the first await, and the rest of the flow runs when
        /// AppStoreAPI.Login completes.
        /// </summary>
        private async void login()
        {
            // Only the site fields are filled here; parse adds the user fields and stores the
            // object, so a failed login never stores it.
            CommonData commonData = new CommonData();
            commonData.domainname = vertifySiteData.ServerUrl;
            commonData.downloadurl = vertifySiteData.DownloadUrl;
            commonData.site = vertifySiteData.ServerSite;

            ShowLoadingView();
            // Sends to the chosen site's ServerUrl, and whatever string comes back goes to parse
            // after the loading view is hidden.
            string response = await AppStoreAPI.Login(vertifySiteData.ServerUrl, EmpNo, VerifyCode, "");
            HideLoadingView();

            parse(response, commonData);
        }

        /// <summary>
        /// A response that is not a JSON object, including an empty string, is taken as the failed
        /// request WebService reports, and its connection error is shown.
        /// </summary>
        private void parse(string response, CommonData commonData)
        {
            // With the fallback's success false, such a reply ends in the ERROR box below,
            // carrying the connection error text; status 1000 is never displayed on that path.
            JObject json = WebService.ParseReply(response, new { success = false, status = 1000, message = AppResources.fail_msg_connection_exception });

            if (json.TryGetValue("success", out JToken _value))
            {
                bool success = _value.Value<bool>();
                string message = "";
                // Stays 0 when the reply has no status, which selects the message-only text below.
                int status = 0;

                if (json.TryGetValue("message", out _value))
                    message = _value.Value<string>();

                if (json.TryGetValue("status", out _value))
                    status = _value.Value<int>();

                if (success)
                {
                    if (json.TryGetValue("empno", out _value))
                        commonData.empno = _value.Value<string>();

                    if (json.TryGetValue("comid", out _value))
                        commonData.comid = _value.Value<string>();

                    if (json.TryGetValue("name", out _value))
                        commonData.name = _value.Value<string>();

                    if (json.TryGetValue("devicekey", out _value))
                        commonData.devicekey = _value.Value<string>();

                    // Both are stored for every success reply, even one whose status is not 200
                    // and which then shows a message instead of navigating.
                    RaldeLinUtility.SetIsRegisteredAuthApp(true);
                    RaldeLinUtility.SetCommonData(commonData);

                    // Only status 200 navigates: success true with status 200 opens AuthorizePage
                    // and closes this page.
                    if (status == 200)
                    {
                        if (isFromAuthorize)
                        {
                            NavigateToPage(new AuthorizePage(appId), true);
                        }
                        else
                        {
                            NavigateToPage(new AuthorizePage(RaldeLinUtility.GetAppId()), true);
                        }
                        // ClosePage goes out with this page as the sender, after the navigation
                        // call.
                        MessagingCenter.Send<BasePage>(GetPage(), "ClosePage");
                        return;

                    }
                    else if (!string.IsNullOrEmpty(message))
                    {
                        // With status 401 and message "x", the box shows "401-x"; with status 0,
                        // the message alone. A success reply that is not 200 and has an empty
                        // message shows nothing.
                        if (status != 0)
                        {
                            ShowMessageBox("", status + "-" + message);
                        }
                        else
                        {
                            ShowMessageBox("", message);
                        }
                        return;
                    }
                }
                else
                {
                    // The ERROR title is used for every unsuccessful reply, including the
                    // fallback; message is empty when the reply carries none.
                    ShowMessageBox("ERROR", message);
                    return;
                }
            }
            else if (json.TryGetValue("message", out _value))
            {
                // Reached when a reply has no success key but does have a message.
                string message = _value.Value<string>();
                ShowMessageBox("", message);
                return;
            }
            else
            {
                // Reached only by replies with neither a success nor a message key.
                ShowMessageBox("", AppResources.verify_fail);
            }
        }

        public ICommand LeftCommand
        {
            // A new Command is created on each read of the property.
            get { return new Command(clickBack); }
        }

        private async void clickBack()
        {
            await GetPage().Navigation.PopAsync();
        }

        public ICommand LoginCommand
        {
            get { return new Command(clickLogin); }
        }

        private void clickLogin()
        {
            // Null and empty codes are refused before any request is made, but whitespace-only
            // codes pass through.
            if (string.IsNullOrEmpty(VerifyCode))
            {
                ShowMessageBox("", EnterVertifyPassword);
                return;
            }

            // 執行上線
            login();
        }

        public ICommand GetVerifyCodeCommand
        {
            get { return new Command(clickGetVerifyCode); }
        }

        private void clickGetVerifyCode()
        {
            // App.isTest picks the test or the production login page; either way it is opened
            // through OpenApp with byRedirectUri true, and the return value is ignored.
            if (App.isTest)
            {
                RaldeLinUtility.OpenApp(true, "https://apptest.example/agency/login.jsp");
                
            }
            else
            {
                RaldeLinUtility.OpenApp(true, "https://appstore.example/agency/login.jsp");
            }
        }
    }
}
