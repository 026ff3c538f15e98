namespace RaldeLin
{
    //已記錄安裝的APP
    public class InstalledData
    {
        /// <summary>
        /// Stored as a JSON list, keyed by appId when read back.
        /// </summary>
        public string appId { get; set; }
        public string appName { get; set; }
        public string versionName { get; set; }
        public string packageName { get; set; }
        public string bundleId { get; set; }
    }
}
