/*
 * A frame whose padding is chosen by platform at construction: 5 horizontally on both, with a
 * vertical inset of -5 on Android and 1 on iOS.
 */
using Xamarin.Forms;

namespace RaldeLin
{
    public class TalkRoomEditorFrame : Frame
    {
        public TalkRoomEditorFrame()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                Padding = new Thickness(5, -5);
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                Padding = new Thickness(5, 1);
            }
        }
    }
}
