/*
 * Firebase calls this Android service when the instance token changes. Once an access token is
 * stored, it sends the new token to AppStoreAPI and subscribes every topic that FCMUtility queued
 * while there was no token.
 */
using Android.App;
using Android.Content;
using Firebase.Iid;
using Firebase.Messaging;
using RaldeLin.Droid;

namespace RaldeLin.Droid
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class FirebaseIIDService : FirebaseInstanceIdService
    {
        public override void OnTokenRefresh()
        {
            if (!string.IsNullOrEmpty(RaldeLinAndroidManager.GetAccessToken()))
            {
                AppStoreAPI.SetFCMToken(FirebaseInstanceId.Instance.Token);
                if (App.topics.Count != 0)
                {
                    foreach (string topic in App.topics)
                    {
                        FirebaseMessaging
                        .Instance
                        .SubscribeToTopic(topic + "_Android_" + (App.isTest ? "dev" : "prod"));
                    }
                    // The queue is cleared after the loop so these topics are not subscribed again
                    // on a later refresh.
                    App.topics.Clear();
                }
            }
        }
    }
}
