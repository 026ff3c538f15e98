/*
 * An editor carrying callback fields for keyboard hiding and height changes, plus a send-click
 * flag, none of which are used here.
 */
using Xamarin.Forms;

namespace RaldeLin
{
    public class TalkRoomEditor:Editor
    {
        public delegate void HideKeyboardDelegate();
        public HideKeyboardDelegate hideKeyboardDelegate;

        public delegate void EditorHeightChangeDelegate(double height);
        public EditorHeightChangeDelegate editorHeightChangeDelegate;

        public bool IsClickSend = false;
    }
}
