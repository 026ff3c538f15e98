// Stands in for Android.App.AlertDialog (with its Builder and DialogClickEventArgs) and
// Android.Widget.Toast of Xamarin.Android: shown on the device, which records them.
using System;
using Android.Content;

namespace Android.App
{
    public class AlertDialog
    {
        private EventHandler<DialogClickEventArgs> itemClick;

        private AlertDialog()
        {
        }

        public string Title { get; private set; }

        public string[] Items { get; private set; }

        public bool IsShowing { get; private set; }

        /// <summary>
        /// The user taps item which: the dialog closes and its handler runs.
        /// </summary>
        public void Choose(int which)
        {
            AndroidDevice.RunOnMainSync(() =>
            {
                IsShowing = false;
                itemClick?.Invoke(this, new DialogClickEventArgs(which));
            });
        }

        public class Builder
        {
            private readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Items = items;
                dialog.itemClick = handler;
                return this;
            }

            /// <summary>
            /// Shows the dialog; with AndroidDevice.DialogAnswer set, the user taps that item.
            /// </summary>
            public AlertDialog Show()
            {
                dialog.IsShowing = true;
                lock (AndroidDevice.Dialogs)
                {
                    AndroidDevice.Dialogs.Add(dialog);
                }
                if (AndroidDevice.DialogAnswer is int which)
                {
                    dialog.Choose(which);
                }
                return dialog;
            }
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public sealed class Toast
    {
        private readonly string text;

        private Toast(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// The context and duration are ignored here: nothing appears on screen, and Show only
        /// records the text on the device.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            lock (AndroidDevice.Toasts)
            {
                AndroidDevice.Toasts.Add(text);
            }
        }
    }
}
