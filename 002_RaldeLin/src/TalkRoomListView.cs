/*
 * A list view carrying three public state flags that nothing here reads or sets.
 */
using Xamarin.Forms;

namespace RaldeLin
{
    public class TalkRoomListView :ListView
    {
        public TalkRoomListView()
        {
        }

        /// <summary>
        /// Starts false, as the other two do.
        /// </summary>
        public bool IsBottom;
        public bool IsFromMoveToBottom = false;
        public bool IsAdding = false;
    }
}
