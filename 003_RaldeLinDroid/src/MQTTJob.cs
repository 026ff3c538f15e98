/*
 * Runs MQTTManager.Connect each time the job starts and then schedules the job again, so the
 * connection is retried about once a minute. The job persists across device reboots and needs any
 * kind of network.
 */
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.OS;
using Java.Lang;
using RaldeLin.Droid;

namespace RaldeLin.Droid
{
    [Service(Name = "com.galreria.auth.data.MQTTJob",
        Permission = Android.Manifest.Permission.BindJobService)]
    public class MQTTJob : JobService
    {
        public override bool OnStartJob(JobParameters jobParams)
        {
            App.SetLog("MQTTJob：OnStartJob");
            MQTTManager.Connect(this);
            App.SetLog("MQTTJob：Connect");
            var jobScheduler = (JobScheduler)GetSystemService(JobSchedulerService);
            // CancelAll removes every job this app has scheduled, not just this one, before the
            // next run is queued under PushUtils.MQTT_JOB_ID.
            jobScheduler.CancelAll();
            ComponentName serviceComponent = new ComponentName(this, Class.FromType(typeof(MQTTJob)));
            JobInfo jobInfo = new JobInfo.Builder(PushUtils.MQTT_JOB_ID, serviceComponent)
                .SetMinimumLatency(1000 * 60)               //delay time
                .SetOverrideDeadline(1000 * 60 + 1000)      //max delay time
                .SetRequiredNetworkType(NetworkType.Any)                // 不論行動網路或WiFi
                .SetPersisted(true)
                .Build();
            jobScheduler.Schedule(jobInfo);
            App.SetLog("MQTTJob：Schedule");
            // Returning true tells the JobScheduler that the work is still in progress.
            return true;
        }

        public override bool OnStopJob(JobParameters jobParams)
        {
            return false;
        }
    }
}
