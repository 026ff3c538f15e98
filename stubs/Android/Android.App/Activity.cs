// Stands in for Android.App.Activity and Android.App.Service of Xamarin.Android, with the
// attributes 003 puts on them. The device (AndroidDevice) creates them and runs their lifecycle.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        private bool destroyed;

        public Intent Intent { get; set; }

        public Window Window { get; } = new Window();

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            AndroidDevice.StartActivity(this, intent, requestCode);
        }

        /// <summary>
        /// Runs OnPause, OnStop and OnDestroy before returning, whereas Android calls them later on
        /// the main thread, after Finish has returned.
        /// </summary>
        public void Finish()
        {
            Pause(true);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        internal void Create()
        {
            OnCreate(null);
            OnStart();
            OnResume();
        }

        /// <summary>
        /// The activity comes back on screen after another covered it.
        /// </summary>
        internal void Resume()
        {
            if (!destroyed)
            {
                OnStart();
                OnResume();
            }
        }

        internal void Pause(bool finish)
        {
            if (destroyed)
            {
                return;
            }
            OnPause();
            OnStop();
            if (finish)
            {
                destroyed = true;
                OnDestroy();
                AndroidDevice.Finished(this);
            }
        }

        internal void DeliverResult(int requestCode, Result resultCode)
        {
            // Data is always null here, unlike Android, which passes the Intent that the finished
            // activity gave to SetResult.
            OnActivityResult(requestCode, resultCode, null);
        }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class Service : Context
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }

        public string Label { get; set; }

        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }

        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }
}
