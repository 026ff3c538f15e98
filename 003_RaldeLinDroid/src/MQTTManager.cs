using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using MQTTnet;
using MQTTnet.Formatter;
using MQTTnet.Protocol;

namespace RaldeLin.Droid
{
    /// <summary>
    /// The MQTT connection MQTTJob keeps up for the signed-in staff member, on the topic
    /// push/&lt;empNo&gt;. The session outlives the connection (a client id stable for the member
    /// on this device, no clean start, a session expiry), so pushes sent while the device was
    /// away arrive when it connects again. Each message's payload goes to ParsePushData.Parse on the
    /// process's main thread (Android's own: a process the job started has no Forms), where the
    /// pages it updates live.
    /// </summary>
    public class MQTTManager
    {
        /// <summary>
        /// The meta-data entry of AndroidManifest.xml naming the broker, as tcp://host:port.
        /// </summary>
        private const string BROKER_META_DATA = "mqtt.broker";
        /// <summary>
        /// How long the broker keeps the session of a device that is away: a week.
        /// </summary>
        private const uint SESSION_EXPIRY_SECONDS = 7 * 24 * 60 * 60;

        private static object gate = new object();
        private static IMqttClient mqttClient;
        private static string connectedEmpNo;

        /// <summary>
        /// Connects unless the signed-in member is connected (or connecting) already; nothing while
        /// no one is signed in. MQTTJob calls it each minute, so a lost connection comes back.
        /// </summary>
        public static void Connect(Context context)
        {
            CommonData commonData = RaldeLinAndroidManager.GetAuthInfoData(context).commonData;
            string empNo = commonData.empno;
            IMqttClient client;
            lock (gate)
            {
                if (string.IsNullOrEmpty(empNo) || (mqttClient != null && empNo.Equals(connectedEmpNo)))
                {
                    return;
                }
                disconnect();
                client = new MqttClientFactory().CreateMqttClient();
                mqttClient = client;
                connectedEmpNo = empNo;
            }
            client.ApplicationMessageReceivedAsync += e =>
            {
                string payload = e.ApplicationMessage.ConvertPayloadToString();
                new Handler(Looper.MainLooper).Post(() => ParsePushData.Parse(context, payload));
                return Task.CompletedTask;
            };
            client.DisconnectedAsync += e =>
            {
                forget(client);
                return Task.CompletedTask;
            };
            connect(context, client, empNo, "RaldeLin_" + empNo + "_" + commonData.devicekey);
        }

        /// <summary>
        /// Ends the connection (at logout); the job no longer runs by then.
        /// </summary>
        public static void Disconnect()
        {
            lock (gate)
            {
                disconnect();
            }
        }

        private static void disconnect()
        {
            if (mqttClient != null)
            {
                var client = mqttClient;
                mqttClient = null;
                connectedEmpNo = null;
                client.DisconnectAsync().ContinueWith(task => client.Dispose());
            }
        }

        private static async void connect(Context context, IMqttClient client, string empNo, string clientId)
        {
            try
            {
                ApplicationInfo appInfo = context.PackageManager.GetApplicationInfo(context.PackageName, PackageInfoFlags.MetaData);
                var options = new MqttClientOptionsBuilder()
                    .WithConnectionUri((string)appInfo.MetaData.Get(BROKER_META_DATA))
                    .WithClientId(clientId)
                    .WithProtocolVersion(MqttProtocolVersion.V500)
                    .WithCleanStart(false)
                    .WithSessionExpiryInterval(SESSION_EXPIRY_SECONDS)
                    .Build();
                await client.ConnectAsync(options);
                await client.SubscribeAsync(new MqttClientSubscribeOptionsBuilder().WithTopicFilter("push/" + empNo, MqttQualityOfServiceLevel.AtLeastOnce).Build());
                App.SetLog("MQTTManager：Connected " + clientId);
            }
            catch (Exception e)
            {
                // MQTTJob tries again within a minute.
                forget(client);
                App.SetLog("MQTTManager：" + e.Message);
            }
        }

        /// <summary>
        /// A connection lost or never made is not the member's connection any more.
        /// </summary>
        private static void forget(IMqttClient client)
        {
            lock (gate)
            {
                if (mqttClient == client)
                {
                    mqttClient = null;
                    connectedEmpNo = null;
                }
            }
        }
    }
}
