/*
 * One version history entry: the version string, its history text and the upload time, all kept as
 * strings.
 */
namespace RaldeLin
{
    //版本紀錄
    public class AppVersionInfo
    {
        public string app_version { get; set; }
        public string history { get; set; }
        public string upload_time { get; set; }
    }
}
