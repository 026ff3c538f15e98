/*
 * Log row stored through sqlite-net; each insert assigns _id automatically.
 */
using SQLite;
namespace RaldeLin
{
    //db table
    public class LogData
    {
        [PrimaryKey, AutoIncrement]
        public int _id { get; set; }
        public string message { get; set; }
        public string time { get; set; }
    }
}
