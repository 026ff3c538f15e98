// Stands in for Xamarin.Forms.Forms.Init and ExportRendererAttribute of
// Xamarin.Forms.Platform.Android: Forms on this device, with RuntimePlatform "Android", the
// services Forms asks for, and the renderers the app exports registered.
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            // The idiom is always Phone in this stub, whereas Xamarin.Forms on Android picks
            // Tablet for wide screens.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        /// <summary>
        /// A phone screen of 1080 x 2160 pixels at density 2.75.
        /// </summary>
        private sealed class AndroidDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize
            {
                get { return new Size(1080, 2160); }
            }

            public override Size ScaledScreenSize
            {
                get { return new Size(1080 / ScalingFactor, 2160 / ScalingFactor); }
            }

            public override double ScalingFactor
            {
                get { return 2.75; }
            }
        }

        private sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }

        /// <summary>
        /// The UI thread is the main thread of the process that called Init.
        /// </summary>
        private sealed class AndroidPlatformServices : IPlatformServices
        {
            private readonly Android.MainThread mainThread = Android.AndroidDevice.MainThread;

            public bool IsInvokeRequired
            {
                get { return !mainThread.IsCurrent; }
            }

            public string RuntimePlatform
            {
                get { return Device.Android; }
            }

            /// <summary>
            /// This is always Light in this stub, whereas Xamarin.Forms on Android follows the
            /// device's night mode.
            /// </summary>
            public OSAppTheme RequestedTheme
            {
                get { return OSAppTheme.Light; }
            }

            public void BeginInvokeOnMainThread(Action action)
            {
                mainThread.Post(action);
            }

            public Ticker CreateTicker()
            {
                return new AndroidTicker();
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input)
            {
                return GetMD5Hash(input);
            }

            public string GetMD5Hash(string input)
            {
                return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
            }

            /// <summary>
            /// Android's text sizes, in sp.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Subtitle: return 16;
                    case NamedSize.Title: return 24;
                    default: return 14;
                }
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                // The callback runs on a thread-pool thread in this stub, not on the UI thread
                // where Xamarin.Forms runs it, so code it calls that needs the main thread must
                // post there itself.
                Task.Run(async () =>
                {
                    do
                    {
                        await Task.Delay(interval);
                    }
                    while (callback());
                });
            }

            public Color GetNamedColor(string name)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// This throws in this stub, whereas Xamarin.Forms downloads the stream from the URI.
            /// </summary>
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                throw new NotSupportedException();
            }

            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                throw new NotSupportedException();
            }

            public void OpenUriAction(Uri uri)
            {
                throw new NotSupportedException();
            }

            public void QuitApplication()
            {
                throw new NotSupportedException();
            }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                throw new NotSupportedException();
            }
        }

        private sealed class AndroidTicker : Ticker
        {
            private Timer timer;

            protected override void EnableTimer()
            {
                // Signals come every 16 ms from a timer thread in this stub, not from frames on
                // the UI thread as with Xamarin.Forms.
                timer = new Timer(_ => SendSignals(), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }
}
