/*
 * Connects the shared IFCM interface to Firebase on Android. Connect sends the current instance
 * token to AppStoreAPI, and Disconnect deletes the instance ID on a background task. Topics
 * requested before a token exists wait in App.topics.
 */
using System.Threading.Tasks;
using Firebase.Iid;
using Firebase.Messaging;
using RaldeLin.Interfaces;

namespace RaldeLin.Droid.FCM
{
    public class FCMUtility : IFCM
    {
        public void Connect()
        {
            AppStoreAPI.SetFCMToken(FirebaseInstanceId.Instance.Token);
        }

        public void Disconnect()
        {
            Task.Run(() =>
            {
                FirebaseInstanceId.Instance.DeleteInstanceId();
            });
        }

        public void SubscribeToTopic(string topic)
        {
            if (!string.IsNullOrEmpty(FirebaseInstanceId.Instance.Token))
            {
                FirebaseMessaging
                    .Instance
                    .SubscribeToTopic(topic + "_Android_" + (App.isTest ? "dev" : "prod"));
            }
            else
            {
                App.topics.Add(topic);
            }
        }
    }
}
