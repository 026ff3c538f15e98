namespace RaldeLin.Request
{
    /// <summary>
    /// push_data of an app update push: the app and the version now published.
    /// </summary>
    public class AppUpdateData
    {
        public string app_id { get; set; }
        public string app_name { get; set; }
        public string package_name { get; set; }
        public string version { get; set; }
    }
}
