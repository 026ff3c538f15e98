/*
 * Renders TalkRoomListView with a custom selector and listens to native scrolling. OnScroll
 * records the latest visible range, and OnScrollStateChanged uses that range to tell the shared
 * view whether the list rests at the bottom.
 */
using Android.Content;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using RaldeLin.Droid;

[assembly: ExportRenderer(typeof(RaldeLin.TalkRoomListView), typeof(RaldeLin.Droid.TalkRoomListViewRenderer))]

namespace RaldeLin.Droid
{
    public class TalkRoomListViewRenderer : ListViewRenderer, AbsListView.IOnScrollListener
    {
        public TalkRoomListViewRenderer(Context context) : base(context)
        {

        }

        private TalkRoomListView talkRoomListView;
        private int firstVisibleItem;
        private int visibleItemCount;
        private int totalItemCount;
        /// <summary>
        /// Stays true until the first idle or fling state. While it is true, a fling clears
        /// IsBottom even if IsFromMoveToBottom is set.
        /// </summary>
        private bool isFirstScroll = true;

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);
            talkRoomListView = e.NewElement as TalkRoomListView;
            Control.SetSelector(Resource.Drawable.listSelection);
            Control.SetOnScrollListener(this);
        }

        /// <summary>
        /// Called repeatedly while the list scrolls. It only stores the values, which the next
        /// scroll-state change reads.
        /// </summary>
        public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            this.firstVisibleItem = firstVisibleItem;
            this.visibleItemCount = visibleItemCount;
            this.totalItemCount = totalItemCount;
        }

        public void OnScrollStateChanged(AbsListView view, [Android.Runtime.GeneratedEnum] ScrollState scrollState)
        {
            if (talkRoomListView != null)
            {
                switch (scrollState)
                {
                    case ScrollState.Idle:
                        // At the bottom when the last visible index reaches the total, e.g. 10 + 5
                        // == 15 items; resting anywhere else is not.
                        talkRoomListView.IsBottom = visibleItemCount + firstVisibleItem == totalItemCount;
                        isFirstScroll = false;
                        break;
                    case ScrollState.Fling:
                        // After the first scroll, a fling while IsFromMoveToBottom is set only
                        // clears that flag, once, and leaves IsBottom unchanged.
                        if (talkRoomListView.IsFromMoveToBottom && !isFirstScroll)
                        {
                            talkRoomListView.IsFromMoveToBottom = false;
                            return;
                        }
                        isFirstScroll = false;
                        // Any other fling marks the list as away from the bottom until it comes to
                        // rest again.
                        talkRoomListView.IsBottom = false;
                        break;
                    // Touch scrolling changes nothing here. IsBottom is decided when the list
                    // becomes idle.
                    case ScrollState.TouchScroll:
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
