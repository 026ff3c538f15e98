// Stands in for Android.Manifest of Xamarin.Android: the permission names 003 uses.
namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string BindJobService = "android.permission.BIND_JOB_SERVICE";
            public const string CallPhone = "android.permission.CALL_PHONE";
            public const string Camera = "android.permission.CAMERA";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
