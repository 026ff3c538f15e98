/*
 * Holds the package name and version name of one app, both kept as strings.
 */
namespace RaldeLin
{
    //裝置上已安裝的APP
    public class AppInfoData
    {
        public string versionName { get; set; }
        public string packageName { get; set; }
    }
}
