// Stands in for Android.OS of Xamarin.Android: Build values, Bundle, PowerManager, Process, Looper
// and Handler, as 003 calls them.
using System.Collections.Generic;

namespace Android.OS
{
    /// <summary>
    /// The device's build values; AndroidDevice.Reset sets them, and a test may change them.
    /// </summary>
    public static class Build
    {
        public static string Manufacturer;
        public static string Model;
        public static string Serial;

        public static class VERSION
        {
            public static string Sdk;
            public static string Release;

            public static BuildVersionCodes SdkInt
            {
                get { return (BuildVersionCodes)int.Parse(Sdk); }
            }
        }
    }

    public enum BuildVersionCodes
    {
        N = 24,
        O = 26,
        P = 28,
    }

    public sealed class Bundle
    {
        private readonly Dictionary<string, object> map;

        internal Bundle(Dictionary<string, object> map)
        {
            this.map = map;
        }

        public object Get(string key)
        {
            return map.TryGetValue(key, out object value) ? value : null;
        }
    }

    public sealed class PowerManager
    {
        internal PowerManager()
        {
        }

        public bool IsIgnoringBatteryOptimizations(string packageName)
        {
            lock (AndroidDevice.BatteryOptimizationExempt)
            {
                return AndroidDevice.BatteryOptimizationExempt.Contains(packageName);
            }
        }
    }

    public static class Process
    {
        public static int MyPid()
        {
            return AndroidDevice.Pid;
        }

        /// <summary>
        /// Killing the app's own process closes the app at once, with no lifecycle calls; the host
        /// goes on.
        /// </summary>
        public static void KillProcess(int pid)
        {
            if (pid == AndroidDevice.Pid)
            {
                AndroidDevice.Kill();
            }
        }
    }

    /// <summary>
    /// The main looper is the main thread of the app's process running now (none once it ended).
    /// </summary>
    public sealed class Looper
    {
        internal readonly MainThread Thread;

        private Looper(MainThread thread)
        {
            Thread = thread;
        }

        public static Looper MainLooper
        {
            get { return new Looper(AndroidDevice.MainThread); }
        }
    }

    public class Handler
    {
        private readonly Looper looper;

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        /// <summary>
        /// Queues action on the looper's thread; false when the looper was taken with no process
        /// running. Work for a process that ended since is dropped, as its thread is gone.
        /// </summary>
        public bool Post(System.Action action)
        {
            looper.Thread?.Post(action);
            return looper.Thread != null;
        }
    }
}
