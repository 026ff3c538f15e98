using Android.Content;

namespace RaldeLin.Droid
{
    /// <summary>
    /// The MQTT connection MQTTJob keeps up. Not written yet: the broker, its topics and the hand-off
    /// of payloads to ParsePushData.Parse come with the push work.
    /// </summary>
    public class MQTTManager
    {
        public static void Connect(Context context)
        {
        }
    }
}
