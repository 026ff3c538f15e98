namespace RaldeLin
{
    //單一APP的token資料
    public class AppData
    {
        /// <summary>
        /// Stored in a JSON map keyed by appid; the tokens are read back as access_token and
        /// refresh_token.
        /// </summary>
        public string appid { get; set; }
        public string access_token { get; set; }
        public string refresh_token { get; set; }
    }
}
