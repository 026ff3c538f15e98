/*
 * A view cell subclass with an empty constructor, adding no behaviour of its own.
 */
using Xamarin.Forms;

namespace RaldeLin
{
    public class TalkRoomListViewCell : ViewCell
    {
        public TalkRoomListViewCell()
        {
        }
    }
}
