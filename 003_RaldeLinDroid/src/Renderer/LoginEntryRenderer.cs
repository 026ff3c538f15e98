/*
 * Android renderer for LoginEntry. Once the native control exists, it removes the native
 * background and adds a left inset.
 */
using RaldeLin.Droid;
using Android.Content;
using Xamarin.Forms.Platform.Android;
using Android.Graphics.Drawables;
using Android.Graphics;

[assembly: Xamarin.Forms.ExportRenderer(typeof(RaldeLin.LoginEntry), typeof(RaldeLin.Droid.Renderer.LoginEntryRenderer))]

namespace RaldeLin.Droid.Renderer
{
    public class LoginEntryRenderer: EntryRenderer
    {
        public LoginEntryRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                Control.SetBackgroundColor(Color.Transparent);
                // Android padding is given in pixels in the order left, top, right, bottom: 16
                // pixels on the left and 0 on the other sides.
                Control.SetPadding(16, 0, 0, 0);
            }
        }
    }
}
