/*
 * Runs one chat room. It loads the room's stored messages, lays them out oldest to newest with a
 * date row before each day, marks where unread messages begin, and appends new ones from the
 * "RefreshTalkMessage" broadcast or from the user. Outgoing messages are saved locally first,
 * shown, then sent; a reply fills in the server message_id and create_time, while a failure flags
 * the row for resend or delete. Shared state tracks which _id and message_id values are already
 * shown and the first and last dates and messages, and GetTalkMessage resets all of it. A
 * create_time of 0 marks a message the server has not confirmed.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace RaldeLin
{
    public class TalkRoomViewModel : BaseViewModel
    {
        private ObservableCollection<TalkMessageData> _TalkMessageDatas = new ObservableCollection<TalkMessageData>();
        public ObservableCollection<TalkMessageData> TalkMessageDatas
        {
            get
            {
                return _TalkMessageDatas;
            }
            set
            {
                _TalkMessageDatas = value;
                OnPropertyChanged("TalkMessageDatas");
            }
        }

        /// <summary>
        /// Turned off once the oldest stored message is on screen, so pull-to-refresh stops asking
        /// for older pages.
        /// </summary>
        private bool _IsPullToRefreshEnabled = true;
        public bool IsPullToRefreshEnabled
        {
            get
            {
                return _IsPullToRefreshEnabled;
            }
            set
            {
                _IsPullToRefreshEnabled = value;
                OnPropertyChanged("IsPullToRefreshEnabled");
            }
        }

        private bool _IsRefreshing;
        public bool IsRefreshing
        {
            get
            {
                return _IsRefreshing;
            }
            set
            {
                _IsRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        private string _Message;
        public string Message
        {
            get
            {
                return _Message;
            }
            set
            {
                _Message = value;
                OnPropertyChanged("Message");
            }
        }

        public TalkRoomViewModel(TalkRoomPage talkRoomPage, Grid grid, TalkRoomListView listView, TalkRoomEditor editor, TalkRoomData talkRoomData)
        {
            // Shrinks grid row 1 by the keyboard height; for example, listViewHeight 600 and a
            // keyboard of 250 give a row of 350.
            talkRoomPage.getKeyboardHeightDelegate += (height) =>
            {
                grid.RowDefinitions[1].Height = (GridLength)(talkRoomPage.listViewHeight - height);
            };
            editor.hideKeyboardDelegate += () =>
            {
                if (talkRoomPage.hideKeyboardDelegate != null)
                {
                    talkRoomPage.hideKeyboardDelegate();
                }
            };
            // The delegate passes a change in height, which is added to the editor's current
            // height rather than replacing it.
            editor.editorHeightChangeDelegate += (height) =>
            {
                editor.HeightRequest = editor.Height + height;
            };
            this.listView = listView;
            this.editor = editor;
            SetPage(talkRoomPage);
            // History is loaded before the subscription below, so broadcast messages are appended
            // after it and checked against it in setMessage.
            GetTalkMessage(talkRoomData);
            MessagingCenter.Subscribe<App, TalkMessageData>(App.GetApp(), "RefreshTalkMessage", (sender, arg) =>
            {
                // Broadcast messages go to the bottom; isFromMQTT keeps the view from jumping down
                // unless it is already at the bottom.
                setMessage(arg, true, true);
            });
        }
        /// <summary>
        /// Every shown message, keyed by its local _id, so repeats are skipped.
        /// </summary>
        Dictionary<int, TalkMessageData> talkMessageDataMap = new Dictionary<int, TalkMessageData>();
        /// <summary>
        /// Server message_ids already shown, so a row with a new _id but a known message_id is
        /// dropped, such as a broadcast copy of a message this page already sent.
        /// </summary>
        List<int> talkMessageIdMap = new List<int>();
        /// <summary>
        /// Midnight of the oldest day on screen. Its date row is added only when an older message
        /// arrives or the history ends; DateTime.MinValue means unset.
        /// </summary>
        private DateTime firstMessageDate = DateTime.MinValue;
        /// <summary>
        /// Midnight of the newest day shown, so a message from a later day needs a new date row;
        /// DateTime.MinValue means unset.
        /// </summary>
        private DateTime lastMessageDate = DateTime.MinValue;
        private TalkRoomListView listView;
        private TalkRoomEditor editor;
        private TalkRoomData talkRoomData;
        /// <summary>
        /// The top-most message, which loadOldMessage uses as the cursor for paging back.
        /// </summary>
        TalkMessageData firstTalkMessageData;
        /// <summary>
        /// The newest message with a server create_time. Resends are placed right after it, and
        /// onDisappearing writes it back to the room.
        /// </summary>
        TalkMessageData lastTalkMessageData;

        /// <summary>
        /// talkRoomData must already be set, which GetTalkMessage does from the constructor.
        /// </summary>
        public void onAppearing()
        {
            App.roomId = talkRoomData.room_id;
            DependencyService.Get<IPush>().SetRoomId(App.roomId);
            clearNotification();
        }

        public void onDisappearing()
        {
            if (lastTalkMessageData != null)
            {
                talkRoomData.last_message = lastTalkMessageData.message;
                talkRoomData.last_message_time = lastTalkMessageData.create_time;
                talkRoomData.last_read_message_id = lastTalkMessageData.message_id;
                // One past the last message time. getTalkMessageData only checks
                // last_read_message_id when this time is non-zero.
                talkRoomData.last_read_message_time = lastTalkMessageData.create_time + 1;
            }
            talkRoomData.no_read_count = 0;
            // The room is saved before both unread refreshes, so they run after it holds zero
            // unread.
            App.Database.UpdateTalkRoom(talkRoomData);
            DependencyService.Get<IPush>().RefreshNoReadCount();
            MessagingCenter.Send(App.GetApp(), "RefreshNoReadCount");
        }

        /// <summary>
        /// Resets every piece of per-room state before loading, so calling it again switches the
        /// view to the given room.
        /// </summary>
        public async void GetTalkMessage(TalkRoomData talkRoomData)
        {
            this.talkRoomData = talkRoomData;
            SetTitle(talkRoomData.room_name);
            App.roomId = talkRoomData.room_id;
            DependencyService.Get<IPush>().SetRoomId(App.roomId);
            TalkMessageDatas.Clear();
            IsPullToRefreshEnabled = true;
            IsRefreshing = false;
            Message = "";
            talkMessageDataMap.Clear();
            talkMessageIdMap.Clear();
            firstMessageDate = DateTime.MinValue;
            lastMessageDate = DateTime.MinValue;
            firstTalkMessageData = null;
            lastTalkMessageData = null;
            clearNotification();
            List<TalkMessageData> talkMessageDatas = new List<TalkMessageData>();
            // -1 starts from the newest stored messages; getTalkMessageData then pages back until
            // it reaches the last read message.
            getTalkMessageData(talkMessageDatas, -1);
            if (talkMessageDatas.Count != 0)
            {
                // Sorts newest first. Each CompareTo yields -1, 0 or 1, so the doubled create_time
                // term outweighs the _id term and _id only breaks ties. For x at time 200 with _id
                // 5 and y at time 100 with _id 9, -(-1 + 2) is -1 and x comes first. If either
                // time is 0, the order is by _id alone.
                talkMessageDatas.Sort((x, y) =>
                {
                    if (x.create_time == 0 || y.create_time == 0)
                    {
                        return -x._id.CompareTo(y._id);
                    } else
                    {
                        return -(x._id.CompareTo(y._id) + x.create_time.CompareTo(y.create_time) * 2);
                    }
                });
                foreach (TalkMessageData talkMessageData in talkMessageDatas)
                {
                    // Each call inserts at the top, so walking the list newest first leaves the
                    // collection oldest first.
                    setMessage(talkMessageData, false, false);
                }

                // A total that is not a multiple of 20 is taken to mean no older history remains,
                // so the oldest day gets its date row and pull-to-refresh is turned off. For
                // example, 45 messages add the row, while 40 leave it for a later load.
                if (talkMessageDatas.Count != 0 && talkMessageDatas.Count % 20 != 0 && firstMessageDate.CompareTo(DateTime.MinValue) != 0)
                {
                    TalkMessageData dateMessage = getDateMessage(firstMessageDate);
                    TalkMessageDatas.Insert(0, dateMessage);
                    IsPullToRefreshEnabled = false;
                }

                // Runs after all rows, date rows included, are in place, because it works on
                // positions in the collection.
                addNoReadMessage();
            }
        }

        private void clearNotification()
        {
            // Only a notification for this room is cleared; notifications for other rooms stay.
            string notificationRoomId = DependencyService.Get<IRaldeLin>().GetNotificationId();
            if (!string.IsNullOrEmpty(notificationRoomId) && notificationRoomId.Equals(talkRoomData.room_id))
            {
                DependencyService.Get<IPush>().ClearNotification();
            }
        }

        /// <summary>
        /// Collects pages into allTalkMessageDatas, calling itself with the _id of each page's last
        /// row. It stops when a page is empty or contains the last read message_id, which is
        /// checked only when last_read_message_time is non-zero. If that message is never found,
        /// every stored message is read.
        /// </summary>
        private void getTalkMessageData(List<TalkMessageData> allTalkMessageDatas, int id)
        {
            bool isAll = false;
            List<TalkMessageData> talkMessageDatas;
            if (id == -1)
            {
                talkMessageDatas = App.Database.GetTalkMessages(talkRoomData.room_id);
            } else
            {
                talkMessageDatas = App.Database.GetTalkMessages(talkRoomData.room_id, id);
            }
            if (talkMessageDatas.Count == 0)
            {
                isAll = true;
            }
            foreach (TalkMessageData talkMessageData in talkMessageDatas)
            {
                if (talkRoomData.last_read_message_time != 0 && talkMessageData.message_id == talkRoomData.last_read_message_id)
                {
                    isAll = true;
                }
                // A message without a create_time was never confirmed by the server, so it is
                // shown as failed and can be resent.
                if (talkMessageData.create_time == 0)
                {
                    talkMessageData.isError = true;
                }
                allTalkMessageDatas.Add(talkMessageData);
            }
            if (!isAll)
            {
                getTalkMessageData(allTalkMessageDatas, talkMessageDatas[talkMessageDatas.Count - 1]._id);
            }
        }

        private void setMessage(TalkMessageData talkMessageData, bool isAdd, bool isFromMQTT)
        {
            // The _id is registered before the message_id check, so a later call with the same _id
            // is ignored even when this one returns early.
            if (!talkMessageDataMap.ContainsKey(talkMessageData._id))
            {
                talkMessageDataMap.Add(talkMessageData._id, talkMessageData);
                if (talkMessageData.create_time != 0)
                {
                    if (talkMessageIdMap.Contains(talkMessageData.message_id))
                    {
                        return;
                    }
                    talkMessageIdMap.Add(talkMessageData.message_id);
                }
                // Live messages are appended at the bottom; all others are history and go to the
                // top.
                if (isAdd)
                {
                    addMessage(talkMessageData, false, isFromMQTT);
                } else
                {
                    insertMessage(talkMessageData);
                }
            }
        }

        /// <summary>
        /// Prepends one history message, and messages must arrive newest first. The first one with
        /// a create_time sets lastTalkMessageData and lastMessageDate. When a message is from an
        /// earlier day than firstMessageDate, the date row for firstMessageDate is placed at the
        /// top before this message, so each day's row ends up above that day's messages.
        /// </summary>
        private void insertMessage(TalkMessageData talkMessageData)
        {
            listView.IsAdding = true;
            if (lastTalkMessageData == null && talkMessageData.create_time != 0)
            {
                lastTalkMessageData = talkMessageData;
                lastMessageDate = TimeFormat.Get0AMDateTime(TimeFormat.GetDateTime(talkMessageData.create_time));
            }
            DateTime messageDate = TimeFormat.GetDateTime(talkMessageData.create_time);
            if (firstMessageDate.CompareTo(DateTime.MinValue) == 0)
            {
                firstMessageDate = TimeFormat.Get0AMDateTime(messageDate);
            }
            // Example: firstMessageDate is midnight of day D and this message is from day D-1, so
            // the row for D goes in first and firstMessageDate moves to D-1.
            if (messageDate.CompareTo(DateTime.MinValue) != 0 && firstMessageDate.CompareTo(messageDate) == 1)
            {
                TalkMessageData dateMessage = getDateMessage(firstMessageDate);
                firstMessageDate = TimeFormat.Get0AMDateTime(messageDate);
                TalkMessageDatas.Insert(0, dateMessage);
            }
            firstTalkMessageData = talkMessageData;
            TalkMessageDatas.Insert(0, talkMessageData);
            listView.IsAdding = false;
        }

        /// <summary>
        /// Appends one message at the bottom. A date row is added first when the message's day is
        /// after DateTime.MinValue and either no last day is set or the last day is earlier.
        /// </summary>
        private void addMessage(TalkMessageData talkMessageData, bool isRefresh, bool isFromMQTT)
        {
            listView.IsAdding = true;
            DateTime messageDate = TimeFormat.Get0AMDateTime(TimeFormat.GetDateTime(talkMessageData.create_time));
            if (messageDate.CompareTo(DateTime.MinValue) == 1)
            {
                if (lastMessageDate.CompareTo(DateTime.MinValue) == 0 || lastMessageDate.CompareTo(messageDate) == -1)
                {
                    lastMessageDate = messageDate;
                    TalkMessageData dateMessage = getDateMessage(lastMessageDate);
                    TalkMessageDatas.Add(dateMessage);
                }
            }
            if (isRefresh)
            {
                // On resend the message goes right after lastTalkMessageData; if that is null or
                // not in the list, IndexOf returns -1 and the message lands at index 0.
                int index = TalkMessageDatas.IndexOf(lastTalkMessageData) + 1;
                TalkMessageDatas.Insert(index, talkMessageData);
            } else
            {
                TalkMessageDatas.Add(talkMessageData);
                // A broadcast message scrolls down only when the list is already at the bottom;
                // any other appended message sets IsBottom and scrolls.
                if (!isFromMQTT || listView.IsBottom)
                {
                    listView.IsBottom = true;
                    MoveToBottom();
                }
            }
            // Unconfirmed messages never become lastTalkMessageData, so resends and onDisappearing
            // use the latest confirmed one.
            if (talkMessageData.create_time != 0)
            {
                lastTalkMessageData = talkMessageData;
            }
            listView.IsAdding = false;
        }

        /// <summary>
        /// Looks for the last read message in the collection. If there are at least 10 rows from it
        /// to the end, itself included, an unread marker goes right after it and the view centres
        /// on the marker; otherwise the view scrolls to the bottom. For example, with 30 rows and
        /// the last read one at index 15, 30 - 15 = 15, so the marker is inserted at 16.
        /// </summary>
        private async void addNoReadMessage()
        {
            listView.IsAdding = true;
            int index = -1;
            for (int i = 0; i < TalkMessageDatas.Count; i++)
            {
                if (TalkMessageDatas[i].message_id == talkRoomData.last_read_message_id)
                {
                    index = i;
                    break;
                }
            }

            if (index != -1 && TalkMessageDatas.Count - index >= 10)
            {
                TalkMessageData talkMessageData = getNoReadMessage(talkRoomData.last_read_message_time);
                TalkMessageDatas.Insert(index + 1, talkMessageData);
                listView.IsBottom = false;
                await Task.Delay(10);
                listView.ScrollTo(talkMessageData, ScrollToPosition.Center, true);
            } else
            {
                listView.IsBottom = true;
                MoveToBottom();
            }
            listView.IsAdding = false;
        }

        /// <summary>
        /// Date rows carry the day's Unix timestamp as create_time and the MessageType_Date type,
        /// which is what tells them apart from text rows.
        /// </summary>
        private TalkMessageData getDateMessage(DateTime dateTime)
        {
            return new TalkMessageData()
            {
                message = TimeFormat.GetTalkDateTime(dateTime),
                message_type = TalkMessageData.MessageType_Date,
                room_id = talkRoomData.room_id,
                create_time = TimeFormat.GetUnixTimestamp(dateTime)
            };
        }

        /// <summary>
        /// The unread marker takes last_read_message_time as its create_time.
        /// </summary>
        private TalkMessageData getNoReadMessage(long createTime)
        {
            return new TalkMessageData()
            {
                message = Resources.AppResources.no_read_message_toast,
                message_type = TalkMessageData.MessageType_NoRead,
                room_id = talkRoomData.room_id,
                create_time = createTime
            };
        }

        private async void sendMessage(TalkMessageData talkMessageData)
        {
            // The message is already shown and saved, so this call only completes it or marks it
            // as failed.
            TalkMessageResponseData talkMessageResponseData = await AppStoreAPI.SendMessage(talkMessageData.room_id, talkMessageData.message);
            if (talkMessageResponseData.code == 0)
            {
                DateTime messageDate = TimeFormat.Get0AMDateTime(TimeFormat.GetDateTime(talkMessageResponseData.data.create_time));
                // When no day is set yet, only lastMessageDate is recorded here, and the date row
                // comes from the firstMessageDate branch below. When the reply's day is later, a
                // date row is inserted right above this message.
                if (lastMessageDate.CompareTo(DateTime.MinValue) == 0)
                {
                    lastMessageDate = messageDate;
                } else if (lastMessageDate.CompareTo(messageDate) == -1)
                {
                    lastMessageDate = messageDate;
                    TalkMessageData dateMessage = getDateMessage(lastMessageDate);
                    TalkMessageDatas.Insert(TalkMessageDatas.IndexOf(talkMessageData), dateMessage);
                    listView.ScrollTo(talkMessageData, ScrollToPosition.MakeVisible, false);
                }

                // In a room that was empty, this adds the first date row directly above the first
                // sent message.
                if (firstMessageDate.CompareTo(DateTime.MinValue) == 0)
                {
                    firstMessageDate = messageDate;
                    TalkMessageData dateMessage = getDateMessage(firstMessageDate);
                    TalkMessageDatas.Insert(TalkMessageDatas.IndexOf(talkMessageData), dateMessage);
                }
                talkMessageData.message_id = talkMessageResponseData.data.message_id;
                // Recording the server message_id makes setMessage drop any later row carrying the
                // same message_id.
                talkMessageIdMap.Add(talkMessageData.message_id);
                talkMessageData.create_time = talkMessageResponseData.data.create_time;
                // The local row is updated in place, so its _id still matches the entry in
                // talkMessageDataMap.
                App.Database.UpdateTalkMessage(talkMessageData);
                lastTalkMessageData = talkMessageData;
            }
            else
            {
                // A failed send is flagged for the resend dialog; codes 1001 to 1004 also show a
                // message box, and any other code only sets the flag.
                talkMessageData.isError = true;
                if (talkMessageResponseData.code == 1001)
                {
                    ShowMessageBox("Error", Resources.AppResources.cant_find_the_consultation_room);
                } else if (talkMessageResponseData.code == 1002)
                {
                    ShowMessageBox("Error", Resources.AppResources.cant_find_developer_employee_number);
                } else if (talkMessageResponseData.code == 1003)
                {
                    ShowMessageBox("Error", Resources.AppResources.user_not_found);
                } else if (talkMessageResponseData.code == 1004)
                {
                    ShowMessageBox("Error", Resources.AppResources.developer_has_not_used_the_new_app);
                }
            }
        }
        
        public async void MoveToBottom()
        {
            // Does nothing unless the list reports being at the bottom and has rows; after a 10 ms
            // wait, it scrolls to the last row.
            if (listView.IsBottom && TalkMessageDatas.Count > 0)
            {
                listView.IsBottom = true;
                listView.IsFromMoveToBottom = true;
                await Task.Delay(10);
                listView.ScrollTo(TalkMessageDatas[TalkMessageDatas.Count - 1], ScrollToPosition.MakeVisible, false);
            }
        }

        public ICommand LoadOldMessageCommand
        {
            get
            {
                return new Command(loadOldMessage);
            }
        }

        /// <summary>
        /// Loads the messages older than firstTalkMessageData, sorts them newest first as
        /// GetTalkMessage does, and prepends each through setMessage. Fewer than 20 rows ends the
        /// history with a date row for firstMessageDate and turns off pull-to-refresh. Scrolling to
        /// the newest row of the batch leaves the rows shown before just below it, and IsRefreshing
        /// is cleared on every path.
        /// </summary>
        private void loadOldMessage()
        {
            // With nothing shown there is no cursor, so only IsRefreshing is cleared.
            if (firstTalkMessageData == null)
            {
                IsRefreshing = false;
                return;
            }
            List<TalkMessageData> talkMessageDatas = App.Database.GetTalkMessages(talkRoomData.room_id, firstTalkMessageData._id);
            if (talkMessageDatas.Count != 0)
            {
                talkMessageDatas.Sort((x, y) =>
                {
                    if (x.create_time == 0 || y.create_time == 0)
                    {
                        return -x._id.CompareTo(y._id);
                    } else
                    {
                        return -(x._id.CompareTo(y._id) + x.create_time.CompareTo(y.create_time) * 2);
                    }
                });
                foreach (TalkMessageData talkMessageData in talkMessageDatas)
                {
                    setMessage(talkMessageData, false, false);
                }
            }

            if (talkMessageDatas.Count < 20)
            {
                TalkMessageData dateMessage = getDateMessage(firstMessageDate);
                TalkMessageDatas.Insert(0, dateMessage);
                IsPullToRefreshEnabled = false;
            }

            if (talkMessageDatas.Count != 0)
            {
                listView.ScrollTo(talkMessageDatas[0], ScrollToPosition.Start, false);
            }
            IsRefreshing = false;
        }

        public ICommand ReSendCommand
        {
            get
            {
                return new Command<TalkMessageData>(clickReSend);
            }
        }

        /// <summary>
        /// Option 0 moves the failed row to just after the newest confirmed message and sends it
        /// again. Option 1 removes it from the list and the database. Option 2, cancel, does
        /// nothing.
        /// </summary>
        private void clickReSend(TalkMessageData talkMessageData)
        {
            ShowItemDialog("", new string[] { Resources.AppResources.retry_send_message, Resources.AppResources.delete_message, Resources.AppResources.cancel }, (which) =>
            {
                if (which == 0)
                {
                    talkMessageData.isError = false;
                    // The row is removed before addMessage, because addMessage inserts a row
                    // rather than moving one.
                    TalkMessageDatas.Remove(talkMessageData);
                    addMessage(talkMessageData, true, false);
                    sendMessage(talkMessageData);
                }
                else if (which == 1)
                {
                    TalkMessageDatas.Remove(talkMessageData);
                    App.Database.DeleteTalkMessage(talkMessageData);
                }
            });
        }

        public ICommand SendCommand
        {
            get
            {
                return new Command(clickSend);
            }
        }

        private void clickSend()
        {
            // IsClickSend is set even when the text is empty.
            editor.IsClickSend = true;
            if (!string.IsNullOrEmpty(Message))
            {
                CommonData commonData = RaldeLinUtility.GetCommonData();
                TalkMessageData talkMessageData = new TalkMessageData();
                talkMessageData.message = Message;
                talkMessageData.message_type = TalkMessageData.MessageType_Text;
                talkMessageData.create_by = commonData.name + "(" + commonData.empno + ")";
                talkMessageData.room_id = talkRoomData.room_id;
                // Saved before setMessage, which keys its duplicate check on _id, and before
                // sending, so a failed send still leaves the message stored for resend.
                App.Database.InsertTalkMessage(talkMessageData);
                setMessage(talkMessageData, true, false);
                sendMessage(talkMessageData);
            }
            // The input is cleared whether or not a message was sent.
            Message = "";
        }
    }
}
