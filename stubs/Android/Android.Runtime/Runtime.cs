// Stands in for Android.Runtime.GeneratedEnumAttribute and ResourceIdManager of Xamarin.Android.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Xamarin rewrites library resource ids here when the app starts. This app has one
        /// assembly of resources, whose ids are final, so there is nothing to update.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
