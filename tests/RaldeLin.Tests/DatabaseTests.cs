using System;
using System.IO;
using System.Linq;
using RaldeLin;
using Xunit;

namespace RaldeLin.Tests
{
    /// <summary>
    /// The store lives under LocalApplicationData, which these tests point at a temp folder
    /// through XDG_DATA_HOME, so they run alone.
    /// </summary>
    [CollectionDefinition("Database", DisableParallelization = true)]
    public class DatabaseCollection
    {
    }

    [Collection("Database")]
    public class DatabaseTests : IDisposable
    {
        readonly string oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly string folder = Path.Combine(Path.GetTempPath(), "raldelin-db-" + Guid.NewGuid().ToString("N"));

        public DatabaseTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldDataHome);
            Directory.Delete(folder, true);
        }

        static TalkMessageData Message(string roomId, int messageId)
        {
            return new TalkMessageData { room_id = roomId, message_id = messageId, message = "m" + messageId, create_by = "A(1)", create_time = 1000 + messageId };
        }

        [Fact]
        public void MessagesComeInPagesOfTwentyNewestFirstBeforeTheCursor()
        {
            var database = new RaldeLinDatabase("E1", "prod");
            for (int i = 1; i <= 25; i++)
            {
                database.InsertTalkMessage(Message("R1", i));
                database.InsertTalkMessage(Message("R2", 100 + i));
            }

            var newest = database.GetTalkMessages("R1");
            Assert.Equal(Enumerable.Range(6, 20).Reverse(), newest.Select(x => x.message_id));

            var older = database.GetTalkMessages("R1", newest[newest.Count - 1]._id);
            Assert.Equal(new[] { 5, 4, 3, 2, 1 }, older.Select(x => x.message_id));
            Assert.Empty(database.GetTalkMessages("R1", older[older.Count - 1]._id));
        }

        [Fact]
        public void InsertedMessageGetsItsIdAndIsFoundByServerId()
        {
            var database = new RaldeLinDatabase("E2", "prod");
            var first = Message("R1", 7);
            var second = Message("R1", 8);
            database.InsertTalkMessage(first);
            database.InsertTalkMessage(second);

            Assert.True(first._id > 0);
            Assert.True(second._id > first._id);
            Assert.Equal(second._id, database.GetTalkMessage("R1", 8)._id);
            Assert.Null(database.GetTalkMessage("R2", 8));
        }

        [Fact]
        public void AppAndPushConstructorsOpenTheSameStore()
        {
            var app = new RaldeLinDatabase("E3");
            app.InsertTalkRoom(new TalkRoomData { room_id = "R9", room_name = "Room" });

            Assert.Equal("Room", new RaldeLinDatabase("E3", App.status).GetTalkRoomByRoomId("R9").room_name);
            Assert.Null(new RaldeLinDatabase("E3", "dev").GetTalkRoomByRoomId("R9"));
            Assert.Null(new RaldeLinDatabase("E4", App.status).GetTalkRoomByRoomId("R9"));
        }
    }
}
