// Stands in for Android.Content.PM of Xamarin.Android: the package manager 003 asks about this app
// and the other installed packages, with their versions and meta-data.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Content.PM
{
    public sealed class PackageManager
    {
        internal static readonly PackageManager Device = new PackageManager();

        private PackageManager()
        {
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }

        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
        {
            return AndroidDevice.GetPackage(packageName).ApplicationInfo(flags);
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return AndroidDevice.GetPackage(packageName).PackageInfo(flags);
        }

        public IList<PackageInfo> GetInstalledPackages(PackageInfoFlags flags)
        {
            return AndroidDevice.Packages().Select(p => p.PackageInfo(flags)).ToList();
        }

        public IList<ApplicationInfo> GetInstalledApplications(PackageInfoFlags flags)
        {
            return AndroidDevice.Packages().Select(p => p.ApplicationInfo(flags)).ToList();
        }

        /// <summary>
        /// Null unless the package is installed and has a launcher activity.
        /// </summary>
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            var package = AndroidDevice.Packages().FirstOrDefault(p => p.Name == packageName);
            if (package?.Launcher == null)
            {
                return null;
            }
            // Android's launch intent also names the launcher activity, adds the LAUNCHER category
            // and sets NewTask; this one carries only the action and the package.
            return new Intent(Intent.ActionMain) { Package = packageName };
        }
    }

    public sealed class ApplicationInfo
    {
        internal ApplicationInfo(string packageName, Bundle metaData)
        {
            PackageName = packageName;
            MetaData = metaData;
        }

        public string PackageName { get; }

        /// <summary>
        /// Null unless asked for with PackageInfoFlags.MetaData.
        /// </summary>
        public Bundle MetaData { get; }
    }

    public sealed class PackageInfo
    {
        internal PackageInfo(string packageName, string versionName, ApplicationInfo applicationInfo)
        {
            PackageName = packageName;
            VersionName = versionName;
            ApplicationInfo = applicationInfo;
        }

        public string PackageName { get; }

        public string VersionName { get; }

        public ApplicationInfo ApplicationInfo { get; }
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MetaData = 128,
        SharedLibraryFiles = 1024,
        MatchUninstalledPackages = 8192,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}
