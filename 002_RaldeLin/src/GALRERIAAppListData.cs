/*
 * List-response wrapper like the single-app detail type, except that data holds a list of
 * GALRERIAAppData.
 */
using System.Collections.Generic;

namespace RaldeLin
{
    public class GALRERIAAppListData
    {
        public int code { get; set; }
        public string message { get; set; }
        public string mapp_current_version { get; set; }
        public List<GALRERIAAppData> data { get; set; }
    }
}
