/*
 * Replaces the renderer for every Forms ScrollView. Whenever the element reports a property
 * change, it hides the horizontal and vertical scroll bars of the first native child.
 */
using System.ComponentModel;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ScrollView), typeof(RaldeLin.Droid.ScrollbarDisabledRenderer))]

namespace RaldeLin.Droid
{
    public class ScrollbarDisabledRenderer : ScrollViewRenderer
    {
        public ScrollbarDisabledRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            // The handler is subscribed only on first attachment. A renderer that still has an old
            // element, or that has no element, adds no handler.
            if (e.OldElement != null || Element == null)
                return;

            e.NewElement.PropertyChanged += new PropertyChangedEventHandler(OnElementPropertyChanged);
        }

        protected void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ChildCount > 0)
            {
                GetChildAt(0).HorizontalScrollBarEnabled = false;
                GetChildAt(0).VerticalScrollBarEnabled = false;
            }
        }
    }
}
