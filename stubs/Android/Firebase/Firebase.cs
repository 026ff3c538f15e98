// Stands in for Firebase.Iid (FirebaseInstanceId, FirebaseInstanceIdService) and
// Firebase.Messaging.FirebaseMessaging of the Xamarin Firebase bindings: the device's token and
// topics, with the token-refresh service started as Firebase starts it.
using System;
using Android;
using Android.App;

namespace Firebase.Iid
{
    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh()
        {
        }
    }

    public sealed class FirebaseInstanceId
    {
        internal static string token;
        private static bool generating;

        private FirebaseInstanceId()
        {
        }

        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>
        /// Null until a token is made; asking starts making one.
        /// </summary>
        public string Token
        {
            get
            {
                if (token == null)
                {
                    generate();
                }
                return token;
            }
        }

        public void DeleteInstanceId()
        {
            token = null;
            lock (AndroidDevice.FirebaseTopics)
            {
                AndroidDevice.FirebaseTopics.Clear();
            }
        }

        /// <summary>
        /// Firebase starts with the app's process and makes a token if it has none.
        /// </summary>
        internal static void OnProcessStart()
        {
            generating = false;
            if (token == null)
            {
                generate();
            }
        }

        /// <summary>
        /// Makes a token in the background, then tells the app through its service that filters
        /// "com.google.firebase.INSTANCE_ID_EVENT".
        /// </summary>
        private static void generate()
        {
            if (generating)
            {
                return;
            }
            generating = true;
            AndroidDevice.Post(() =>
            {
                token = Guid.NewGuid().ToString("N");
                generating = false;
                (AndroidDevice.CreateService("com.google.firebase.INSTANCE_ID_EVENT") as FirebaseInstanceIdService)?.OnTokenRefresh();
            });
        }
    }
}

namespace Firebase.Messaging
{
    public sealed class FirebaseMessaging
    {
        private FirebaseMessaging()
        {
        }

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public void SubscribeToTopic(string topic)
        {
            lock (AndroidDevice.FirebaseTopics)
            {
                AndroidDevice.FirebaseTopics.Add(topic);
            }
        }
    }
}
