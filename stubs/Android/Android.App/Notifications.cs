// Stands in for Android.App notifications of Xamarin.Android (NotificationManager, Notification and
// its Builder, NotificationChannel, PendingIntent): posted into the device's shade, where the user
// can tap them (AndroidDevice.Tap).
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public sealed class NotificationManager
    {
        internal static readonly HashSet<string> Channels = new HashSet<string>();

        internal NotificationManager()
        {
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (Channels)
            {
                Channels.Add(channel.Id);
            }
        }

        /// <summary>
        /// Replaces a notification with the same tag and id. From Android 8 a notification on a
        /// channel never created is not shown.
        /// </summary>
        public void Notify(string tag, int id, Notification notification)
        {
            lock (Channels)
            {
                if ((int)Build.VERSION.SdkInt >= 26 && !Channels.Contains(notification.ChannelId))
                {
                    return;
                }
            }
            notification.Tag = tag;
            notification.Id = id;
            lock (AndroidDevice.Notifications)
            {
                Cancel(tag, id);
                AndroidDevice.Notifications.Add(notification);
            }
        }

        public void Cancel(string tag, int id)
        {
            lock (AndroidDevice.Notifications)
            {
                AndroidDevice.Notifications.RemoveAll(n => n.Tag == tag && n.Id == id);
            }
        }
    }

    public sealed class NotificationChannel
    {
        /// <summary>
        /// Only the id is kept; Android also keeps the name and importance, which decide how the
        /// channel is listed and how its notifications alert.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
        }

        public string Id { get; }
    }

    public enum NotificationImportance
    {
        Default = 3,
    }

    public sealed class Notification
    {
        private Notification()
        {
        }

        public string Tag { get; internal set; }

        public int Id { get; internal set; }

        public string ChannelId { get; private set; }

        public string Title { get; private set; }

        public string Text { get; private set; }

        public PendingIntent ContentIntent { get; private set; }

        internal bool AutoCancel { get; private set; }

        public class Builder
        {
            private readonly Notification notification = new Notification();

            public Builder(Context context, string channelId)
            {
                notification.ChannelId = channelId;
            }

            public Builder SetContentTitle(string title)
            {
                notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Text = text;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                notification.AutoCancel = autoCancel;
                return this;
            }

            public Notification Build()
            {
                return notification;
            }
        }
    }

    public sealed class PendingIntent
    {
        private PendingIntent(Intent intent)
        {
            Intent = intent;
        }

        internal Intent Intent { get; }

        /// <summary>
        /// The request code and flags are ignored and each call gives a new object, whereas Android
        /// hands back the matching existing PendingIntent and, with UpdateCurrent, replaces its
        /// extras.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(intent);
        }
    }

    public enum PendingIntentFlags
    {
        UpdateCurrent = 134217728,
    }
}
