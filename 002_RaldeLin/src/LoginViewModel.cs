/*
 * Runs the staff-number login screen and a server-site switcher with network diagnostics, exposing
 * every value to the page through bound properties that raise PropertyChanged. The confirm command
 * sends a verify code to the site at nowIndex and, on success, opens VerifyPage; the FIDO command
 * checks the user, hands the reply to the platform FIDO service, and finishes the login in
 * loginFidoResultDelegate. Choosing a site sets isChangeServer and probes that site through the
 * same sendVertifyCode and parse path, so parse branches on that flag to either update diagnostics
 * or continue the login. nowIndex is the shared selected-site index, and only parse moves it,
 * after a probe reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeLin.Interfaces;
using RaldeLin.Resources;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace RaldeLin
{
    public class LoginViewModel : BaseViewModel
    {
        private string _StaffNumber = "";
        private bool _ConnectMessageVisible = false;
        /// <summary>
        /// Starts from the config check alone; itemDialogClickDelegate later also requires the
        /// chosen site to be an Internet one.
        /// </summary>
        private bool _IsVisibleFidoLoginButton = ConfigUtility.CanShowFido();
        /// <summary>
        /// Shown until a site switch sets it from the selected site's ServerSite.
        /// </summary>
        private string _VertifySite = "Taiwan Internet";
        private string _DeviceMACResult = null;
        /// <summary>
        /// Grey is the neutral colour; parse sets red when the device's Wi-Fi does not fit the
        /// chosen site.
        /// </summary>
        private string _DeviceMACTextColor = "#808080";
        private string _IPResult = null;
        private string _MacAddressResult = null;
        private string _Dns1AddressResult = null;
        private string _Dns2AddressResult = null;
        private string _FrequencyResult = null;
        private string _APIIP = null;
        private string _APIIPResult = null;
        private string _APIDomain = null;
        private string _APIDomainResult = null;
        private string _DownloadIP = null;
        private string _DownloadIPResult = null;
        private string _DownloadDomain = null;
        private string _DownloadDomainResult = null;
        private bool _IsVisibleLabelSetVertifySite = true;
        private bool _IsVisibleButtonSetVertifySite = false;

        /// <summary>
        /// Site list and its display names are built together from the same data, so an index from
        /// the item dialog selects the matching entry in vertiftySiteDatas.
        /// </summary>
        private List<VertifySiteData> vertiftySiteDatas;
        private string[] vertifySiteNames;

        /// <summary>
        /// Index of the active site in vertiftySiteDatas; both login paths read it, and parse
        /// updates it only after a server-switch probe has replied.
        /// </summary>
        private int nowIndex = 0;

        /// <summary>
        /// Set only by the constructor that takes an app ID, and then decides which VerifyPage
        /// constructor parse uses.
        /// </summary>
        private bool isFromAuthorize = false;
        /// <summary>
        /// Chooses the branch in parse: true for a site-switch probe, false for a login request
        /// from clickConfirm.
        /// </summary>
        private bool isChangeServer = false;

        //授權：取得當前需要的APP ID
        private string appId;

        public String Empno
        {
            get { return AppResources.empno; }
        }

        public String EnterStaffNumber
        {
            get { return AppResources.enter_staff_number; }
        }

        /// <summary>
        /// Trimmed in place by sendVertifyCode, so the entry field shows the trimmed value after a
        /// confirm or site switch.
        /// </summary>
        public String StaffNumber
        {
            get 
            {
                return _StaffNumber;
            }
            set
            {
                _StaffNumber = value;
                OnPropertyChanged("StaffNumber");
            }
        }

        public String Confirm
        {
            get { return AppResources.confirm; }
        }

        public bool IsVisibleFidoLoginButton
        {
            get
            {
                return _IsVisibleFidoLoginButton;
            }
            set
            {
                _IsVisibleFidoLoginButton = value;
                OnPropertyChanged("IsVisibleFidoLoginButton");
            }
        }

        public String FidoLogin
        {
            get { return AppResources.fido_login; }
        }

        public String VertifySite
        {
            get
            {
                return _VertifySite;
            }
            set
            {
                _VertifySite = value;
                OnPropertyChanged("VertifySite");
            }
        }

        public bool ConnectMessageVisible
        {
            get
            {
                return _ConnectMessageVisible;
            }
            set
            {
                _ConnectMessageVisible = value;
                OnPropertyChanged("ConnectMessageVisible");
            }
        }

        public String DeviceMACResult
        {
            get 
            {
                return _DeviceMACResult;
            }
            set
            {
                _DeviceMACResult = value;
                OnPropertyChanged("DeviceMACResult");
            }
        }

        public String DeviceMACTextColor
        {
            get
            {
                return _DeviceMACTextColor;
            }
            set
            {
                _DeviceMACTextColor = value;
                OnPropertyChanged("DeviceMACTextColor");
            }
        }

        public String IPResult
        {
            get
            {
                return _IPResult;
            }
            set
            {
                _IPResult = value;
                OnPropertyChanged("IPResult");
            }
        }

        public String MacAddressResult
        {
            get
            {
                return _MacAddressResult;
            }
            set
            {
                _MacAddressResult = value;
                OnPropertyChanged("MacAddressResult");
            }
        }

        public String Dns1AddressResult
        {
            get
            {
                return _Dns1AddressResult;
            }
            set
            {
                _Dns1AddressResult = value;
                OnPropertyChanged("Dns1AddressResult");
            }
        }

        public String Dns2AddressResult
        {
            get
            {
                return _Dns2AddressResult;
            }
            set
            {
                _Dns2AddressResult = value;
                OnPropertyChanged("Dns2AddressResult");
            }
        }

        public String FrequencyResult
        {
            get
            {
                return _FrequencyResult;
            }
            set
            {
                _FrequencyResult = value;
                OnPropertyChanged("FrequencyResult");
            }
        }

        public String APIIP
        {
            get
            {
                return _APIIP;
            }
            set
            {
                _APIIP = value;
                OnPropertyChanged("APIIP");
            }
        }

        public String APIIPResult
        {
            get
            {
                return _APIIPResult;
            }
            set
            {
                _APIIPResult = value;
                OnPropertyChanged("APIIPResult");
            }
        }

        public String APIDomain
        {
            get
            {
                return _APIDomain;
            }
            set
            {
                _APIDomain = value;
                OnPropertyChanged("APIDomain");
            }
        }

        public String APIDomainResult
        {
            get
            {
                return _APIDomainResult;
            }
            set
            {
                _APIDomainResult = value;
                OnPropertyChanged("APIDomainResult");
            }
        }

        public String DownloadIP
        {
            get
            {
                return _DownloadIP;
            }
            set
            {
                _DownloadIP = value;
                OnPropertyChanged("DownloadIP");
            }
        }

        public String DownloadIPResult
        {
            get
            {
                return _DownloadIPResult;
            }
            set
            {
                _DownloadIPResult = value;
                OnPropertyChanged("DownloadIPResult");
            }
        }

        public String DownloadDomain
        {
            get
            {
                return _DownloadDomain;
            }
            set
            {
                _DownloadDomain = value;
                OnPropertyChanged("DownloadDomain");
            }
        }

        public String DownloadDomainResult
        {
            get
            {
                return _DownloadDomainResult;
            }
            set
            {
                _DownloadDomainResult = value;
                OnPropertyChanged("DownloadDomainResult");
            }
        }

        public bool IsVisibleLabelSetVertifySite
        {
            get
            {
                return _IsVisibleLabelSetVertifySite;
            }
            set
            {
                _IsVisibleLabelSetVertifySite = value;
                OnPropertyChanged("IsVisibleLabelSetVertifySite");
            }
        }

        public bool IsVisibleButtonSetVertifySite
        {
            get
            {
                return _IsVisibleButtonSetVertifySite;
            }
            set
            {
                _IsVisibleButtonSetVertifySite = value;
                OnPropertyChanged("IsVisibleButtonSetVertifySite");
            }
        }

        public String Version
        {
            // Prefixes the version name with "v", so a version name of 2.1.0 shows as "v2.1.0".
            get { return "v" + RaldeLinUtility.GetVersionName(); }
        }

        public String SetVertifySite
        {
            get { return AppResources.set_vertify_site; }
        }

        public LoginViewModel(LoginPage loginPage)
        {
            init(loginPage);
        }

        /// <summary>
        /// Used when login is part of an authorization flow; the app ID is later passed on to
        /// VerifyPage.
        /// </summary>
        public LoginViewModel(LoginPage loginPage, String appId)
        {
            isFromAuthorize = true;
            this.appId = appId;
            init(loginPage);
        }

        /// <summary>
        /// Both constructors end here, so the site list is loaded before any command can index into
        /// it.
        /// </summary>
        private void init(LoginPage loginPage)
        {
            SetPage(loginPage);
            SetTitle(AppResources.app_name);

            vertiftySiteDatas = VertifySiteData.GetVertifySites();
            vertifySiteNames = VertifySiteData.GetVertifySiteNames(vertiftySiteDatas);

            // When the platform reports HasAirWatch, the label is swapped for the site button and
            // the site picker opens at once instead of keeping the default site.
            if (DependencyService.Get<IRaldeLin>().HasAirWatch())
            {
                IsVisibleLabelSetVertifySite = false;
                IsVisibleButtonSetVertifySite = true;
                clickSetVertifySite();
            }

            // Clears any earlier FIDO login flag; only a completed FIDO login in
            // loginFidoResultDelegate sets it back to true.
            DependencyService.Get<IRaldeLin>().SetIsLoginByFido(false);
        }

        /// <summary>
        /// Reloads the site list and names but leaves nowIndex as it is, so the index now refers to
        /// the reloaded list.
        /// </summary>
        public void changeVertiftySiteData()
        {
            vertiftySiteDatas = VertifySiteData.GetVertifySites();
            vertifySiteNames = VertifySiteData.GetVertifySiteNames(vertiftySiteDatas);
        }

        /// <summary>
        /// Shared by confirm and site switching; the caller sets isChangeServer first, and parse
        /// reads it once the reply comes back. Callers do not await it.
        /// </summary>
        private async void sendVertifyCode(int index)
        {
            // Clears the previous diagnostics so values from an earlier site don't stay on screen
            // while the new request runs.
            DeviceMACResult = "";
            APIIP = "";
            APIDomain = "";
            DownloadIP = "";
            DownloadDomain = "";
            APIIPResult = "";
            APIDomainResult = "";
            DownloadIPResult = "";
            DownloadDomainResult = "";

            // Trims before sending. clickConfirm's empty check ran on the untrimmed text.
            StaffNumber = StaffNumber.Trim();

            ShowLoadingView();
            String response = await AppStoreAPI.SendVerifyCode(vertiftySiteDatas[index].ServerUrl, StaffNumber);
            HideLoadingView();

            // Passes the requested index along because, for a site switch, nowIndex still points
            // at the old site until parse accepts the new one.
            parse(response, index);
        }

        private void parse(String response, int index)
        {
            bool success = false;
            bool isDL = false;
            int status = 0;
            String message = "";

            // A reply that is empty or not JSON (a timeout, a gateway's error page) is taken as the
            // failed request WebService reports, so both uses below show their connection error.
            JObject jsonResult = WebService.ParseReply(response, new { success = false, status = 1000, message = AppResources.fail_msg_connection_exception });
            // Each key is read only if present, so a missing key keeps its default: success false,
            // status 0, empty message, isDL false.
            JToken value;
            if (jsonResult.TryGetValue("success", out value))
            {
                success = (bool)value;
            }
            if (jsonResult.TryGetValue("status", out value))
            {
                status = (int)value;
            }
            if (jsonResult.TryGetValue("message", out value))
            {
                message = (String)value;
            }
            if (jsonResult.TryGetValue("isDL", out value))
            {
                isDL = (bool)value;
            }

            // Server-switch branch: the reply only proves whether the chosen site answered, and
            // the site becomes active whatever the result.
            if (isChangeServer)
            {
                // The switch is committed before the status check, so even an unreachable site
                // becomes the active one.
                nowIndex = index;

                VertifySite = vertiftySiteDatas[nowIndex].ServerSite;
                // Status 0 means the reply had no status field, and 1000 is the connection-failure
                // fallback from ParseReply. Any other status, even an error such as 400, counts as
                // the server answering and gives "OK".
                if (status == 0 || status == 1000)
                {
                    APIDomainResult = "ERROR";
                    ShowMessageBox(AppResources.without_server_title, AppResources.without_server_msg);
                }
                else
                {
                    APIDomainResult = "OK";
                }

                // Internet sites and iOS skip the Wi-Fi and host diagnostics, and the connection
                // panel stays hidden.
                if (VertifySite.Contains("Internet") || Device.RuntimePlatform == Device.iOS)
                {
                    ConnectMessageVisible = false;
                }
                else
                {
                    ConnectMessageVisible = true;

                    // Strips the scheme and, for the URLs, cuts at the first "/" to keep only the
                    // host part for display.
                    APIIP = (vertiftySiteDatas[nowIndex].ServerIP).Replace("https://", "").Replace("http://", "");
                    APIDomain = (vertiftySiteDatas[nowIndex].ServerUrl).Replace("https://", "").Replace("http://", "");
                    APIDomain = APIDomain.Substring(0, APIDomain.IndexOf("/"));
                    DownloadIP = (vertiftySiteDatas[nowIndex].DownloadIP).Replace("https://", "").Replace("http://", "");
                    DownloadDomain = (vertiftySiteDatas[nowIndex].DownloadUrl).Replace("https://", "").Replace("http://", "");
                    DownloadDomain = DownloadDomain.Substring(0, DownloadDomain.IndexOf("/"));

                    DeviceMACTextColor = "#808080";

                    // Reads the current Wi-Fi details from the platform service by fixed key
                    // names: IpAddress, MacAddress, Dns1, Dns2, Frequency and SSID.
                    var wifiStatus = DependencyService.Get<IRaldeLin>().GetWifiStatus();
                    IPResult = wifiStatus["IpAddress"];
                    MacAddressResult = wifiStatus["MacAddress"];
                    Dns1AddressResult = wifiStatus["Dns1"];
                    Dns2AddressResult = wifiStatus["Dns2"];
                    FrequencyResult = wifiStatus["Frequency"];

                    var SSID = wifiStatus["SSID"];
                    // An unknown SSID is shown as the no-Wi-Fi text in red. Because SSID is
                    // replaced, the site checks below also fail, and the colour stays red.
                    if (SSID.Trim().Equals("<unknownssid>"))
                    {
                        DeviceMACTextColor = "#E31835";
                        SSID = AppResources.no_wifi;
                    }
                    DeviceMACResult = SSID;

                    // For these fab sites the colour turns red unless the SSID matches one of the
                    // names listed for that site; other non-Internet sites keep grey here.
                    if (VertifySite.Equals("Fab TN") || VertifySite.Equals("Fab T3 T4"))
                    {
                        if (!SSID.Equals("GALRERIA-FAB") && !SSID.Equals("GALRERIA-FAC"))
                        {
                            DeviceMACTextColor = "#E31835";
                        }
                    }
                    else if (VertifySite.Equals("Fab T1 T2"))
                    {
                        if (!SSID.Equals("GALRERIA-T1FAB") && !SSID.Equals("GALRERIA-T2FAB") && !SSID.Equals("GALRERIA-FAC"))
                        {
                            DeviceMACTextColor = "#E31835";
                        }
                    }

                    // These checks start without waiting for one another, and each writes its
                    // result property when its request completes. APIDomainResult comes from the
                    // probe reply above instead.
                    checkAPIIP();
                    checkDownloadIP();
                    checkDownloadDomain();
                }
            }
            else
            {
                // Login branch: only success together with status 200 continues to verification.
                if (success && status == 200)
                {
                    // Subscribes before navigating so that the ClosePage message sent from the
                    // verification flow can close this page.
                    subscribeMessagingCenter();

                    if (isFromAuthorize)
                    {
                        // Uses nowIndex rather than index; in this branch they are equal because
                        // clickConfirm passes nowIndex.
                        NavigateToPage(new VerifyPage(vertiftySiteDatas[nowIndex], isFromAuthorize, appId, StaffNumber, isDL), false);
                    }
                    else
                    {
                        NavigateToPage(new VerifyPage(vertiftySiteDatas[nowIndex], StaffNumber, isDL), false);
                    }
                }
                else
                {
                    // An empty message shows no dialog. Otherwise the status is prepended unless
                    // it is 0, e.g. status 401 with "bad id" shows "401-bad id", and a connection
                    // failure shows "1000-" plus the connection error text.
                    if (!String.IsNullOrEmpty(message))
                    {
                        if (status != 0)
                        {
                            ShowMessageBox("", status + "-" + message);
                        }
                        else
                        {
                            ShowMessageBox("", message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the site's ServerIP and stores the text CheckUrl returns in APIIPResult.
        /// </summary>
        private async void checkAPIIP()
        {
            APIIPResult = await AppStoreAPI.CheckUrl(vertiftySiteDatas[nowIndex].ServerIP);
        }

        private async void checkDownloadIP()
        {
            DownloadIPResult = await AppStoreAPI.CheckUrl(vertiftySiteDatas[nowIndex].DownloadIP);
        }

        private async void checkDownloadDomain()
        {
            int indexDot = vertiftySiteDatas[nowIndex].DownloadUrl.IndexOf(".");
            DownloadDomainResult = await AppStoreAPI.CheckUrl(vertiftySiteDatas[nowIndex].DownloadUrl.Substring(0, vertiftySiteDatas[nowIndex].DownloadUrl.IndexOf("/", indexDot)));
        }

        /// <summary>
        /// The page is the subscriber and any BasePage may send "ClosePage". The handler
        /// unsubscribes before removing the page, so one subscription handles one message.
        /// </summary>
        private void subscribeMessagingCenter()
        {
            //4.通知輸入驗證碼後要回到登入頁
            MessagingCenter.Subscribe<BasePage>(GetPage(), "ClosePage", (sender) =>
            {
                MessagingCenter.Unsubscribe<BasePage>(GetPage(), "ClosePage");
                RemoveNowPage();
            });
        }

        /// <summary>
        /// A new Command wrapping clickConfirm is built on every read of the property.
        /// </summary>
        public System.Windows.Input.ICommand ConfirmCommand
        {
            get
            {
                return new Command(clickConfirm);
            }
        }

        /// <summary>
        /// Clears isChangeServer so parse treats the reply as a login and not as a site probe, and
        /// uses the current site.
        /// </summary>
        private void clickConfirm()
        {
            if (String.IsNullOrEmpty(StaffNumber))
            {
                ShowMessageBox("", EnterStaffNumber);
                return;
            }

            isChangeServer = false;
            sendVertifyCode(nowIndex);
        }

        public System.Windows.Input.ICommand FidoLoginCommand
        {
            get
            {
                return new Command(clickFidoLogin);
            }
        }

        /// <summary>
        /// First FIDO step: asks the server whether this staff number has passwordless login set
        /// up, then passes control to the platform FIDO service.
        /// </summary>
        private async void clickFidoLogin()
        {
            if (String.IsNullOrEmpty(StaffNumber))
            {
                ShowMessageBox("", EnterStaffNumber);
                return;
            }

            ShowLoadingView();
            String response = await AppStoreAPI.LoginFidoCheckUser(StaffNumber);
            HideLoadingView();

            // A failed or non-JSON reply becomes code 1000 with the connection error text, which
            // then shows as "1000 - ...".
            JObject jsonResult = WebService.ParseReply(response, new { code = 1000, message = AppResources.fail_msg_connection_exception });
            int code = 0;
            JToken value;
            if (jsonResult.TryGetValue("code", out value))
            {
                code = (int)value;
            }

            if (code != 200)
            {
                // 3003 gets the not-set-up dialog; other failures show "code - message", with
                // spaces around the dash (unlike parse), or "ERROR" when there is no message.
                if (code == 3003)
                {
                    ShowMessageBox(AppResources.has_not_been_setup_passwordless_login, AppResources.has_not_been_setup_passwordless_login_message);
                }
                else
                {
                    if (jsonResult.TryGetValue("message", out value))
                    {
                        String message = (String)value;
                        ShowMessageBox("", code + " - " + message);
                    }
                    else
                    {
                        ShowMessageBox("", "ERROR");
                    }
                }
            }
            else
            {
                // Code 200 is not enough: the reply must also list at least one credential
                // descriptor. The raw reply is then handed to the FIDO service, which answers
                // through loginFidoResultDelegate.
                if (jsonResult.TryGetValue("publicKeyCredentialDescriptors", out value) && value.HasValues && ((JArray)value).Count > 0)
                {
                    DependencyService.Get<RaldeLin.Interfaces.IFido>().Login(response, loginFidoResultDelegate);
                }
                else
                {
                    ShowMessageBox(AppResources.has_not_been_setup_passwordless_login, AppResources.has_not_been_setup_passwordless_login_message);
                }
            }
        }

        /// <summary>
        /// Callback from the FIDO service with a JSON result. It is parsed with JObject.Parse
        /// directly, without the ParseReply fallback used for server replies.
        /// </summary>
        private async void loginFidoResultDelegate(String json)
        {
            JObject jsonResult = JObject.Parse(json);
            JToken value;
            int code = 0;
            String message = "";

            if (jsonResult.TryGetValue("code", out value))
            {
                code = (int)value;
            }
            if (jsonResult.TryGetValue("message", out value))
            {
                message = (String)value;
            }

            if (code == 200)
            {
                // A successful FIDO step must carry a credential string, which is sent with the
                // staff number to the active site's login API.
                if (jsonResult.TryGetValue("credential", out value))
                {
                    String credential = (String)value;

                    VertifySiteData vertifySiteData = vertiftySiteDatas[nowIndex];
                    ShowLoadingView();
                    String response = await AppStoreAPI.Login(vertifySiteData.ServerUrl, StaffNumber, "", credential);
                    HideLoadingView();

                    int status = 0;
                    // Site fields are filled before the reply is checked, and user fields only on
                    // success, so nothing is stored unless success is true.
                    CommonData commonData = new CommonData();
                    commonData.domainname = vertifySiteData.ServerUrl;
                    commonData.downloadurl = vertifySiteData.DownloadUrl;
                    commonData.site = vertifySiteData.ServerSite;

                    jsonResult = WebService.ParseReply(response, new { success = false, status = 1000, message = AppResources.fail_msg_connection_exception });
                    // The ParseReply fallback always has a success key, so a connection failure
                    // shows "1000 - " plus the connection error text in the branch below. The
                    // no-success branch is reached only when a real reply lacks the key.
                    if (jsonResult.TryGetValue("success", out value))
                    {
                        bool success = (bool)value;
                        if (jsonResult.TryGetValue("message", out value))
                        {
                            message = (String)value;
                        }
                        if (jsonResult.TryGetValue("status", out value))
                        {
                            status = (int)value;
                        }

                        if (success)
                        {
                            if (jsonResult.TryGetValue("empno", out value))
                            {
                                commonData.empno = (String)value;
                            }
                            if (jsonResult.TryGetValue("comid", out value))
                            {
                                commonData.comid = (String)value;
                            }
                            if (jsonResult.TryGetValue("name", out value))
                            {
                                commonData.name = (String)value;
                            }
                            if (jsonResult.TryGetValue("devicekey", out value))
                            {
                                commonData.devicekey = (String)value;
                            }

                            // Stores the registration flag and the user data, and marks the login
                            // as FIDO, before leaving the page. The next page gets the stored app
                            // ID from RaldeLinUtility, not the appId field.
                            RaldeLinUtility.SetIsRegisteredAuthApp(true);
                            RaldeLinUtility.SetCommonData(commonData);
                            DependencyService.Get<IRaldeLin>().SetIsLoginByFido(true);

                            NavigateToPage(new AuthorizePage(RaldeLinUtility.GetAppId()), true);
                        }
                        else
                        {
                            ShowMessageBox("", status + " - " + message);
                        }
                    }
                    else
                    {
                        if (jsonResult.TryGetValue("message", out value))
                        {
                            message = (String)value;
                            ShowMessageBox("", message);
                        }
                        else
                        {
                            ShowMessageBox("", AppResources.login_fail);
                        }
                    }
                }
                else
                {
                    ShowMessageBox("", AppResources.no_credentialId_data);
                }
            }
            else
            {
                // The FIDO result message is matched as an exact string in English and two Chinese
                // spellings. This group shows no dialog, error 6 gets the not-set-up dialog, error
                // 10 the passcode message, and any other text shows "code - message".
                if (message.Equals("Did not get user selected credential.") 
                    || message.Equals("已取消")
                    || message.Equals("None of the allowed credentials can be authenticated")
                    || message.Equals("Cannot find credential in local KeyStore or database")
                    || message.Equals("The operation couldn’t be completed. (FidoLib.WAKError error 4.)")
                    || message.Equals("無法完成作業。（FidoLib.WAKError錯誤4 。）")
                    || message.Equals("无法完成作业。（FidoLib.WAKError错误4 。）"))
                {
                    //do not show dialog
                }
                else if (message.Equals("The operation couldn’t be completed. (FidoLib.WAKError error 6.)")
                    || message.Equals("無法完成作業。（FidoLib.WAKError錯誤6 。）")
                    || message.Equals("无法完成作业。（FidoLib.WAKError错误6 。）"))
                {
                    ShowMessageBox(AppResources.has_not_been_setup_passwordless_login, AppResources.has_not_been_setup_passwordless_login_message);
                }
                else if (message.Equals("The operation couldn’t be completed. (FidoLib.WAKError error 10.)")
                    || message.Equals("無法完成作業。（FidoLib.WAKError錯誤10 。）")
                    || message.Equals("无法完成作业。（FidoLib.WAKError错误10 。）"))
                {
                    ShowMessageBox("", AppResources.passcode_not_set);
                }
                else
                {
                    ShowMessageBox("", code + " - " + message);
                }
            }
        }

        public System.Windows.Input.ICommand SetVertifySiteCommand
        {
            get
            {
                return new Command(clickSetVertifySite);
            }
        }

        /// <summary>
        /// Shows all site names; the choice comes back as an index to itemDialogClickDelegate.
        /// </summary>
        private void clickSetVertifySite()
        {
            ShowItemDialog("", vertifySiteNames, itemDialogClickDelegate);
        }

        /// <summary>
        /// Picking the last name in the list does nothing. Picking a site with the same ServerUrl
        /// as the active one sends no probe, even if its name differs.
        /// </summary>
        private void itemDialogClickDelegate(int which)
        {
            if (which != vertifySiteNames.Length - 1)
            {
                if (vertiftySiteDatas[nowIndex].ServerUrl != vertiftySiteDatas[which].ServerUrl)
                {
                    isChangeServer = true;
                    sendVertifyCode(which);
                    // The FIDO button is updated at once from the chosen site, before the probe
                    // replies and parse makes that site active.
                    IsVisibleFidoLoginButton = ConfigUtility.CanShowFido() && vertiftySiteDatas[which].ServerSite.Contains("Internet");
                }
            }
        }
    }
}
