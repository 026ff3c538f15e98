namespace RaldeLin.Resources {
    using System.Reflection;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Build.Tasks.StronglyTypedResourceBuilder", "15.1.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RaldeLin.Resources.AppResources", typeof(AppResources).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string allow_download_msg {
            get {
                return ResourceManager.GetString("allow_download_msg", resourceCulture);
            }
        }
        
        internal static string android_min_version {
            get {
                return ResourceManager.GetString("android_min_version", resourceCulture);
            }
        }
        
        internal static string android_sdk_version {
            get {
                return ResourceManager.GetString("android_sdk_version", resourceCulture);
            }
        }
        
        internal static string app_count {
            get {
                return ResourceManager.GetString("app_count", resourceCulture);
            }
        }
        
        internal static string app_name {
            get {
                return ResourceManager.GetString("app_name", resourceCulture);
            }
        }
        
        internal static string app_size {
            get {
                return ResourceManager.GetString("app_size", resourceCulture);
            }
        }
        
        internal static string app_version {
            get {
                return ResourceManager.GetString("app_version", resourceCulture);
            }
        }
        
        internal static string auth_result {
            get {
                return ResourceManager.GetString("auth_result", resourceCulture);
            }
        }
        
        internal static string bmie {
            get {
                return ResourceManager.GetString("bmie", resourceCulture);
            }
        }
        
        internal static string can_be_updated {
            get {
                return ResourceManager.GetString("can_be_updated", resourceCulture);
            }
        }
        
        internal static string cancel {
            get {
                return ResourceManager.GetString("cancel", resourceCulture);
            }
        }
        
        internal static string cant_find_developer_employee_number {
            get {
                return ResourceManager.GetString("cant_find_developer_employee_number", resourceCulture);
            }
        }
        
        internal static string cant_find_the_consultation_room {
            get {
                return ResourceManager.GetString("cant_find_the_consultation_room", resourceCulture);
            }
        }
        
        internal static string cim {
            get {
                return ResourceManager.GetString("cim", resourceCulture);
            }
        }
        
        internal static string confirm {
            get {
                return ResourceManager.GetString("confirm", resourceCulture);
            }
        }
        
        internal static string delete_message {
            get {
                return ResourceManager.GetString("delete_message", resourceCulture);
            }
        }
        
        internal static string developer {
            get {
                return ResourceManager.GetString("developer", resourceCulture);
            }
        }
        
        internal static string developer_has_not_used_the_new_app {
            get {
                return ResourceManager.GetString("developer_has_not_used_the_new_app", resourceCulture);
            }
        }
        
        internal static string device {
            get {
                return ResourceManager.GetString("device", resourceCulture);
            }
        }
        
        internal static string download_msg {
            get {
                return ResourceManager.GetString("download_msg", resourceCulture);
            }
        }
        
        internal static string ehs {
            get {
                return ResourceManager.GetString("ehs", resourceCulture);
            }
        }
        
        internal static string emp_no {
            get {
                return ResourceManager.GetString("emp_no", resourceCulture);
            }
        }
        
        internal static string empno {
            get {
                return ResourceManager.GetString("empno", resourceCulture);
            }
        }

        internal static string enter_staff_number {
            get {
                return ResourceManager.GetString("enter_staff_number", resourceCulture);
            }
        }
        
        internal static string enter_vertify_password {
            get {
                return ResourceManager.GetString("enter_vertify_password", resourceCulture);
            }
        }

        internal static string environment {
            get {
                return ResourceManager.GetString("environment", resourceCulture);
            }
        }
        
        internal static string fail_msg {
            get {
                return ResourceManager.GetString("fail_msg", resourceCulture);
            }
        }
        
        internal static string fail_msg_400 {
            get {
                return ResourceManager.GetString("fail_msg_400", resourceCulture);
            }
        }
        
        internal static string fail_msg_401 {
            get {
                return ResourceManager.GetString("fail_msg_401", resourceCulture);
            }
        }
        
        internal static string fail_msg_403 {
            get {
                return ResourceManager.GetString("fail_msg_403", resourceCulture);
            }
        }
        
        internal static string fail_msg_500 {
            get {
                return ResourceManager.GetString("fail_msg_500", resourceCulture);
            }
        }
        
        internal static string fail_msg_connection_exception {
            get {
                return ResourceManager.GetString("fail_msg_connection_exception", resourceCulture);
            }
        }
        
        internal static string feedback {
            get {
                return ResourceManager.GetString("feedback", resourceCulture);
            }
        }
        
        internal static string fido_login {
            get {
                return ResourceManager.GetString("fido_login", resourceCulture);
            }
        }
        
        internal static string get_verify_code {
            get {
                return ResourceManager.GetString("get_verify_code", resourceCulture);
            }
        }
        
        internal static string gpmc {
            get {
                return ResourceManager.GetString("gpmc", resourceCulture);
            }
        }
        
        internal static string has_been_setup_passwordless_login {
            get {
                return ResourceManager.GetString("has_been_setup_passwordless_login", resourceCulture);
            }
        }
        
        internal static string has_got_info_msg {
            get {
                return ResourceManager.GetString("has_got_info_msg", resourceCulture);
            }
        }
        
        internal static string has_login_msg {
            get {
                return ResourceManager.GetString("has_login_msg", resourceCulture);
            }
        }
        
        internal static string has_not_been_setup_passwordless_login {
            get {
                return ResourceManager.GetString("has_not_been_setup_passwordless_login", resourceCulture);
            }
        }
        
        internal static string has_not_been_setup_passwordless_login_message {
            get {
                return ResourceManager.GetString("has_not_been_setup_passwordless_login_message", resourceCulture);
            }
        }
        
        internal static string hrga {
            get {
                return ResourceManager.GetString("hrga", resourceCulture);
            }
        }
        
        internal static string information {
            get {
                return ResourceManager.GetString("information", resourceCulture);
            }
        }
        
        internal static string install {
            get {
                return ResourceManager.GetString("install", resourceCulture);
            }
        }
        
        internal static string install_message {
            get {
                return ResourceManager.GetString("install_message", resourceCulture);
            }
        }
        
        internal static string installation {
            get {
                return ResourceManager.GetString("installation", resourceCulture);
            }
        }
        
        internal static string installed_apps {
            get {
                return ResourceManager.GetString("installed_apps", resourceCulture);
            }
        }
        
        internal static string ios_min_version {
            get {
                return ResourceManager.GetString("ios_min_version", resourceCulture);
            }
        }
        
        internal static string ios_version {
            get {
                return ResourceManager.GetString("ios_version", resourceCulture);
            }
        }
        
        internal static string last_data {
            get {
                return ResourceManager.GetString("last_data", resourceCulture);
            }
        }
        
        internal static string launch {
            get {
                return ResourceManager.GetString("launch", resourceCulture);
            }
        }
        
        internal static string login {
            get {
                return ResourceManager.GetString("login", resourceCulture);
            }
        }
        
        internal static string login_fail {
            get {
                return ResourceManager.GetString("login_fail", resourceCulture);
            }
        }
        
        internal static string login_msg {
            get {
                return ResourceManager.GetString("login_msg", resourceCulture);
            }
        }
        
        internal static string login_now {
            get {
                return ResourceManager.GetString("login_now", resourceCulture);
            }
        }
        
        internal static string login_success {
            get {
                return ResourceManager.GetString("login_success", resourceCulture);
            }
        }
        
        internal static string logout {
            get {
                return ResourceManager.GetString("logout", resourceCulture);
            }
        }
        
        internal static string mis {
            get {
                return ResourceManager.GetString("mis", resourceCulture);
            }
        }
        
        internal static string more {
            get {
                return ResourceManager.GetString("more", resourceCulture);
            }
        }
        
        internal static string my_favourite {
            get {
                return ResourceManager.GetString("my_favourite", resourceCulture);
            }
        }
        
        internal static string need_permission {
            get {
                return ResourceManager.GetString("need_permission", resourceCulture);
            }
        }
        
        internal static string need_permission2 {
            get {
                return ResourceManager.GetString("need_permission2", resourceCulture);
            }
        }
        
        internal static string need_permission3 {
            get {
                return ResourceManager.GetString("need_permission3", resourceCulture);
            }
        }
        
        internal static string new_function {
            get {
                return ResourceManager.GetString("new_function", resourceCulture);
            }
        }
        
        internal static string next_step {
            get {
                return ResourceManager.GetString("next_step", resourceCulture);
            }
        }
        
        internal static string no {
            get {
                return ResourceManager.GetString("no", resourceCulture);
            }
        }
        
        internal static string no_app {
            get {
                return ResourceManager.GetString("no_app", resourceCulture);
            }
        }
        
        internal static string no_chat_room {
            get {
                return ResourceManager.GetString("no_chat_room", resourceCulture);
            }
        }
        
        internal static string no_credentialId_data {
            get {
                return ResourceManager.GetString("no_credentialId_data", resourceCulture);
            }
        }
        
        internal static string no_read_message_toast {
            get {
                return ResourceManager.GetString("no_read_message_toast", resourceCulture);
            }
        }
        
        internal static string no_wifi {
            get {
                return ResourceManager.GetString("no_wifi", resourceCulture);
            }
        }
        
        internal static string not_installed_apps {
            get {
                return ResourceManager.GetString("not_installed_apps", resourceCulture);
            }
        }
        
        internal static string other {
            get {
                return ResourceManager.GetString("other", resourceCulture);
            }
        }
        
        internal static string passcode_not_set {
            get {
                return ResourceManager.GetString("passcode_not_set", resourceCulture);
            }
        }
        
        internal static string passcode_not_set2 {
            get {
                return ResourceManager.GetString("passcode_not_set2", resourceCulture);
            }
        }
        
        internal static string please_enter_feedback {
            get {
                return ResourceManager.GetString("please_enter_feedback", resourceCulture);
            }
        }
        
        internal static string please_retry {
            get {
                return ResourceManager.GetString("please_retry", resourceCulture);
            }
        }
        
        internal static string pmrd {
            get {
                return ResourceManager.GetString("pmrd", resourceCulture);
            }
        }
        
        internal static string preview {
            get {
                return ResourceManager.GetString("preview", resourceCulture);
            }
        }
        
        internal static string qm {
            get {
                return ResourceManager.GetString("qm", resourceCulture);
            }
        }
        
        internal static string register_fido {
            get {
                return ResourceManager.GetString("register_fido", resourceCulture);
            }
        }
        
        internal static string register_success {
            get {
                return ResourceManager.GetString("register_success", resourceCulture);
            }
        }
        
        internal static string relogin {
            get {
                return ResourceManager.GetString("relogin", resourceCulture);
            }
        }
        
        internal static string reply {
            get {
                return ResourceManager.GetString("reply", resourceCulture);
            }
        }
        
        internal static string retry {
            get {
                return ResourceManager.GetString("retry", resourceCulture);
            }
        }
        
        internal static string retry_send_message {
            get {
                return ResourceManager.GetString("retry_send_message", resourceCulture);
            }
        }
        
        internal static string set_vertify_site {
            get {
                return ResourceManager.GetString("set_vertify_site", resourceCulture);
            }
        }
        
        internal static string supply {
            get {
                return ResourceManager.GetString("supply", resourceCulture);
            }
        }
        
        internal static string support_device {
            get {
                return ResourceManager.GetString("support_device", resourceCulture);
            }
        }
        
        internal static string support_language {
            get {
                return ResourceManager.GetString("support_language", resourceCulture);
            }
        }
        
        internal static string sure_login_by {
            get {
                return ResourceManager.GetString("sure_login_by", resourceCulture);
            }
        }
        
        internal static string tip {
            get {
                return ResourceManager.GetString("tip", resourceCulture);
            }
        }
        
        internal static string tip1 {
            get {
                return ResourceManager.GetString("tip1", resourceCulture);
            }
        }
        
        internal static string tip1dl {
            get {
                return ResourceManager.GetString("tip1dl", resourceCulture);
            }
        }
        
        internal static string tip2 {
            get {
                return ResourceManager.GetString("tip2", resourceCulture);
            }
        }
        
        internal static string today {
            get {
                return ResourceManager.GetString("today", resourceCulture);
            }
        }
        
        internal static string update {
            get {
                return ResourceManager.GetString("update", resourceCulture);
            }
        }
        
        internal static string update_time {
            get {
                return ResourceManager.GetString("update_time", resourceCulture);
            }
        }
        
        internal static string updated_apps {
            get {
                return ResourceManager.GetString("updated_apps", resourceCulture);
            }
        }
        
        internal static string user {
            get {
                return ResourceManager.GetString("user", resourceCulture);
            }
        }
        
        internal static string user_data {
            get {
                return ResourceManager.GetString("user_data", resourceCulture);
            }
        }
        
        internal static string user_name {
            get {
                return ResourceManager.GetString("user_name", resourceCulture);
            }
        }
        
        internal static string user_not_found {
            get {
                return ResourceManager.GetString("user_not_found", resourceCulture);
            }
        }
        
        internal static string verify_code_message {
            get {
                return ResourceManager.GetString("verify_code_message", resourceCulture);
            }
        }
        
        internal static string verify_fail {
            get {
                return ResourceManager.GetString("verify_fail", resourceCulture);
            }
        }
        
        internal static string verify_region {
            get {
                return ResourceManager.GetString("verify_region", resourceCulture);
            }
        }
        
        internal static string version_record {
            get {
                return ResourceManager.GetString("version_record", resourceCulture);
            }
        }
        
        internal static string wait_for_update {
            get {
                return ResourceManager.GetString("wait_for_update", resourceCulture);
            }
        }
        
        internal static string wait_update {
            get {
                return ResourceManager.GetString("wait_update", resourceCulture);
            }
        }
        
        internal static string web_login_success {
            get {
                return ResourceManager.GetString("web_login_success", resourceCulture);
            }
        }
        
        internal static string without_server_msg {
            get {
                return ResourceManager.GetString("without_server_msg", resourceCulture);
            }
        }
        
        internal static string without_server_title {
            get {
                return ResourceManager.GetString("without_server_title", resourceCulture);
            }
        }
        
        internal static string yes {
            get {
                return ResourceManager.GetString("yes", resourceCulture);
            }
        }
        
        internal static string yesterday {
            get {
                return ResourceManager.GetString("yesterday", resourceCulture);
            }
        }
        
        internal static string your_mobile_operating_system_version_is_lower_than {
            get {
                return ResourceManager.GetString("your_mobile_operating_system_version_is_lower_than", resourceCulture);
            }
        }
    }
}
