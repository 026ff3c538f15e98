/*
 * Holds one app's record as received from the service, plus a few fields used only by the UI
 * layer, and derives from NotifyPropertyChanged so bound views can observe it. Only app_version
 * and buttonType raise change notifications in their setters; every other property is a plain
 * auto-property, so changing it after binding does not refresh the view. Screenshots appear twice:
 * as three fixed path strings and as the screens list of ScreenData, whose entries also carry
 * width and height.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace RaldeLin
{
    //APP DATA Model
    public class GALRERIAAppData : NotifyPropertyChanged
    {
        #region Api 4.0.2
        public string app_id { get; set; }
        public string app_name { get; set; }
        public string app_other_name { get; set; }
        string _app_version;
        public string app_version
        {
            get
            {
                return _app_version;
            }
            set
            {
                _app_version = value;
                // The name string must match the property name exactly, or views bound to
                // app_version will not update.
                OnPropertyChanged("app_version");
            }
        }
        public string icon_path { get; set; }
        public string file_path { get; set; }
        public string package_name { get; set; }
        public string bundle_id { get; set; }
        public string redirect_uri { get; set; }
        public string app_content { get; set; }
        public string app_owner_empno { get; set; }
        public string owner_name { get; set; }
        public string owner_mail { get; set; }
        public string owner_tel { get; set; }
        public string screen1_path { get; set; }
        public string screen2_path { get; set; }
        public string screen3_path { get; set; }
        public string os_min_version { get; set; }
        public string os_min_version_value { get; set; }
        public string app_version_history { get; set; }
        public int category { get; set; }
        public int target { get; set; }
        public int installedCount { get; set; }
        public string update_time { get; set; }
        public List<CommentData> comments { get; set; }
        #endregion

        #region UI clas
        int _buttonType;
        public int buttonType
        {
            get
            {
                return _buttonType;
            }
            set
            {
                // The field is stored before the notification is raised, so handlers that read
                // buttonType during the event see the new value.
                _buttonType = value;
                OnPropertyChanged("buttonType");
            }
        }
        public string update { get; set; }
        public string launch { get; set; }
        public string install { get; set; }
        #endregion

        //new property
        public string app_size { get; set; }
        public string support_language { get; set; }
        public string support_device { get; set; }

        public List<ScreenData> screens { get; set; }
    }

    public class ScreenData
    {
        public string url { get; set; }
        public int width { get; set; }
        public int height { get; set; }
    }
}
