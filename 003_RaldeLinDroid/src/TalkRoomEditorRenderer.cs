/*
 * Renders TalkRoomEditor without a background and with at most three visible lines. On each layout
 * change, the editor's height request grows with its line count.
 */
using Android.Content;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using RaldeLin.Droid;
using Android.Widget;

[assembly: ExportRenderer(typeof(RaldeLin.TalkRoomEditor), typeof(RaldeLin.Droid.TalkRoomEditorRenderer))]

namespace RaldeLin.Droid
{
    public class TalkRoomEditorRenderer : EditorRenderer
    {
        public TalkRoomEditorRenderer(Context context) : base(context)
        {

        }

        private TalkRoomEditor talkRoomEditor;
        private int lineCount = 1;
        /// <summary>
        /// -1 means the base height has not been captured yet. The first layout change stores the
        /// editor's current height as that base.
        /// </summary>
        private double height = -1;
        
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            talkRoomEditor = e.NewElement as TalkRoomEditor;
            Control.Background = null;
            Control.SetMaxLines(3);
            Control.LayoutChange += layoutChange;
        }

        private void layoutChange(object sender, global::Android.Views.View.LayoutChangeEventArgs e)
        {
            var control = sender as FormsEditText;
            if (height.Equals(-1))
            {
                height = talkRoomEditor.Height;
            }
            // The editor is resized only when the line count changes. Each extra line adds 20 to
            // the base height: for example, 2 lines give base + 20 and 3 lines give base + 40. Any
            // count above 3 stays at base + 40.
            if (lineCount != control.LineCount && control.LineCount >= 1)
            {
                if (control.LineCount <= 3)
                {
                    talkRoomEditor.HeightRequest = height + (20 * (control.LineCount - 1));
                }
                else
                {
                    talkRoomEditor.HeightRequest = height + 40;
                }
            }
            lineCount = control.LineCount;
        }
    }
}
