using SQLite;

namespace RaldeLin
{
    //db table: 推播處理失敗待重試
    public class ErrorData
    {
        /// <summary>
        /// SQLite assigns _id on insert, so a row read back can be deleted.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int _id { get; set; }
        public int type { get; set; }
        public string empNo { get; set; }
        public string status { get; set; }
        public string room_id { get; set; }
        public int message_id { get; set; }
    }
}
