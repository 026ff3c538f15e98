using System.Linq;
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.OS;
using Newtonsoft.Json.Linq;

namespace RaldeLin.Droid
{
    /// <summary>
    /// The notifications of pushed messages, which open MainActivity with their JSON when tapped,
    /// and the unread count of the talk rooms. Also IPush: the MQTT job, the talk room state.
    /// </summary>
    public class PushUtils : IPush
    {
        private const string CHANNEL_ID = "RaldeLin";
        private const string WAIT_UPDATE_COUNT_TAG = "WaitUpdateCount";
        public const int MQTT_JOB_ID = 17011742;

        /// <summary>
        /// -1 until counted.
        /// </summary>
        private static int noReadCount = -1;

        /// <summary>
        /// The notification's tag is the app_id or room_id of its JSON, the id saved just before
        /// with SetNotificationId, so ClearNotification finds it.
        /// </summary>
        public static void ShowNotification(Context context, string title, string text, string jsonData)
        {
            JObject jsonObject = JObject.Parse(jsonData);
            string tag = jsonObject.Value<string>("app_id") ?? jsonObject.Value<string>("room_id");
            var intent = new Intent(context, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.PutExtra(MainActivity.EXTRA_NOTIFICATION_DATA, jsonData);
            notify(context, tag, title, text, intent);
        }

        /// <summary>
        /// One notification tells how many installed apps wait for an update; none when none do.
        /// </summary>
        public static void ShowWaitUpdateCount(Context context, int waitUpdateCount, string contentText)
        {
            if (waitUpdateCount > 0)
            {
                notify(context, WAIT_UPDATE_COUNT_TAG, "APPStore", contentText, new Intent(context, typeof(MainActivity)));
            }
            else
            {
                ((NotificationManager)context.GetSystemService(Context.NotificationService)).Cancel(WAIT_UPDATE_COUNT_TAG, 0);
            }
        }

        /// <summary>
        /// Counts the unread messages of the talk rooms in the signed-in user's database.
        /// </summary>
        public static void RefreshNoReadCount(Context context)
        {
            var database = App.GetRaldeLinDatabase(RaldeLinAndroidManager.GetAuthInfoData(context).commonData.empno);
            noReadCount = database == null ? -1 : database.GetTalkRoomList().Sum(talkRoomData => talkRoomData.no_read_count);
        }

        private static void notify(Context context, string tag, string title, string text, Intent intent)
        {
            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                notificationManager.CreateNotificationChannel(new NotificationChannel(CHANNEL_ID, "RaldeLin", NotificationImportance.Default));
            }
            // A request code per tag keeps each notification's intent and its extras apart.
            var pendingIntent = PendingIntent.GetActivity(context, tag.Aggregate(0, (hash, c) => 31 * hash + c), intent, PendingIntentFlags.UpdateCurrent);
            var notification = new Notification.Builder(context, CHANNEL_ID)
                .SetContentTitle(title)
                .SetContentText(text)
                .SetContentIntent(pendingIntent)
                .SetAutoCancel(true)
                .Build();
            notificationManager.Notify(tag, 0, notification);
        }

        /// <summary>
        /// Starts the MQTT job now; it reschedules itself from then on.
        /// </summary>
        public void Connect()
        {
            var activity = RaldeLinAndroidManager.GetActivity();
            var jobInfo = new JobInfo.Builder(MQTT_JOB_ID, new ComponentName(activity, Java.Lang.Class.FromType(typeof(MQTTJob))))
                .SetOverrideDeadline(0)
                .SetRequiredNetworkType(NetworkType.Any)
                .Build();
            ((JobScheduler)activity.GetSystemService(Context.JobSchedulerService)).Schedule(jobInfo);
        }

        public void Disconnect()
        {
            ((JobScheduler)RaldeLinAndroidManager.GetActivity().GetSystemService(Context.JobSchedulerService)).CancelAll();
            MQTTManager.Disconnect();
        }

        public void RefreshNoReadCount()
        {
            RefreshNoReadCount(RaldeLinAndroidManager.GetActivity());
        }

        /// <summary>
        /// The sum in the database, counted when not counted yet in this process.
        /// </summary>
        public int GetNoReadCount()
        {
            if (noReadCount == -1)
            {
                RefreshNoReadCount();
            }
            return noReadCount;
        }

        public void ClearNotification()
        {
            var activity = RaldeLinAndroidManager.GetActivity();
            ((NotificationManager)activity.GetSystemService(Context.NotificationService)).Cancel(RaldeLinAndroidManager.GetNotificationId(), 0);
        }

        /// <summary>
        /// ParsePushData reads these two to decide whether a message needs a notification.
        /// </summary>
        public void SetIsTalkRoomShow(bool isTalkRoomShow)
        {
            App.isTalkRoomShow = isTalkRoomShow;
        }

        public void SetRoomId(string roomId)
        {
            App.roomId = roomId;
        }
    }
}
