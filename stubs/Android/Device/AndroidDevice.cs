// Stands in for the Android device itself (no Xamarin type of this name): the state the platform
// stand-ins read and write, kept in memory and under one data folder, and what the launcher and
// the user do to it. Tests and stubs/AndroidHost drive the app through this class.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Android
{
    public static class AndroidDevice
    {
        private const string INSTANCE_ID_EVENT = "com.google.firebase.INSTANCE_ID_EVENT";

        private static readonly Dictionary<string, InstalledPackage> packages = new Dictionary<string, InstalledPackage>();
        private static Assembly appCode;
        private static readonly object processStart = new object();
        /// <summary>
        /// The main thread of the app's running process (null: none), and of the last one started.
        /// </summary>
        private static MainThread mainThread;
        private static MainThread lastMainThread;

        /// <summary>
        /// The folder holding the device's storage: shared_prefs/ and one folder per package.
        /// </summary>
        public static string DataDir { get; private set; }

        public static bool NetworkConnected;
        /// <summary>
        /// The wifi network the device is on (null: none), as Android reports it, in quotes.
        /// </summary>
        public static string WifiSsid;
        public static string WifiIp;
        public static string WifiDns1;
        public static string WifiDns2;
        public static int WifiFrequency;
        public static byte[] WifiMac;

        /// <summary>
        /// What the user answers when asked for a permission; a permission not in the table is
        /// granted. Only permissions the app's manifest requests can be granted at all.
        /// </summary>
        public static readonly Dictionary<string, bool> Permissions = new Dictionary<string, bool>();
        public static readonly HashSet<string> BatteryOptimizationExempt = new HashSet<string>();
        public static readonly Dictionary<string, string> SystemSettings = new Dictionary<string, string>();
        public static readonly Dictionary<string, string> SecureSettings = new Dictionary<string, string>();

        public static readonly List<string> Toasts = new List<string>();
        /// <summary>
        /// Every intent an app started, in order.
        /// </summary>
        public static readonly List<Intent> Intents = new List<Intent>();
        /// <summary>
        /// The notifications in the shade.
        /// </summary>
        public static readonly List<Notification> Notifications = new List<Notification>();
        /// <summary>
        /// The list dialogs shown; DialogAnswer is the item the user taps (null: none yet, see
        /// AlertDialog.Choose).
        /// </summary>
        public static readonly List<AlertDialog> Dialogs = new List<AlertDialog>();
        public static int? DialogAnswer;
        /// <summary>
        /// The Forms alerts shown; AlertAnswer is the user's answer (null: the first button).
        /// </summary>
        public static readonly List<AlertArguments> Alerts = new List<AlertArguments>();
        public static bool? AlertAnswer;

        /// <summary>
        /// What the camera sees when the scanner opens (null: the user backs out).
        /// </summary>
        public static ZXing.Rendering.PixelData CameraPicture;

        /// <summary>
        /// Whether the user has set a screen lock (PIN, pattern or password); a new device has one.
        /// </summary>
        public static bool ScreenLock;

        public static readonly HashSet<string> FirebaseTopics = new HashSet<string>();

        /// <summary>
        /// What app code let escape on its main thread, each of which ended the app's process.
        /// </summary>
        public static readonly List<Exception> Crashes = new List<Exception>();

        public static string FirebaseToken
        {
            get { return Firebase.Iid.FirebaseInstanceId.token; }
        }

        public static Activity CurrentActivity { get; private set; }

        internal static int Pid { get; private set; } = 1000;

        internal static string AppPackageName { get; private set; }

        /// <summary>
        /// A new device whose storage is dataDir (kept as it is: an empty folder is a new
        /// install). Everything else goes back to how the device comes.
        /// </summary>
        public static void Reset(string dataDir)
        {
            Kill();
            Directory.CreateDirectory(dataDir);
            DataDir = dataDir;
            SharedPreferences.Forget();
            Android.App.Job.JobScheduler.CancelEverything();
            Firebase.Iid.FirebaseInstanceId.token = null;
            packages.Clear();
            appCode = null;
            AppPackageName = null;
            Build.Manufacturer = "Google";
            Build.Model = "Pixel 3";
            Build.Serial = "unknown";
            Build.VERSION.Sdk = "28";
            Build.VERSION.Release = "9";
            NetworkConnected = true;
            WifiSsid = "\"Office\"";
            WifiIp = "192.168.1.23";
            WifiDns1 = "192.168.1.1";
            WifiDns2 = "8.8.8.8";
            WifiFrequency = 5180;
            WifiMac = new byte[] { 0x3C, 0x28, 0x6D, 0x12, 0x34, 0x56 };
            Permissions.Clear();
            BatteryOptimizationExempt.Clear();
            SystemSettings.Clear();
            SystemSettings.Add(Android.Provider.Settings.System.ScreenBrightness, "102");
            SecureSettings.Clear();
            SecureSettings.Add(Android.Provider.Settings.Secure.AndroidId, Guid.NewGuid().ToString("N").Substring(0, 16));
            Toasts.Clear();
            Intents.Clear();
            Notifications.Clear();
            NotificationManager.Channels.Clear();
            Dialogs.Clear();
            DialogAnswer = 0;
            Alerts.Clear();
            AlertAnswer = null;
            CameraPicture = null;
            ScreenLock = true;
            FirebaseTopics.Clear();
            Crashes.Clear();
        }

        /// <summary>
        /// Installs the app whose code is appCode, from the AndroidManifest.xml beside it.
        /// </summary>
        public static void Install(Assembly appCode)
        {
            AndroidDevice.appCode = appCode;
            AppPackageName = Install(File.ReadAllText(Path.Combine(Path.GetDirectoryName(appCode.Location), "AndroidManifest.xml")));
        }

        /// <summary>
        /// Installs (or updates) the package an AndroidManifest.xml describes; returns its name.
        /// An update of the app itself keeps its package, host-set meta-data included, and takes
        /// only the new versionName: its code stays the app's assembly, whose whole manifest a
        /// new APK of it would bring.
        /// </summary>
        public static string Install(string manifestXml)
        {
            var package = InstalledPackage.Parse(manifestXml);
            lock (packages)
            {
                if (package.Name == AppPackageName && packages.TryGetValue(package.Name, out InstalledPackage app))
                {
                    app.VersionName = package.VersionName;
                    return package.Name;
                }
                packages[package.Name] = package;
            }
            return package.Name;
        }

        /// <summary>
        /// The user removes an installed package.
        /// </summary>
        public static void Uninstall(string packageName)
        {
            lock (packages)
            {
                packages.Remove(packageName);
            }
        }

        /// <summary>
        /// Sets a meta-data value of the installed app, as a build of it with another value in
        /// its AndroidManifest.xml would have it (such as the address of a server it talks to).
        /// </summary>
        public static void SetMetaData(string name, string value)
        {
            lock (packages)
            {
                GetPackage(AppPackageName).MetaData[name] = value;
            }
        }

        /// <summary>
        /// The user taps the app's icon: its launcher activity starts, or comes back if running.
        /// </summary>
        public static Activity Launch()
        {
            if (mainThread != null && CurrentActivity != null)
            {
                return CurrentActivity;
            }
            return StartApp(new Intent(Intent.ActionMain) { Component = ComponentType(GetPackage(AppPackageName).Launcher) });
        }

        /// <summary>
        /// Another app starts this app's launcher activity with an intent carrying these extras
        /// (name, value, name, value, ...).
        /// </summary>
        public static Activity LaunchFromApp(params string[] extras)
        {
            var intent = new Intent(Intent.ActionMain) { Component = ComponentType(GetPackage(AppPackageName).Launcher) };
            for (int i = 0; i + 1 < extras.Length; i += 2)
            {
                intent.PutExtra(extras[i], extras[i + 1]);
            }
            return StartApp(intent);
        }

        /// <summary>
        /// The user taps a notification: its intent goes to the activity it names.
        /// </summary>
        public static void Tap(Notification notification)
        {
            if (notification.AutoCancel)
            {
                lock (Notifications)
                {
                    Notifications.Remove(notification);
                }
            }
            StartActivity(null, notification.ContentIntent.Intent, -1);
        }

        /// <summary>
        /// The app's process ends at once: no lifecycle calls, its pending work is dropped and its
        /// connections close. Scheduled jobs, notifications and storage stay.
        /// </summary>
        public static void Kill()
        {
            end(mainThread);
            CurrentActivity = null;
        }

        /// <summary>
        /// The device runs the app's scheduled jobs now rather than at their time.
        /// </summary>
        public static void RunScheduledJobs()
        {
            Android.App.Job.JobScheduler.RunEverythingNow();
        }

        /// <summary>
        /// Whether the app's process has nothing to do: its main thread runs nothing, nothing is
        /// posted to it, and no async void method begun there waits (such as for a reply).
        /// </summary>
        public static bool Idle
        {
            get { return mainThread?.Idle != false; }
        }

        /// <summary>
        /// Runs action on the app's main thread, as the device delivers the user's input there, and
        /// returns once it is done (what it throws is thrown here). With no process, runs it here.
        /// </summary>
        public static void RunOnMainSync(Action action)
        {
            var thread = mainThread;
            if (thread == null)
            {
                action();
            }
            else
            {
                thread.Run(action);
            }
        }

        /// <summary>
        /// The page on screen: the top modal page, or else the main page, down through its
        /// navigation and flyout pages.
        /// </summary>
        public static Page Screen
        {
            get { return (CurrentActivity as FormsAppCompatActivity)?.Screen?.Current; }
        }

        /// <summary>
        /// The elements visible on screen, in tree order, with the rows of list views (and their
        /// group headers).
        /// </summary>
        public static IEnumerable<Element> ScreenElements()
        {
            var elements = new List<Element>();
            RunOnMainSync(() => elements.AddRange(screenElements()));
            return elements;
        }

        /// <summary>
        /// The screen's elements as the main thread sees them between two pieces of work.
        /// </summary>
        private static IEnumerable<Element> screenElements()
        {
            var seen = new HashSet<Element>();
            var stack = new Stack<Element>();
            if (Screen != null)
            {
                stack.Push(Screen);
            }
            while (stack.Count > 0)
            {
                var element = stack.Pop();
                if (!seen.Add(element) || (element is VisualElement visual && !visual.IsVisible))
                {
                    continue;
                }
                yield return element;
                IEnumerable<Element> children = ((IElementController)element).LogicalChildren;
                if (element is Xamarin.Forms.ListView list)
                {
                    children = children.Concat(rowsOf(list));
                }
                foreach (var child in children.Reverse())
                {
                    stack.Push(child);
                }
            }
        }

        /// <summary>
        /// The rows a list view shows (a grouped list: each group's header row, then its rows),
        /// read again when the app changed them while they were read.
        /// </summary>
        private static List<Element> rowsOf(Xamarin.Forms.ListView list)
        {
            ITemplatedItemsList<Cell> rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            while (true)
            {
                try
                {
                    return (!list.IsGroupingEnabled ? rows.Cast<Element>()
                        : Enumerable.Range(0, rows.Count).Select(rows.GetGroup).SelectMany(g => new[] { g.HeaderContent }.Concat(g))).ToList();
                }
                catch (Exception e) when (e is InvalidOperationException || e is ArgumentOutOfRangeException)
                {
                }
            }
        }

        /// <summary>
        /// The text an element shows: a label's, button's or cell's text, an entry's text or its
        /// placeholder when empty; null when it shows none.
        /// </summary>
        public static string TextOf(Element element)
        {
            switch (element)
            {
                case Label label: return label.Text ?? label.FormattedText?.ToString();
                case Xamarin.Forms.Button button: return button.Text;
                case InputView input when !string.IsNullOrEmpty(input.Text): return input.Text;
                case Entry entry: return entry.Placeholder;
                case Editor editor: return editor.Placeholder;
                case TextCell cell: return cell.Text;
                default: return null;
            }
        }

        internal static InstalledPackage GetPackage(string packageName)
        {
            lock (packages)
            {
                if (packageName != null && packages.TryGetValue(packageName, out InstalledPackage package))
                {
                    return package;
                }
            }
            throw new PackageManager.NameNotFoundException(packageName);
        }

        internal static List<InstalledPackage> Packages()
        {
            lock (packages)
            {
                return packages.Values.ToList();
            }
        }

        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            lock (Intents)
            {
                Intents.Add(intent);
            }
            if (intent.Component != null)
            {
                StartApp(intent);
            }
            else if (intent.Action == Intent.ActionView && intent.Type == "application/vnd.android.package-archive")
            {
                // The installer's screen covers the app until the user is done with it; replacing
                // the app's own package ends its process instead.
                var covered = CurrentActivity;
                covered?.Pause(false);
                Post(() =>
                {
                    if (installFrom(intent) == AppPackageName)
                    {
                        Kill();
                        return;
                    }
                    covered?.Resume();
                });
            }
            else if (intent.Action == Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations && from is Activity activity)
            {
                // The system asks the user; the answer comes back as the activity's result.
                bool allowed = !Permissions.TryGetValue("android.permission.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS", out bool answer) || answer;
                if (allowed)
                {
                    lock (BatteryOptimizationExempt)
                    {
                        BatteryOptimizationExempt.Add(activity.PackageName);
                    }
                }
                Post(() => activity.DeliverResult(requestCode, allowed ? Result.Ok : Result.Canceled));
            }
        }

        /// <summary>
        /// Starts an activity of this app, starting its process first when it is not running. An
        /// intent with ClearTop replaces a running activity of the same class.
        /// </summary>
        internal static Activity StartApp(Intent intent)
        {
            bool newProcess = ensureProcess();
            Activity activity = null;
            RunOnMainSync(() =>
            {
                var previous = CurrentActivity;
                if (previous != null)
                {
                    previous.Pause(previous.GetType() == intent.Component && (intent.Flags & ActivityFlags.ClearTop) != 0);
                }
                activity = (Activity)Activator.CreateInstance(intent.Component);
                activity.Intent = intent;
                CurrentActivity = activity;
                activity.Create();
                if (newProcess)
                {
                    Firebase.Iid.FirebaseInstanceId.OnProcessStart();
                }
            });
            return activity;
        }

        internal static void Finished(Activity activity)
        {
            if (CurrentActivity == activity)
            {
                CurrentActivity = null;
            }
        }

        /// <summary>
        /// A scheduled job runs on the main thread of the app's process, starting it if need be.
        /// </summary>
        internal static void RunJob(Type service, int jobId)
        {
            bool newProcess = ensureProcess();
            mainThread?.Post(() =>
            {
                ((Android.App.Job.JobService)Activator.CreateInstance(service)).OnStartJob(new Android.App.Job.JobParameters(jobId));
                if (newProcess)
                {
                    Firebase.Iid.FirebaseInstanceId.OnProcessStart();
                }
            });
        }

        /// <summary>
        /// Creates the app's service whose intent filter has this action (null: none has).
        /// </summary>
        internal static Service CreateService(string action)
        {
            string name = GetPackage(AppPackageName).Services.FirstOrDefault(s => s.Value.Contains(action)).Key;
            return name == null ? null : (Service)Activator.CreateInstance(ComponentType(name));
        }

        /// <summary>
        /// Posts work to the app's main thread, after the delay; work of a process that has since
        /// ended is dropped.
        /// </summary>
        internal static void Post(Action action, int delayMilliseconds = 0)
        {
            var thread = mainThread;
            Task.Delay(delayMilliseconds).ContinueWith(_ => thread?.Post(action));
        }

        /// <summary>
        /// The main thread of the app's running process, which Forms takes as its UI thread.
        /// </summary>
        internal static MainThread MainThread
        {
            get { return mainThread; }
        }

        /// <summary>
        /// A new process starts with the app's static state as the runtime first makes it.
        /// </summary>
        private static bool ensureProcess()
        {
            lock (processStart)
            {
                if (mainThread != null)
                {
                    return false;
                }
                // What the ended process's main thread runs is let finish first: here it cannot be
                // stopped as Android stops it, and it must not see the new statics.
                lastMainThread?.Join();
                Pid++;
                // As on Android, .NET's LocalApplicationData of the app lies in its files folder.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(DataDir, AppPackageName, "files", ".local", "share"));
                resetAppStatics();
                mainThread = lastMainThread = new MainThread(crashed);
                return true;
            }
        }

        /// <summary>
        /// The process whose main thread this is ends, unless it has already: its pending work is
        /// dropped and its connections close.
        /// </summary>
        private static bool end(MainThread thread)
        {
            if (thread == null || Interlocked.CompareExchange(ref mainThread, null, thread) != thread)
            {
                return false;
            }
            thread.End();
            closeAppStatics();
            return true;
        }

        /// <summary>
        /// App code let an exception escape on the main thread: the app crashes, as on Android.
        /// </summary>
        private static void crashed(MainThread thread, Exception e)
        {
            if (end(thread))
            {
                CurrentActivity = null;
                lock (Crashes)
                {
                    Crashes.Add(e);
                }
                Console.Error.WriteLine(e);
            }
        }

        private static IEnumerable<Type> appTypes()
        {
            var platform = typeof(AndroidDevice).Assembly;
            var assemblies = appCode.GetReferencedAssemblies().Select(Assembly.Load).Append(appCode)
                .Where(a => a != platform && !a.GetName().Name.StartsWith("Xamarin.") && a.GetReferencedAssemblies().Any(r => r.Name == "Xamarin.Forms.Core"));
            return assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters);
        }

        /// <summary>
        /// What the ending process holds open (its connections) closes with it: the disposable
        /// values of the app's static fields are disposed.
        /// </summary>
        private static void closeAppStatics()
        {
            foreach (var field in appTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
            {
                if (typeof(IDisposable).IsAssignableFrom(field.FieldType) && field.GetValue(null) is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
        }

        private static void resetAppStatics()
        {
            foreach (var type in appTypes())
            {
                var fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral).ToList();
                if (fields.Count == 0 || fields.Any(f => f.IsInitOnly))
                {
                    continue;
                }
                foreach (var field in fields)
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
                if (type.TypeInitializer != null)
                {
                    // Reflection does not run a type initializer twice; a call in IL does.
                    var initializer = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, type.Module, true);
                    var il = initializer.GetILGenerator();
                    il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
                    il.Emit(System.Reflection.Emit.OpCodes.Ret);
                    initializer.Invoke(null, null);
                }
            }
            var clearSubscribers = typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.NonPublic);
            clearSubscribers.Invoke(null, null);
            Xamarin.Forms.Application.ClearCurrent();
            // Forms of the ended process (its main thread) does not serve this one: until
            // Forms.Init, its calls throw as on a device.
            Device.PlatformServices = null;
        }

        private static Type ComponentType(string name)
        {
            string simpleName = name.Substring(name.LastIndexOf('.') + 1);
            var types = appCode.GetTypes();
            return types.FirstOrDefault(t => t.GetCustomAttributes().Any(a => (a as ActivityAttribute)?.Name == name || (a as ServiceAttribute)?.Name == name))
                ?? types.First(t => t.Name == simpleName);
        }

        /// <summary>
        /// The package installer: it reads the file the uri names (an APK, whose
        /// AndroidManifest.xml it takes, or that manifest itself) and installs that package. A
        /// content uri can be read only with the read grant; a file that describes no package
        /// installs nothing. Returns the name of the package installed (null: none).
        /// </summary>
        private static string installFrom(Intent intent)
        {
            string path = intent.Data?.FilePath;
            if (path == null || !File.Exists(path) || (intent.Data.Scheme == "content" && (intent.Flags & ActivityFlags.GrantReadUriPermission) == 0))
            {
                return null;
            }
            try
            {
                using (var file = File.OpenRead(path))
                {
                    bool isZip = file.ReadByte() == 'P' && file.ReadByte() == 'K';
                    file.Position = 0;
                    if (isZip)
                    {
                        using (var apk = new ZipArchive(file))
                        using (var reader = new StreamReader(apk.GetEntry("AndroidManifest.xml").Open()))
                        {
                            return Install(reader.ReadToEnd());
                        }
                    }
                    else
                    {
                        return Install(new StreamReader(file, Encoding.UTF8).ReadToEnd());
                    }
                }
            }
            catch (Exception e) when (e is XmlException || e is InvalidDataException || e is NullReferenceException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// A package on the device, as its AndroidManifest.xml describes it.
    /// </summary>
    internal sealed class InstalledPackage
    {
        private static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        public string Name;
        public string VersionName;
        public Dictionary<string, object> MetaData;
        public HashSet<string> RequestedPermissions;
        public HashSet<string> ProviderAuthorities;
        public string Launcher;
        /// <summary>
        /// Service class name to the actions of its intent filters.
        /// </summary>
        public Dictionary<string, List<string>> Services;

        public static InstalledPackage Parse(string manifestXml)
        {
            var manifest = XDocument.Parse(manifestXml).Root;
            var application = manifest.Element("application") ?? new XElement("application");
            string packageName = (string)manifest.Attribute("package");
            string name(XElement e)
            {
                string value = (string)e.Attribute(android + "name");
                return value.StartsWith(".") ? packageName + value : value;
            }
            List<string> filters(XElement e, string kind)
            {
                return e.Elements("intent-filter").Elements(kind).Select(a => (string)a.Attribute(android + "name")).ToList();
            }
            return new InstalledPackage
            {
                Name = packageName,
                VersionName = (string)manifest.Attribute(android + "versionName"),
                MetaData = application.Elements("meta-data").ToDictionary(name, e => (object)(string)e.Attribute(android + "value")),
                RequestedPermissions = manifest.Elements("uses-permission").Select(name).ToHashSet(),
                ProviderAuthorities = application.Elements("provider").Select(e => (string)e.Attribute(android + "authorities")).ToHashSet(),
                Launcher = application.Elements("activity").Where(a => filters(a, "action").Contains(Intent.ActionMain) && filters(a, "category").Contains("android.intent.category.LAUNCHER")).Select(name).FirstOrDefault(),
                Services = application.Elements("service").ToDictionary(name, e => filters(e, "action")),
            };
        }

        public ApplicationInfo ApplicationInfo(PackageInfoFlags flags)
        {
            return new ApplicationInfo(Name, (flags & PackageInfoFlags.MetaData) != 0 && MetaData.Count > 0 ? new Bundle(MetaData) : null);
        }

        public PackageInfo PackageInfo(PackageInfoFlags flags)
        {
            return new PackageInfo(Name, VersionName, ApplicationInfo(flags));
        }
    }
}
