// Stands in for Android.App.Job of Xamarin.Android (JobService, JobScheduler, JobInfo): the device's
// scheduler runs a scheduled job's service after its delay, in the app's process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;

namespace Android.App.Job
{
    public abstract class JobService : Service
    {
        public abstract bool OnStartJob(JobParameters @params);

        public abstract bool OnStopJob(JobParameters @params);
    }

    public sealed class JobParameters
    {
        internal JobParameters(int jobId)
        {
            JobId = jobId;
        }

        public int JobId { get; }
    }

    public enum NetworkType
    {
        None = 0,
        Any = 1,
    }

    public sealed class JobInfo
    {
        private JobInfo()
        {
        }

        public int Id { get; private set; }

        internal Type Service { get; private set; }

        internal long MinimumLatency { get; private set; }

        internal long OverrideDeadline { get; private set; }

        internal NetworkType NetworkType { get; private set; }

        public class Builder
        {
            private readonly JobInfo jobInfo = new JobInfo();

            public Builder(int jobId, ComponentName jobService)
            {
                jobInfo.Id = jobId;
                jobInfo.Service = jobService.Type;
            }

            public Builder SetMinimumLatency(long minLatencyMillis)
            {
                jobInfo.MinimumLatency = minLatencyMillis;
                return this;
            }

            public Builder SetOverrideDeadline(long maxExecutionDelayMillis)
            {
                jobInfo.OverrideDeadline = maxExecutionDelayMillis;
                return this;
            }

            public Builder SetRequiredNetworkType(NetworkType networkType)
            {
                jobInfo.NetworkType = networkType;
                return this;
            }

            /// <summary>
            /// Jobs stay scheduled across the app's process ending in this stand-in anyway.
            /// </summary>
            public Builder SetPersisted(bool isPersisted)
            {
                // The argument is ignored here; on Android a persisted job also outlives a reboot
                // of the device.
                return this;
            }

            public JobInfo Build()
            {
                return jobInfo;
            }
        }
    }

    public sealed class JobScheduler
    {
        public const int ResultSuccess = 1;

        private static readonly Dictionary<int, (CancellationTokenSource Cancel, JobInfo Job)> scheduled = new Dictionary<int, (CancellationTokenSource, JobInfo)>();

        internal JobScheduler()
        {
        }

        public void CancelAll()
        {
            CancelEverything();
        }

        /// <summary>
        /// Runs the job after its minimum latency once its network need is met, and at its
        /// deadline in any case. A job with the same id replaces the one scheduled.
        /// </summary>
        public int Schedule(JobInfo job)
        {
            var cancel = new CancellationTokenSource();
            lock (scheduled)
            {
                if (scheduled.TryGetValue(job.Id, out var old))
                {
                    old.Cancel.Cancel();
                }
                scheduled[job.Id] = (cancel, job);
            }
            Task.Run(async () =>
            {
                await Task.Delay(TimeSpan.FromMilliseconds(job.MinimumLatency), cancel.Token);
                if (job.NetworkType != NetworkType.None && !AndroidDevice.NetworkConnected)
                {
                    // With no network, the job runs at its deadline anyway and not sooner when the
                    // network returns, unlike Android, which runs it once the network connects; an
                    // unset deadline counts as 0 here, so such a job runs at once without a
                    // network, where Android waits for one.
                    await Task.Delay(TimeSpan.FromMilliseconds(Math.Max(0, job.OverrideDeadline - job.MinimumLatency)), cancel.Token);
                }
                lock (scheduled)
                {
                    if (cancel.IsCancellationRequested)
                    {
                        return;
                    }
                    scheduled.Remove(job.Id);
                }
                try
                {
                    AndroidDevice.RunJob(job.Service, job.Id);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            });
            // Always success here, where Android's scheduler can also answer ResultFailure.
            return ResultSuccess;
        }

        internal static void CancelEverything()
        {
            lock (scheduled)
            {
                foreach (var job in scheduled.Values)
                {
                    job.Cancel.Cancel();
                }
                scheduled.Clear();
            }
        }

        /// <summary>
        /// Runs every scheduled job at once, ahead of its time, as `adb shell cmd jobscheduler run -f`
        /// does.
        /// </summary>
        internal static void RunEverythingNow()
        {
            List<JobInfo> jobs;
            lock (scheduled)
            {
                jobs = scheduled.Values.Select(s => s.Job).ToList();
                CancelEverything();
            }
            jobs.ForEach(job => AndroidDevice.RunJob(job.Service, job.Id));
        }
    }
}
