/*
 * Tests server pushes reaching the signed-in app: talk messages, app-update notices and comment
 * replies, plus the room list and room screens they open. A test signs in and waits until the
 * server reports the device listening. It then triggers a push on the server and waits for the
 * notification shade, the local database (App.Database) or the screen to show the result. xUnit
 * makes a new instance for each test and disposes it afterward. The constructor snapshots the
 * server's apps, installs, comment replies and room messages, and Dispose writes them back, so
 * every test starts from the same server data. Helpers find notifications by tag, read the open
 * room's rows, and tap images, rooms and Back on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using Android.App;
using CompanyServer;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;
using static RaldeLin.Tests.AppHarness;

namespace RaldeLin.Tests
{
    /// <summary>
    /// Pushes from the server stand-in through its broker to the signed-in app: talk messages,
    /// app updates and comment replies, and the talk rooms they lead to.
    /// </summary>
    [Collection("App")]
    public class PushTests : IDisposable
    {
        /// <summary>
        /// This app id is used both as the notification tag for app pushes and as the filter for
        /// installs and main-list entries.
        /// </summary>
        const string WINGHR = "KaYwqPna2We";

        /// <summary>
        /// The apps are deep-cloned, so changes a test makes to the server's JObjects cannot reach
        /// the snapshot. The other three fields are copies of the lists, and their elements are
        /// shared with the server.
        /// </summary>
        readonly List<JObject> apps;
        readonly List<Install> installs;
        readonly List<List<Comment>> replies;
        readonly List<List<Message>> messages;

        /// <summary>
        /// The server lives as long as the test process: what a test here changes of it (app
        /// versions, installs, replies, talk messages) is put back afterwards.
        /// </summary>
        public PushTests()
        {
            (apps, installs, replies, messages) = Server.Read(s => (s.Apps.Select(a => (JObject)a.DeepClone()).ToList(), s.Installs.ToList(),
                s.Comments.Select(c => c.replys.ToList()).ToList(), s.Rooms.Select(r => r.messages.ToList()).ToList()));
        }

        /// <summary>
        /// Restores the snapshot. The apps and installs lists are cleared and refilled in place.
        /// </summary>
        public void Dispose()
        {
            // The lambda returns 0 only because Read is called here for its side effects, and the
            // result is discarded.
            Server.Read(s =>
            {
                s.Apps.Clear();
                s.Apps.AddRange(apps);
                s.Installs.Clear();
                s.Installs.AddRange(installs);
                for (int i = 0; i < replies.Count; i++)
                {
                    // Replies and messages go back by position. This assumes no test adds, removes
                    // or reorders comments or rooms, and changes only their lists.
                    s.Comments[i].replys = replies[i];
                }
                for (int i = 0; i < messages.Count; i++)
                {
                    s.Rooms[i].messages = messages[i];
                }
                return 0;
            });
        }

        /// <summary>
        /// A first sign-in; returns once the broker has the device listening, as it must within
        /// 5 s of the main page appearing.
        /// </summary>
        static MainPage SignedIn(string empNo = "E0001")
        {
            // The returned main page lets callers read its list. The wait on IsListening stops a
            // push from being sent before the device can receive it.
            var main = SignIn(empNo);
            WaitFor(() => Server.IsListening(empNo));
            return main;
        }

        /// <summary>
        /// The notification in the shade with this tag (a room or app id), null if none.
        /// </summary>
        static Notification Notice(string tag)
        {
            // Reads while holding the Notifications list's monitor, so a writer that locks the
            // same list cannot change it during the scan.
            lock (AndroidDevice.Notifications)
            {
                return AndroidDevice.Notifications.FirstOrDefault(n => n.Tag == tag);
            }
        }

        /// <summary>
        /// The other party writes these messages to the room, one by one; returns once the last
        /// one is on the device.
        /// </summary>
        static void Talk(string roomId, string fromEmpNo, params string[] texts)
        {
            foreach (string text in texts)
            {
                // The room's absence is checked before sending, because the send itself creates
                // the room locally.
                bool isNewRoom = App.Database.GetTalkRoomByRoomId(roomId) == null;
                Server.SendTalkMessage(roomId, fromEmpNo, text);
                // Messages coming while the room is fetched would each fetch it again.
                if (isNewRoom)
                {
                    // For a new room, each message is awaited before the next one is sent.
                    WaitFor(() => App.Database.GetTalkRoomByRoomId(roomId)?.last_message == text);
                }
            }
            // Waits for the last text to become the room's last message. texts must hold at least
            // one message, since Last() throws on an empty array.
            WaitFor(() => App.Database.GetTalkRoomByRoomId(roomId)?.last_message == texts.Last());
        }

        /// <summary>
        /// The main list's entries of the app (null while the list is being built).
        /// </summary>
        static List<GALRERIAAppData> ListEntries(MainPage main, string appId)
        {
            try
            {
                // Flattens the detail view model's page data, then its groups, then the apps in
                // them, keeping those with this app id.
                var entries = ((MainDetailViewModel)main.FindByName<BasePage>("Detail").BindingContext).PageDatas.SelectMany(p => p.data).SelectMany(g => g).Where(a => a.app_id == appId).ToList();
                // An empty match is turned into null too, so callers treat "no entries yet" the
                // same as a list still being built.
                return entries.Count > 0 ? entries : null;
            }
            catch (Exception e) when (e is NullReferenceException || e is ArgumentNullException || e is InvalidOperationException)
            {
                return null;
            }
        }

        static TalkRoomPage OpenFromNotification(string roomId)
        {
            // Waits for the room's notification, taps it, then waits until the talk room page is
            // showing.
            AndroidDevice.Tap(WaitFor(() => Notice(roomId)));
            return WaitFor(() => Screen as TalkRoomPage);
        }

        /// <summary>
        /// The rows of the talk room on screen (read again while a push is adding one).
        /// </summary>
        static List<TalkMessageData> Rows()
        {
            return WaitFor(() =>
            {
                try
                {
                    // Enumerating a list while a push adds a row throws InvalidOperationException.
                    // Returning null lets WaitFor read the rows again.
                    return Find<TalkRoomListView>("listView").ItemsSource.Cast<TalkMessageData>().ToList();
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            });
        }

        /// <summary>
        /// The user taps the one room of the list.
        /// </summary>
        static void TapRoom(ListView list)
        {
            // The list must hold exactly one TalkRoomData, since Single throws otherwise. The
            // index comes from the full ItemsSource, so any non-room entries are counted in the
            // position. The tap is sent on the main thread.
            AndroidDevice.RunOnMainSync(() => list.NotifyRowTapped(list.ItemsSource.Cast<object>().ToList().IndexOf(list.ItemsSource.Cast<TalkRoomData>().Single()), null));
        }

        /// <summary>
        /// The user taps the image showing this file (the send button, a message's error mark).
        /// </summary>
        static void TapImage(string file, Func<Image, bool> which = null)
        {
            // Last picks the final matching image in ScreenElements order, and which narrows the
            // choice when several images show the file. Last throws if nothing matches.
            var image = AndroidDevice.ScreenElements().OfType<Image>().Last(i => (i.Source as FileImageSource)?.File == file && (which == null || which(i)));
            AndroidDevice.RunOnMainSync(() => image.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(image));
        }

        static void Back()
        {
            // Simulates the hardware back button on whatever page is current.
            AndroidDevice.RunOnMainSync(() => Application.Current.MainPage.SendBackButtonPressed());
        }

        static Room ServerRoom(string roomId)
        {
            // Reads the server's copy of the room. First throws if the room id is unknown.
            return Server.Read(s => s.Rooms.First(r => r.room_id == roomId));
        }

        [Fact]
        public void TalkMessageRightAfterFirstSignInIsStoredNotifiedAndCounted()
        {
            SignedIn();
            // The message is sent right after the first sign-in, before anything has been opened.
            Server.SendTalkMessage("R001", "E9001", "Which build is it?");

            var notification = WaitFor(() => Notice("R001"));
            Assert.Equal("WingHR", notification.Title);
            // The notification text is "Name(staff number):" followed by the message.
            Assert.Equal("Dev Chen(E9001):Which build is it?", notification.Text);
            var room = App.Database.GetTalkRoomByRoomId("R001");
            Assert.Equal("Which build is it?", room.last_message);
            Assert.Equal(1, room.no_read_count);
            // The push service's unread count is awaited rather than asserted, because the
            // database already shows 1 while the service count may still be catching up.
            WaitFor(() => DependencyService.Get<IPush>().GetNoReadCount() == 1);
        }

        [Fact]
        public void TalkMessageWhileTheAppIsKilledIsNotifiedWhenItsJobBringsItBack()
        {
            SignedIn();
            // After the kill the server must stop seeing the device, so the message is sent while
            // the app is gone. The scheduled jobs then start it again, and the notification gets
            // 10 s to appear.
            AndroidDevice.Kill();
            WaitFor(() => !Server.IsListening("E0001"));
            Server.SendTalkMessage("R001", "E9001", "Sent while you were away.");
            AndroidDevice.RunScheduledJobs();

            Assert.Equal("Dev Chen(E9001):Sent while you were away.", WaitFor(() => Notice("R001"), 10000).Text);
            OpenFromNotification("R001");
            Assert.Contains(Rows(), r => r.message == "Sent while you were away.");
        }

        [Fact]
        public void NotificationOpensRoomThroughListWhichShowsLastMessageTimeAndCount()
        {
            SignedIn();
            Talk("R001", "E9001", "Please update.");
            var roomPage = OpenFromNotification("R001");
            Assert.Equal("WingHR", roomPage.Title);
            // The notification opens the room with the room list directly beneath it on the
            // navigation stack, so Back leads to the list.
            Assert.IsType<TalkRoomListPage>(roomPage.Navigation.NavigationStack[roomPage.Navigation.NavigationStack.Count - 2]);

            Back();
            WaitFor(() => Screen is TalkRoomListPage);
            Talk("R001", "E9001", "Tap here.");
            // create_time is in Unix milliseconds. The list shows it as local HH:mm next to the
            // last message and an unread count of 1.
            long time = ServerRoom("R001").messages.Last().create_time;
            WaitFor(() => FindText("Tap here.") != null && FindText("1") != null);
            Assert.NotNull(FindText(DateTimeOffset.FromUnixTimeMilliseconds(time).LocalDateTime.ToString("HH:mm")));

            var list = Find<ListView>("listView");
            TapRoom(list);
            WaitFor(() => Screen is TalkRoomPage);
            // Opening the room resets its unread count in both the database and the push service,
            // and clears its notification.
            Assert.Equal(0, App.Database.GetTalkRoomByRoomId("R001").no_read_count);
            Assert.Equal(0, DependencyService.Get<IPush>().GetNoReadCount());
            Assert.Null(Notice("R001"));
        }

        [Fact]
        public void RoomShowsDateRowUnreadMarkerAndPullsOlderMessagesTwentyAtATime()
        {
            SignedIn();
            Talk("R001", "E9001", Enumerable.Range(1, 30).Select(i => "m" + i).ToArray());
            OpenFromNotification("R001");
            var rows = Rows();
            // With all 30 messages unread, the room opens with a date row followed by all 30
            // texts.
            Assert.Equal(Text("today"), rows[0].message);
            Assert.Equal(TalkMessageData.MessageType_Date, rows[0].message_type);
            Assert.Equal(30, rows.Count(r => r.message_type == TalkMessageData.MessageType_Text));

            Back();
            Talk("R001", "E9001", Enumerable.Range(31, 12).Select(i => "m" + i).ToArray());
            var list = WaitFor(() => Screen as TalkRoomListPage).FindByName<ListView>("listView");
            WaitFor(() => FindText("m42") != null);
            TapRoom(list);
            WaitFor(() => Screen is TalkRoomPage);
            rows = Rows();
            // With 12 new messages, m31 to m42, the room opens on 20 messages: m23 to m30 at rows
            // 0 to 7, the unread marker at row 8, and m31 to m42 at rows 9 to 20, giving 21 rows
            // and no date row.
            Assert.Equal(new[] { "m23", "m30", Text("no_read_message_toast"), "m31", "m42" }, new[] { 0, 7, 8, 9, 20 }.Select(i => rows[i].message));
            Assert.Equal(21, rows.Count);

            var talkList = Find<TalkRoomListView>("listView");
            // A pull-to-refresh adds the 20 older messages m3 to m22, so 21 + 20 = 41 rows with m3
            // first, and more remain.
            AndroidDevice.RunOnMainSync(((IListViewController)talkList).SendRefreshing);
            Assert.Equal(41, Rows().Count);
            Assert.Equal("m3", Rows()[0].message);
            Assert.True(talkList.IsPullToRefreshEnabled);
            // The second pull finds only m1 and m2, puts the date row above them and disables
            // pull-to-refresh because nothing older is left.
            AndroidDevice.RunOnMainSync(((IListViewController)talkList).SendRefreshing);
            Assert.Equal(new[] { Text("today"), "m1", "m2", "m3" }, Rows().Take(4).Select(r => r.message));
            Assert.False(talkList.IsPullToRefreshEnabled);
        }

        [Fact]
        public void SentMessageAppearsAndServerHoldsItButEmptyOneIsIgnored()
        {
            SignedIn();
            Talk("R001", "E9001", "Can you send a screenshot?");
            OpenFromNotification("R001");
            // The server's count is taken before the sends, to check later that exactly one
            // message was stored.
            int serverCount = ServerRoom("R001").messages.Count;

            Type("Here it is.");
            TapImage("ic_send.png");
            // A row with create_time 0 does not count. The wait needs the sent row to carry a
            // nonzero time.
            WaitFor(() => Rows().Any(r => r.message == "Here it is." && r.create_time != 0));
            Assert.Contains(ServerRoom("R001").messages, m => m.empno == "E0001" && m.message == "Here it is.");
            Assert.NotNull(FindText("Here it is."));

            int rowCount = Rows().Count;
            // An empty text adds no row and nothing on the server, so the server stays at one more
            // than before.
            Type("");
            TapImage("ic_send.png");
            Assert.Equal(rowCount, Rows().Count);
            Assert.Equal(serverCount + 1, ServerRoom("R001").messages.Count);
        }

        [Fact]
        public void FailedSendIsMarkedAndItsMenuResendsOrDeletes()
        {
            SignedIn();
            Talk("R002", "E9002", "Hello from Meeting.");
            OpenFromNotification("R002");

            Type("Is it fixed?");
            TapImage("ic_send.png");
            var alert = WaitFor(() => Alerts().LastOrDefault());
            // In this room the send is refused with an alert, and the row is marked isError.
            Assert.Equal(Text("developer_has_not_used_the_new_app"), alert.Message);
            var sent = Rows().Single(r => r.message == "Is it fixed?");
            WaitFor(() => sent.isError);

            TapImage("ic_refresh.png", i => i.BindingContext == sent);
            var dialog = AndroidDevice.Dialogs.Last();
            // Tapping the row's error mark opens a dialog whose item order retry, delete, cancel
            // fixes the index used below.
            Assert.Equal(new[] { Text("retry_send_message"), Text("delete_message"), Text("cancel") }, dialog.Items);
            // After this first tap the test expects a second alert and the row still in error.
            WaitFor(() => Alerts().Length == 2 && sent.isError);

            // Answer 1 picks delete by its position in the list checked above. The row leaves the
            // screen and the database, and the server never held it.
            AndroidDevice.DialogAnswer = 1;
            TapImage("ic_refresh.png", i => i.BindingContext == sent);
            Assert.DoesNotContain(sent, Rows());
            WaitFor(() => App.Database.GetTalkMessages("R002").All(m => m.message != "Is it fixed?"));
            Assert.DoesNotContain(ServerRoom("R002").messages, m => m.message == "Is it fixed?");
        }

        [Fact]
        public void MessageWhileRoomIsOpenComesAtBottomUnlessScrolledUpAndEditorGrowsToThreeLines()
        {
            SignedIn();
            Talk("R001", "E9001", Enumerable.Range(1, 12).Select(i => "m" + i).ToArray());
            OpenFromNotification("R001");
            var list = Find<TalkRoomListView>("listView");
            // The scroll requests are collected under a lock, because the event is raised on the
            // main thread while the test thread reads the list.
            var scrolledTo = new List<object>();
            list.ScrollToRequested += (sender, e) =>
            {
                lock (scrolledTo)
                {
                    scrolledTo.Add(((ITemplatedItemsListScrollToRequestedEventArgs)e).Item);
                }
            };

            Talk("R001", "E9001", "At the bottom?");
            var row = WaitFor(() => Rows().LastOrDefault(r => r.message == "At the bottom?"));
            // While the room is open, a new message becomes the last row, the list is asked to
            // scroll to it, and no notification is posted.
            Assert.Same(row, Rows().Last());
            WaitFor(() => { lock (scrolledTo) { return scrolledTo.Contains(row); } });
            Assert.Null(Notice("R001"));

            // The user scrolls up: the next message is added below, out of sight.
            var first = Rows()[0];
            AndroidDevice.RunOnMainSync(() => list.ScrollTo(first, ScrollToPosition.Start, true));
            Talk("R001", "E9001", "Still there?");
            WaitFor(() => Rows().Last().message == "Still there?");
            // IsBottom stays false, so the list does not follow the new message.
            Assert.False(list.IsBottom);
            // Back at the bottom, the list follows new messages again.
            var last = Rows().Last();
            AndroidDevice.RunOnMainSync(() => list.ScrollTo(last, ScrollToPosition.MakeVisible, true));
            Assert.True(list.IsBottom);
            Talk("R001", "E9001", "Yes.");
            row = WaitFor(() => Rows().LastOrDefault(r => r.message == "Yes."));
            WaitFor(() => { lock (scrolledTo) { return scrolledTo.Contains(row); } });
            // Scrolled up again after the list followed: it rests away from the bottom.
            AndroidDevice.RunOnMainSync(() => list.ScrollTo(first, ScrollToPosition.Start, true));
            // Scrolling up after following the list leaves it away from the bottom.
            Assert.False(list.IsBottom);

            var editor = Find<TalkRoomEditor>("editor");
            Type("one\ntwo");
            double twoLines = editor.HeightRequest;
            Type("one\ntwo\nthree");
            // The third line adds 20 to the height. A fourth adds nothing, so the editor stops
            // growing at three lines.
            Assert.Equal(twoLines + 20, editor.HeightRequest);
            Type("one\ntwo\nthree\nfour");
            Assert.Equal(twoLines + 20, editor.HeightRequest);
        }

        [Fact]
        public void AppUpdatePushNotifiesAndMainListOffersTheUpdate()
        {
            SignIn();
            // The manifest installs a package at version 2.3.1 whose app.id metadata is this app
            // id. The restart lets the app report the install to the server.
            AndroidDevice.Install("<manifest xmlns:android=\"http://schemas.android.com/apk/res/android\" package=\"com.corp.winghr\" android:versionName=\"2.3.1\">"
                + "<application><meta-data android:name=\"app.id\" android:value=\"" + WINGHR + "\" /><activity android:name=\".Main\"><intent-filter>"
                + "<action android:name=\"android.intent.action.MAIN\" /><category android:name=\"android.intent.category.LAUNCHER\" /></intent-filter></activity></application></manifest>");
            Restart();
            WaitFor(() => Server.IsListening("E0001"), 10000);
            var main = WaitFor(() => Application.Current.MainPage as MainPage);
            WaitFor(() => Server.Read(s => s.Installs.Any(i => i.empno == "E0001" && i.app_id == WINGHR)), 10000);
            // Before the push, every main-list entry for the app has buttonType 1.
            Assert.All(WaitFor(() => ListEntries(main, WINGHR)), a => Assert.Equal(1, a.buttonType));

            // The server returns the staff numbers the push went to.
            Assert.Contains("E0001", Server.PushAppUpdate(WINGHR, "2.4.0", "Dark mode."));

            var notification = WaitFor(() => Notice(WINGHR));
            Assert.Equal("APPStore", notification.Title);
            Assert.Equal(string.Format(Text("can_be_updated"), "WingHR"), notification.Text);
            // After the push, every entry switches to buttonType 0 and shows the new version.
            WaitFor(() => ListEntries(main, WINGHR)?.All(a => a.buttonType == 0 && a.app_version == "2.4.0") == true);
        }

        [Fact]
        public void CommentReplyNotificationOpensTheAppsDetailPage()
        {
            SignedIn("E0002");
            // Replies to the first stored comment written by this staff number.
            Server.ReplyToComment(Server.Read(s => s.Comments.First(c => c.empno == "E0002").comment_id), "It is in 2.4.");

            var notification = WaitFor(() => Notice(WINGHR));
            Assert.Equal("APPStore", notification.Title);
            Assert.StartsWith("WingHR", notification.Text);
            AndroidDevice.Tap(notification);
            // Tapping the notification opens the detail page of the app the comment belongs to.
            Assert.Equal(WINGHR, WaitFor(() => Screen as AppDetailPage).GetAppId());
        }

        [Fact]
        public void LogoutDisconnectsThePushConnection()
        {
            SignedIn();
            TapImage("icon_statusbar_signout.png");
            WaitFor(() => Screen is LoginPage);
            // Signing out makes the server stop seeing the device as listening.
            WaitFor(() => !Server.IsListening("E0001"));
        }

        [Fact]
        public void PushOfAnotherStatusIsIgnored()
        {
            SignedIn();
            // Only the first push is sent under status "dev". The finally block restores "prod"
            // even if the push throws, so later pushes and tests are not affected.
            Server.PushStatus = "dev";
            try
            {
                Server.Push("E0001", 2, new { app_id = "Qm7TzR2pLxA", app_name = "Meeting" });
            }
            finally
            {
                Server.PushStatus = "prod";
            }
            Server.Push("E0001", 2, new { app_id = WINGHR, app_name = "WingHR" });

            // The absence of the earlier push's notice is checked only after the later push's
            // notice has appeared.
            WaitFor(() => Notice(WINGHR));
            Assert.Null(Notice("Qm7TzR2pLxA"));
        }

        [Fact]
        public void MessageOfRoomUnknownToServerIsKeptForRetryWithoutRoomOrNotification()
        {
            SignedIn();
            // Push type 1 carries a talk message for a room the server does not know.
            Server.Push("E0001", 1, new { room_id = "R999", message_id = 999, message = "Lost?", create_by = "Nobody(E9999)", create_time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });

            // Opens the app's own database file, named from the staff number and status, and using
            // var disposes the connection when the test ends.
            using var database = new SQLite.SQLiteConnection(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "E0001_prod.db3"));
            var error = WaitFor(() => database.Table<ErrorData>().FirstOrDefault());
            // The error row records the room and message id, the message itself is kept locally,
            // and no room or notification is created.
            Assert.Equal(("R999", 999), (error.room_id, error.message_id));
            Assert.NotNull(App.Database.GetTalkMessage("R999", 999));
            Assert.Null(App.Database.GetTalkRoomByRoomId("R999"));
            Assert.Null(Notice("R999"));
        }

        [Fact]
        public void UnreadCountIsTheSumOverTheRooms()
        {
            SignedIn();
            Talk("R001", "E9001", "One.", "Two.");
            Talk("R002", "E9002", "Three.");

            // The two messages in one room plus one in the other give 2 + 1 = 3 unread.
            WaitFor(() => DependencyService.Get<IPush>().GetNoReadCount() == 3);
            Restart();
            // After the restart, the count is 3 straight away, with no wait.
            Assert.Equal(3, DependencyService.Get<IPush>().GetNoReadCount());
        }
    }
}
