// Stands in for Android.Widget (TextView, EditText, AbsListView, ListView, ScrollState) of
// Xamarin.Android: text with its lines, and a list that scrolls and tells its scroll listener.
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        /// <summary>
        /// The height of one line of text, in pixels.
        /// </summary>
        internal const int LineHeight = 20;

        private string text = "";
        private int maxLines = int.MaxValue;

        public TextView(Context context) : base(context)
        {
            Layout(LineHeight);
        }

        /// <summary>
        /// The lines of the text (its line breaks; the stand-in does not wrap).
        /// </summary>
        public int LineCount
        {
            get { return text.Count(c => c == '\n') + 1; }
        }

        internal string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                Layout(System.Math.Min(LineCount, maxLines) * LineHeight);
            }
        }

        public void SetMaxLines(int maxLines)
        {
            this.maxLines = maxLines;
            Layout(System.Math.Min(LineCount, maxLines) * LineHeight);
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public enum ScrollState
    {
        Idle = 0,
        TouchScroll = 1,
        Fling = 2,
    }

    public abstract class AbsListView : ViewGroup
    {
        /// <summary>
        /// The rows that fit on screen.
        /// </summary>
        internal const int VisibleRows = 10;

        private IOnScrollListener scrollListener;

        protected AbsListView(Context context) : base(context)
        {
        }

        public interface IOnScrollListener
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);

            void OnScrollStateChanged(AbsListView view, ScrollState scrollState);
        }

        public int Selector { get; private set; }

        public void SetSelector(int resID)
        {
            Selector = resID;
        }

        public void SetOnScrollListener(IOnScrollListener l)
        {
            scrollListener = l;
        }

        /// <summary>
        /// Brings row position of count rows into view: a smooth scroll flings and comes to rest,
        /// a jump only scrolls.
        /// </summary>
        internal void ScrollTo(int position, int count, bool smooth)
        {
            int first = System.Math.Max(0, System.Math.Min(position, count - VisibleRows));
            if (smooth)
            {
                scrollListener?.OnScrollStateChanged(this, ScrollState.Fling);
            }
            scrollListener?.OnScroll(this, first, System.Math.Min(VisibleRows, count), count);
            if (smooth)
            {
                scrollListener?.OnScrollStateChanged(this, ScrollState.Idle);
            }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context)
        {
        }
    }
}
