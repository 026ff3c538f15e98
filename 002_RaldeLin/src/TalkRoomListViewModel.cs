/*
 * Keeps the chat-room list page in step with the local database. Rooms are reloaded into an
 * observable collection, most recent activity first, with a flag for the empty state. The first
 * onAppearing opens any room waiting in App.talkRoomData and subscribes once to "RefreshTalkRoom";
 * later appearances reload directly. Tapping a room clears its unread count in the database and
 * the badge before opening it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using static Xamarin.Forms.Internals.Profile;

namespace RaldeLin
{
    public class TalkRoomListViewModel : BaseViewModel
    {
        public TalkRoomListViewModel(TalkRoomListPage talkRoomListPage)
        {
            SetPage(talkRoomListPage);
            SetTitle("GALRERIA APP Store");
            getTalkRoomList();
        }

        public async void onAppearing()
        {
            // isFirst keeps the MessagingCenter subscription from being added again each time the
            // page reappears.
            if (isFirst)
            {
                isFirst = false;
                if (App.talkRoomData != null)
                {
                    // Awaiting the delay lets onAppearing return before the push, and
                    // App.talkRoomData is cleared afterwards so the pending room opens only once.
                    await Task.Delay(1);
                    NavigateToPage(new TalkRoomPage(App.talkRoomData));
                    App.talkRoomData = null;
                }
                MessagingCenter.Subscribe<App>(App.GetApp(), "RefreshTalkRoom", (sender) =>
                {
                    getTalkRoomList();
                });
            } else
            {
                getTalkRoomList();
            }
        }

        private void getTalkRoomList()
        {
            // The collection is cleared and refilled in place, so the bound list keeps the same
            // instance.
            TalkRoomDatas.Clear();
            List<TalkRoomData> talkRoomDatas = App.Database.GetTalkRoomList();
            // Negating the comparison sorts in descending order: last_message_time values 100,
            // 300, 200 come out as 300, 200, 100.
            talkRoomDatas.Sort((x,y) =>
            {
                return -x.last_message_time.CompareTo(y.last_message_time);
            });
            if (talkRoomDatas == null || talkRoomDatas.Count == 0)
            {
                IsNoTalkRoomVisible = true;
            } else
            {
                IsNoTalkRoomVisible = false;
                foreach (TalkRoomData talkRoomData in talkRoomDatas)
                {
                    TalkRoomDatas.Add(talkRoomData);
                }
            }
        }

        public string NoTalkRoom
        {
            get
            {
                return Resources.AppResources.no_chat_room;
            }
        }

        private ObservableCollection<TalkRoomData> _TalkRoomDatas = new ObservableCollection<TalkRoomData>();
        public ObservableCollection<TalkRoomData> TalkRoomDatas
        {
            get
            {
                return _TalkRoomDatas;
            }
            set
            {
                _TalkRoomDatas = value;
                OnPropertyChanged("TalkRoomDatas");
            }
        }

        private bool _IsNoTalkRoomVisible;
        public bool IsNoTalkRoomVisible
        {
            get
            {
                return _IsNoTalkRoomVisible;
            }
            set
            {
                _IsNoTalkRoomVisible = value;
                OnPropertyChanged("IsNoTalkRoomVisible");
            }
        }
        private bool isFirst = true;

        /// <summary>
        /// The unread count is zeroed and saved first, so both count refreshes run after the
        /// database holds zero for this room.
        /// </summary>
        public void ItemTapped(TalkRoomData talkRoomData)
        {
            talkRoomData.no_read_count = 0;
            App.Database.UpdateTalkRoom(talkRoomData);
            DependencyService.Get<IPush>().RefreshNoReadCount();
            MessagingCenter.Send(App.GetApp(), "RefreshNoReadCount");
            NavigateToPage(new TalkRoomPage(talkRoomData));
        }
    }
}
