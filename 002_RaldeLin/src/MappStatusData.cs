/*
 * Plain response shape carrying code, message, the current version string and a boolean display
 * flag.
 */
namespace RaldeLin
{
    //檢查版本狀態 data 
    public class MappStatusData
    {
        public int code { get; set; }
        public string message { get; set; }
        public string mapp_current_version { get; set; }
        public bool display { get; set; }
    }
}
