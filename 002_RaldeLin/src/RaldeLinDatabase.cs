using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;

namespace RaldeLin
{
    /// <summary>
    /// Local store of one employee in one status ("dev"/"prod"): log, talk rooms, talk messages
    /// and failed pushes. The app and the push receiver open their own instances on the same file.
    /// </summary>
    public class RaldeLinDatabase
    {
        /// <summary>
        /// Talk messages are read in pages of this size, newest first.
        /// </summary>
        const int PageSize = 20;

        readonly SQLiteConnection database;

        public RaldeLinDatabase(string empNo) : this(empNo, App.status)
        {
        }

        /// <summary>
        /// The file lies in the user's local application data folder and is named after empNo and
        /// status, so every instance for the same pair shares it.
        /// </summary>
        public RaldeLinDatabase(string empNo, string status)
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            string path = Path.Combine(folder, empNo + "_" + status + ".db3");
            database = new SQLiteConnection(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex);
            database.CreateTable<LogData>();
            database.CreateTable<TalkRoomData>();
            database.CreateTable<TalkMessageData>();
            database.CreateTable<ErrorData>();
        }

        public IEnumerable<LogData> GetLog()
        {
            return database.Table<LogData>().ToList();
        }

        public void InsertLog(LogData logData)
        {
            database.Insert(logData);
        }

        public void DeleteAllLog()
        {
            database.DeleteAll<LogData>();
        }

        public List<TalkRoomData> GetTalkRoomList()
        {
            return database.Table<TalkRoomData>().ToList();
        }

        /// <summary>
        /// Null when the room is not stored.
        /// </summary>
        public TalkRoomData GetTalkRoomByRoomId(string roomId)
        {
            return database.Find<TalkRoomData>(roomId);
        }

        /// <summary>
        /// A room fetched again replaces the stored row with the same room_id.
        /// </summary>
        public void InsertTalkRoom(TalkRoomData talkRoomData)
        {
            database.InsertOrReplace(talkRoomData);
        }

        public void UpdateTalkRoom(TalkRoomData talkRoomData)
        {
            database.Update(talkRoomData);
        }

        /// <summary>
        /// The newest page of the room, ordered by _id descending; the last row's _id is the cursor
        /// for the next page.
        /// </summary>
        public List<TalkMessageData> GetTalkMessages(string roomId)
        {
            return database.Table<TalkMessageData>()
                .Where(x => x.room_id == roomId)
                .OrderByDescending(x => x._id)
                .Take(PageSize)
                .ToList();
        }

        /// <summary>
        /// The page of rows older than beforeId, in the same order as the newest page.
        /// </summary>
        public List<TalkMessageData> GetTalkMessages(string roomId, int beforeId)
        {
            return database.Table<TalkMessageData>()
                .Where(x => x.room_id == roomId && x._id < beforeId)
                .OrderByDescending(x => x._id)
                .Take(PageSize)
                .ToList();
        }

        /// <summary>
        /// Looks the message up by the server's message_id; null when it is not stored.
        /// </summary>
        public TalkMessageData GetTalkMessage(string roomId, int messageId)
        {
            return database.Table<TalkMessageData>()
                .Where(x => x.room_id == roomId && x.message_id == messageId)
                .FirstOrDefault();
        }

        /// <summary>
        /// Sets the new _id on the given object.
        /// </summary>
        public void InsertTalkMessage(TalkMessageData talkMessageData)
        {
            database.Insert(talkMessageData);
        }

        public void UpdateTalkMessage(TalkMessageData talkMessageData)
        {
            database.Update(talkMessageData);
        }

        public void DeleteTalkMessage(TalkMessageData talkMessageData)
        {
            database.Delete(talkMessageData);
        }

        public void InsertError(ErrorData errorData)
        {
            database.Insert(errorData);
        }

        public void DeleteError(ErrorData errorData)
        {
            database.Delete(errorData);
        }
    }
}
