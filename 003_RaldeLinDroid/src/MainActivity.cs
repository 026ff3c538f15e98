using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Newtonsoft.Json.Linq;
using RaldeLin.Droid.FCM;
using RaldeLin.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace RaldeLin.Droid
{
    /// <summary>
    /// The app's start: Forms, the platform manager and the services the shared code asks for,
    /// then the app as the launching intent asks for it.
    /// </summary>
    [Activity(MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// From another company app: the id of the app asking to be authorized.
        /// </summary>
        public const string EXTRA_APP_ID = "app_id";
        /// <summary>
        /// From a tapped notification: its JSON, push_type with app_id or room_id.
        /// </summary>
        public const string EXTRA_NOTIFICATION_DATA = "notification_data";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Forms.Init(this, savedInstanceState);
            RaldeLinAndroidManager.Init(this);
            DependencyService.Register<IRaldeLin, RaldeLinAndroid>();
            DependencyService.Register<IPush, PushUtils>();
            DependencyService.Register<IFCM, FCMUtility>();
            DependencyService.Register<IQRCode, QRCodeUtils>();
            DependencyService.Register<IFido, FidoUtils>();
            // The push job runs now and then reschedules itself.
            DependencyService.Get<IPush>().Connect();
            LoadApplication(createApp(Intent));
        }

        /// <summary>
        /// An app id gives the authorization for that app. A notification of an app update or a
        /// comment opens that app's detail page (App.appId), one of a talk message its room
        /// (App.talkRoomData, from the signed-in user's database).
        /// </summary>
        private App createApp(Intent intent)
        {
            string appId = intent.GetStringExtra(EXTRA_APP_ID);
            if (!string.IsNullOrEmpty(appId))
            {
                return new App(appId);
            }

            string notificationData = intent.GetStringExtra(EXTRA_NOTIFICATION_DATA);
            if (!string.IsNullOrEmpty(notificationData))
            {
                JObject jsonObject = JObject.Parse(notificationData);
                if (jsonObject.Value<int>("push_type") == ParsePushData.PushType_Talk)
                {
                    var database = App.GetRaldeLinDatabase(RaldeLinAndroidManager.GetCommonData().empno);
                    App.talkRoomData = database?.GetTalkRoomByRoomId(jsonObject.Value<string>("room_id"));
                }
                else
                {
                    App.appId = jsonObject.Value<string>("app_id");
                }
            }
            return new App();
        }

        /// <summary>
        /// The request codes are those the manager asks with: 100 storage, 101 phone, 102 camera.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            bool isSuccess = grantResults.Length > 0 && grantResults[0] == Permission.Granted;
            switch (requestCode)
            {
                case 100:
                    RaldeLinAndroidManager.GetWriteExternalStoragePermission(isSuccess);
                    break;
                case 101:
                    RaldeLinAndroidManager.GetCallPhonePermission(isSuccess);
                    break;
                case 102:
                    RaldeLinAndroidManager.GetCameraPermission(isSuccess);
                    break;
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Code 100 here is the battery optimisation settings page the manager opens.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == 100)
            {
                RaldeLinAndroidManager.GetIgnoreBatteryOptimizationsPermission(resultCode == Result.Ok);
            }
        }
    }
}
