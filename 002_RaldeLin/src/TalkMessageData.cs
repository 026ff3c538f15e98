/*
 * A chat message that is both a sqlite-net table row and a bindable object. _id is the local
 * primary key assigned on insert, separate from message_id. Only message_id, create_time and
 * isError notify bound views when they change.
 */
using Newtonsoft.Json;
using SQLite;
namespace RaldeLin
{
    //聊天室room裡面的字串
    public class TalkMessageData : NotifyPropertyChanged
    {
        public TalkMessageData()
        {

        }

        public const int MessageType_Text = 0;

        public const int MessageType_Date = 100;
        public const int MessageType_NoRead = 101;

        [PrimaryKey, AutoIncrement]
        public int _id { get; set; }

        /// <summary>
        /// -1 is the value until a message_id is assigned, so it marks a message whose message_id
        /// has not been set.
        /// </summary>
        int _message_id = -1;
        public int message_id
        {
            get
            {
                return _message_id;
            }
            set
            {
                _message_id = value;
                OnPropertyChanged("message_id");
            }
        }
        public string room_id { get; set; }
        public string message { get; set; }
        public int message_type { get; set; }
        public string create_by { get; set; }
        long _create_time;
        public long create_time
        {
            get
            {
                return _create_time;
            }
            set
            {
                _create_time = value;
                OnPropertyChanged("create_time");
            }
        }

        bool _isError;
        public bool isError
        {
            get
            {
                return _isError;
            }
            set
            {
                _isError = value;
                OnPropertyChanged("isError");
            }
        }
    }
}
