using System.Collections.Generic;

namespace RaldeLin
{
    /// <summary>
    /// Response carrying the version history in data.
    /// </summary>
    public class AppVersionInfoResponseData : ResponseData
    {
        public List<AppVersionInfo> data { get; set; }
    }
}
