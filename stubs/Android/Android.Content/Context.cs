// Stands in for Android.Content.Context of Xamarin.Android (the members 003 calls), backed by the
// device: preferences, the package's files under the data folder, system services, activities.
using System;
using System.IO;
using Android.App;
using Android.App.Job;
using Android.Content.PM;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;

namespace Android.Content
{
    public abstract class Context
    {
        public const string ConnectivityService = "connectivity";
        public const string JobSchedulerService = "jobscheduler";
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string WifiService = "wifi";

        private readonly string packageName;

        protected Context() : this(AndroidDevice.AppPackageName)
        {
        }

        internal Context(string packageName)
        {
            this.packageName = packageName;
        }

        public string PackageName
        {
            get { return packageName; }
        }

        public PackageManager PackageManager
        {
            get { return PackageManager.Device; }
        }

        public ContentResolver ContentResolver
        {
            get { return ContentResolver.Device; }
        }

        /// <summary>
        /// Throws PackageManager.NameNotFoundException when that package is not installed.
        /// </summary>
        public Context CreatePackageContext(string packageName, PackageContextFlags flags)
        {
            // The flags are ignored and no code of that package is loaded; only the check that the
            // package is installed is made.
            AndroidDevice.GetPackage(packageName);
            return new PackageContext(packageName);
        }

        /// <summary>
        /// The same store for the same name, whichever context asks.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return SharedPreferences.Get(name);
        }

        public Stream OpenFileInput(string name)
        {
            // A missing file throws System.IO.FileNotFoundException here, where Xamarin.Android
            // throws Java.IO.FileNotFoundException.
            return new FileStream(Path.Combine(dir("data", "files"), name), FileMode.Open, FileAccess.Read);
        }

        public Stream OpenFileOutput(string name, FileCreationMode mode)
        {
            return new FileStream(Path.Combine(dir("data", "files"), name), mode == FileCreationMode.Append ? FileMode.Append : FileMode.Create);
        }

        public Java.IO.File GetExternalFilesDir(string type)
        {
            return new Java.IO.File(dir("external", "files", type));
        }

        public Java.IO.File[] GetExternalCacheDirs()
        {
            return new[] { new Java.IO.File(dir("external", "cache")) };
        }

        public object GetSystemService(string name)
        {
            switch (name)
            {
                case ConnectivityService: return new ConnectivityManager();
                case JobSchedulerService: return new JobScheduler();
                case NotificationService: return new NotificationManager();
                case PowerService: return new PowerManager();
                case WifiService: return new WifiManager();
                default: return null;
            }
        }

        public void StartActivity(Intent intent)
        {
            AndroidDevice.StartActivity(this, intent, -1);
        }

        /// <summary>
        /// A folder of this package under the device's data folder, made when asked for, as
        /// Android makes the app's folders.
        /// </summary>
        private string dir(params string[] parts)
        {
            string path = Path.Combine(AndroidDevice.DataDir, packageName, Path.Combine(parts));
            Directory.CreateDirectory(path);
            return path;
        }

        private sealed class PackageContext : Context
        {
            public PackageContext(string packageName) : base(packageName)
            {
            }
        }
    }

    public sealed class ContentResolver
    {
        internal static readonly ContentResolver Device = new ContentResolver();

        private ContentResolver()
        {
        }
    }

    public sealed class ComponentName
    {
        internal readonly Type Type;

        public ComponentName(Context context, Java.Lang.Class cls)
        {
            Type = cls.Type;
        }
    }

    public enum PackageContextFlags
    {
        IncludeCode = 1,
    }

    public enum FileCreationMode
    {
        Private = 0,
        MultiProcess = 4,
        Append = 32768,
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        ReorderToFront = 0x20000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
    }
}
