namespace RaldeLin
{
    /// <summary>
    /// Response wrapper for a single app; data holds one GALRERIAAppData, or null when absent.
    /// </summary>
    public class GALRERIAAppDetailData
    {
        public int code { get; set; }
        public string message { get; set; }
        public string mapp_current_version { get; set; }
        public GALRERIAAppData data { get; set; }
    }
}
