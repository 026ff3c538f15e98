/*
 * A page base with two public delegate fields, one taking a keyboard height and one for hiding the
 * keyboard; both stay null until assigned.
 */
using Xamarin.Forms;

namespace RaldeLin
{
    public class TalkRoomBasePage : BasePage
    {
        public delegate void GetKeyboardHeightDelegate(float height);
        public GetKeyboardHeightDelegate getKeyboardHeightDelegate;

        public delegate void HideKeyboardDelegate();
        public HideKeyboardDelegate hideKeyboardDelegate;
    }
}
