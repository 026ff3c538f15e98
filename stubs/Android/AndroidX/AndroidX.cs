// Stands in for AndroidX.Core (ContextCompat, ActivityCompat, FileProvider) as 003 calls it:
// runtime permissions from the device's table, and content uris for the app's own files.
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>
        /// Granted when the app's manifest requests the permission and the user has not denied it.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            bool requested = AndroidDevice.GetPackage(context.PackageName).RequestedPermissions.Contains(permission);
            bool answer = !AndroidDevice.Permissions.TryGetValue(permission, out bool granted) || granted;
            return requested && answer ? Permission.Granted : Permission.Denied;
        }
    }

    public class FileProvider
    {
        /// <summary>
        /// The authority must be one the app's manifest declares a provider for.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            if (!AndroidDevice.GetPackage(context.PackageName).ProviderAuthorities.Contains(authority))
            {
                throw new Java.Lang.Exception("Couldn't find meta-data for provider with authority " + authority);
            }
            return Android.Net.Uri.ForFile("content://" + authority + "/files/" + System.IO.Path.GetFileName(file.Path), file.Path);
        }
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>
        /// The system asks the user; the answers come back later to the activity.
        /// </summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            AndroidDevice.Post(() => activity.OnRequestPermissionsResult(requestCode, permissions,
                permissions.Select(p => AndroidX.Core.Content.ContextCompat.CheckSelfPermission(activity, p)).ToArray()));
        }
    }
}
