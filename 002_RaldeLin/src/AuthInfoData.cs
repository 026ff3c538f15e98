/*
 * Groups the shared CommonData with one app's AppData tokens in a single object.
 */
namespace RaldeLin
{
    //登入資料與APP token
    public class AuthInfoData
    {
        public CommonData commonData { get; set; }
        public AppData appData { get; set; }
    }
}
