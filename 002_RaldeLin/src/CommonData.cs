namespace RaldeLin
{
    //裝置登入後共用資料
    public class CommonData
    {
        /// <summary>
        /// Stored as JSON and read back by these exact names, so keep their spelling.
        /// </summary>
        public string empno { get; set; }
        public string comid { get; set; }
        public string devicekey { get; set; }
        public string domainname { get; set; }
        public string downloadurl { get; set; }
        public string name { get; set; }
        public string site { get; set; }
        public string tempAppId { get; set; }
    }
}
