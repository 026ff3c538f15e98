// Stands in for Android.Provider.Settings of Xamarin.Android: the device's System and Secure
// settings tables, read as 003 reads them.
using Android.Content;

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
        public const string ActionRequestIgnoreBatteryOptimizations = "android.settings.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS";

        public class SettingNotFoundException : Java.Lang.Exception
        {
            public SettingNotFoundException(string name) : base(name)
            {
            }
        }

        public static class System
        {
            public const string ScreenBrightness = "screen_brightness";

            /// <summary>
            /// As on Android, a setting moved to the Secure table (android_id among them) is read
            /// from there.
            /// </summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                var table = name == Secure.AndroidId ? AndroidDevice.SecureSettings : AndroidDevice.SystemSettings;
                return table.TryGetValue(name, out string value) ? value : null;
            }

            public static float GetFloat(ContentResolver resolver, string name)
            {
                string value = GetString(resolver, name);
                if (value == null)
                {
                    throw new SettingNotFoundException(name);
                }
                return float.Parse(value, global::System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public static class Secure
        {
            public const string AndroidId = "android_id";
        }
    }
}
