namespace RaldeLin
{
    //app升級資料model
    public class INXAPPVersion
    {
        //code 
        public int code { get; set; }
        //api回傳結果描述，暫時為空字符窗
        public string message { get; set; }
        //APP最新版本號
        public string maxVersion { get; set; }
        //最新版本號的下載網址，下載完成後可以直接呼叫進行升級
        public string url { get; set; }
    }
}
