/*
 * A chat room record stored as a sqlite-net row keyed by room_id, so two rooms with the same
 * room_id cannot both be inserted. last_message, last_message_time and no_read_count notify bound
 * views when set; the names and the read-position fields do not.
 */
using SQLite;
namespace RaldeLin
{
    //聊天室搜尋到的資料
    public class TalkRoomData : NotifyPropertyChanged
    {
        /// <summary>
        /// The key is a string supplied by the caller, unlike the generated integer keys of the log
        /// and message rows.
        /// </summary>
        [PrimaryKey]
        public string room_id { get; set; }
        public string room_name { get; set; }
        public string app_name { get; set; }
        public string create_by { get; set; }
        string _last_message;
        public string last_message
        {
            get
            {
                return _last_message;
            }
            set
            {
                _last_message = value;
                OnPropertyChanged("last_message");
            }
        }

        long _last_message_time;
        public long last_message_time
        {
            get
            {
                return _last_message_time;
            }
            set
            {
                _last_message_time = value;
                OnPropertyChanged("last_message_time");
            }
        }

        public int last_read_message_id { get; set; }
        public long last_read_message_time { get; set; }

        int _no_read_count;
        public int no_read_count
        {
            get
            {
                return _no_read_count;
            }
            set
            {
                _no_read_count = value;
                OnPropertyChanged("no_read_count");
            }
        }
    }
}
