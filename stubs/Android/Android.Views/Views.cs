// Stands in for Android.Views (View, ViewGroup, Window, WindowManagerLayoutParams) of
// Xamarin.Android: the view state 003's renderers set, and the window brightness.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public bool HorizontalScrollBarEnabled { get; set; } = true;

        public bool VerticalScrollBarEnabled { get; set; } = true;

        public Drawable Background { get; set; }

        public int PaddingLeft { get; private set; }

        public int Height { get; private set; }

        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            // Only the left padding is kept; top, right and bottom are ignored, unlike Android,
            // which keeps all four.
            PaddingLeft = left;
        }

        /// <summary>
        /// Lays the view out at a new height; listeners hear of it when the bounds change.
        /// </summary>
        internal void Layout(int height)
        {
            if (height == Height)
            {
                return;
            }
            int oldHeight = Height;
            Height = height;
            LayoutChange?.Invoke(this, new LayoutChangeEventArgs(0, 0, 0, height, 0, 0, 0, oldHeight));
        }

        public class LayoutChangeEventArgs : EventArgs
        {
            public LayoutChangeEventArgs(int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
            {
                // Only the two bottoms are kept; the other six arguments are dropped, unlike
                // Android, which reports every edge.
                Bottom = bottom;
                OldBottom = oldBottom;
            }

            public int Bottom { get; }

            public int OldBottom { get; }
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount
        {
            get { return children.Count; }
        }

        public View GetChildAt(int index)
        {
            return children[index];
        }

        public void AddView(View child)
        {
            // No parent check here; Android throws when the child already has a parent.
            children.Add(child);
        }
    }

    public sealed class Window
    {
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
    }

    public sealed class WindowManagerLayoutParams
    {
        /// <summary>
        /// -1 follows the system brightness; 0 to 1 overrides it for this window.
        /// </summary>
        public float ScreenBrightness { get; set; } = -1f;
    }
}
