namespace RaldeLin
{
    //我的最愛
    public class FavoriteData
    {
        /// <summary>
        /// Stored as a JSON list; the names follow the app list fields they are copied from.
        /// </summary>
        public string app_id { get; set; }
        public string app_name { get; set; }
        public string app_other_name { get; set; }
        public string icon_path { get; set; }
        public string package_name { get; set; }
        public string redirect_uri { get; set; }
        public int category { get; set; }
    }
}
