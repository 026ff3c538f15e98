/*
 * Drives the app catalogue as a signed-in user through the harness: elements are found on screen
 * by type, text or image file name, and taps are injected on the main thread, while the company
 * server's records are read and changed in-process. Touch underlies most of the helpers. It clicks
 * a button, or fires the nearest tap recognizer up the parent chain. Row, TapRow, TapInRow and
 * ShowTab build on it to reach list rows and category tabs. The constructor snapshots the server's
 * installs and comments, and Dispose puts them back, because the server outlives each test. Tests
 * that change an app record with SetAppField restore the old value in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android;
using CarouselView.FormsPlugin.Abstractions;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;
using static RaldeLin.Tests.AppHarness;

namespace RaldeLin.Tests
{
    /// <summary>
    /// The app catalogue, from a signed-in start: the list by category, an app's detail page,
    /// installing and opening, favourites, comments, version records, photos, calling the owner
    /// and the QR page.
    /// </summary>
    [Collection("App")]
    public class CatalogueTests : IDisposable
    {
        /// <summary>
        /// The app id the server's records and the test manifests use for WingHR; the store's own
        /// id appears written out where it is needed.
        /// </summary>
        const string WINGHR = "KaYwqPna2We";

        /// <summary>
        /// Copies made by ToList at construction: new lists, so later adds on the server do not
        /// reach them, though the entries themselves are shared objects.
        /// </summary>
        readonly List<CompanyServer.Install> installs;
        readonly List<CompanyServer.Comment> comments;

        /// <summary>
        /// The server lives as long as the test process: the installs and comments a test here
        /// adds are taken back afterwards.
        /// </summary>
        public CatalogueTests()
        {
            (installs, comments) = Read(s => (s.Installs.ToList(), s.Comments.ToList()));
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs after every test and undoes
        /// whatever it posted or installed.
        /// </summary>
        public void Dispose()
        {
            // Clearing and refilling keeps the server's own list objects in place rather than
            // swapping them, so anything holding those lists sees the restored content.
            Read(s =>
            {
                s.Installs.Clear();
                s.Installs.AddRange(installs);
                s.Comments.Clear();
                s.Comments.AddRange(comments);
                // The value is ignored; Read needs the delegate to return something.
                return 0;
            });
        }

        /// <summary>
        /// The section count line under each header, e.g. Count(2) puts 2 into the app_count text,
        /// matching a section of two rows.
        /// </summary>
        static string Count(int apps)
        {
            return string.Format(Text("app_count"), apps);
        }

        /// <summary>
        /// The texts of the list the carousel shows: section headers and rows, in order.
        /// </summary>
        static string[] ListTexts()
        {
            // Waits for the first ListView, then keeps every screen element under it that has
            // text, in screen order: a header, its count line, then each row's name, version and
            // button text.
            var list = WaitFor(() => AndroidDevice.ScreenElements().OfType<ListView>().FirstOrDefault());
            return AndroidDevice.ScreenElements().Where(e => Within(e, list)).Select(AndroidDevice.TextOf).Where(t => t != null).ToArray();
        }

        /// <summary>
        /// Only strict ancestors count; the element itself is not within itself, and reaching the
        /// root without a match gives false.
        /// </summary>
        static bool Within(Element element, Element ancestor)
        {
            for (var parent = element.Parent; parent != null; parent = parent.Parent)
            {
                if (parent == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        static TabView Tab(string name)
        {
            // Waits until a tab with exactly this name is on screen, so callers can use it
            // straight after a page change.
            return WaitFor(() => AndroidDevice.ScreenElements().OfType<TabView>().FirstOrDefault(t => t.GetTabName() == name));
        }

        /// <summary>
        /// Touches an element: a button is clicked, anything else runs the tap gesture of it or
        /// of the nearest parent that has one.
        /// </summary>
        static void Touch(Element element)
        {
            if (element is Button button)
            {
                // Buttons get a click event rather than a tap, run on the main thread like every
                // UI change here.
                AndroidDevice.RunOnMainSync(button.SendClicked);
                return;
            }
            // The element must be a View, and some ancestor must carry a TapGestureRecognizer;
            // otherwise the cast or the climb past the root throws.
            var view = (View)element;
            while (!view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                view = (View)view.Parent;
            }
            // Only the first tap recognizer fires, with the view that owns it as sender.
            AndroidDevice.RunOnMainSync(() => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view));
        }

        static void TapImage(string file)
        {
            // Matches on the exact file name of a FileImageSource; images from other source types
            // give null and never match.
            Touch(WaitFor(() => AndroidDevice.ScreenElements().OfType<Image>().FirstOrDefault(i => (i.Source as FileImageSource)?.File == file)));
        }

        /// <summary>
        /// The list row showing this app's name.
        /// </summary>
        static ViewCell Row(string appName)
        {
            // The first cell with any descendant whose text equals the name exactly; the screen is
            // scanned again for each candidate cell.
            return WaitFor(() => AndroidDevice.ScreenElements().OfType<ViewCell>().FirstOrDefault(c => AndroidDevice.ScreenElements().Any(e => Within(e, c) && AndroidDevice.TextOf(e) == appName)));
        }

        static void TapRow(string appName)
        {
            var row = Row(appName);
            // The row's parent must be a ListView; the cast throws otherwise.
            var list = (ListView)row.Parent;
            var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            // Grouped lists (sections) need the group and the index inside it, both looked up from
            // the row's bound item; a flat list needs only the global index.
            if (list.IsGroupingEnabled)
            {
                var place = rows.GetGroupAndIndexOfItem(row.BindingContext);
                AndroidDevice.RunOnMainSync(() => list.NotifyRowTapped(place.Item1, place.Item2, row));
            }
            else
            {
                AndroidDevice.RunOnMainSync(() => list.NotifyRowTapped(rows.GetGlobalIndexOfItem(row.BindingContext), row));
            }
        }

        /// <summary>
        /// Taps the element showing this text in the app's list row (its button).
        /// </summary>
        static void TapInRow(string appName, string text)
        {
            var row = Row(appName);
            // The first element in the row with this text; Touch then climbs from it to the button
            // or tap recognizer.
            Touch(AndroidDevice.ScreenElements().First(e => Within(e, row) && AndroidDevice.TextOf(e) == text));
        }

        /// <summary>
        /// The user switches to this category tab and waits for its list.
        /// </summary>
        static string[] ShowTab(string name)
        {
            var tab = Tab(name);
            // The tab is switched by touching its first label, as a user would; ListTexts then
            // waits for a list to show.
            Touch(AndroidDevice.ScreenElements().OfType<Label>().First(l => Within(l, tab)));
            return ListTexts();
        }

        /// <summary>
        /// The device gets this company app installed (from elsewhere than the store's list).
        /// </summary>
        static void InstallOnDevice(string packageName, string version, string appId)
        {
            // A minimal manifest: the package name, versionName for version comparisons, the
            // app.id meta-data that ties the package to the store record, and a launcher activity
            // so it can be opened. Values go in unescaped, so they must not contain quotes.
            AndroidDevice.Install("<manifest xmlns:android=\"http://schemas.android.com/apk/res/android\" package=\"" + packageName + "\" android:versionName=\"" + version + "\">"
                + "<application><meta-data android:name=\"app.id\" android:value=\"" + appId + "\" />"
                + "<activity android:name=\".Main\"><intent-filter><action android:name=\"android.intent.action.MAIN\" /><category android:name=\"android.intent.category.LAUNCHER\" /></intent-filter></activity>"
                + "</application></manifest>");
        }

        /// <summary>
        /// The user pulls the list down.
        /// </summary>
        static void PullToRefresh()
        {
            var list = (IListViewController)WaitFor(() => AndroidDevice.ScreenElements().OfType<ListView>().FirstOrDefault());
            // Raises the same refresh a pull-down gesture would, on the main thread.
            AndroidDevice.RunOnMainSync(list.SendRefreshing);
        }

        static T Read<T>(Func<CompanyServer.AppStoreServer, T> read)
        {
            // All server access goes through Server.Read, with the delegate receiving the server
            // itself.
            return Server.Read(read);
        }

        static Label Shown(string text)
        {
            // Null when no label has exactly this text, which lets it serve as a wait condition.
            return AndroidDevice.ScreenElements().OfType<Label>().FirstOrDefault(l => l.Text == text);
        }

        static string[] Dots()
        {
            // Image file names ending in _point.png, in screen order, one per carousel position.
            return AndroidDevice.ScreenElements().OfType<Image>().Select(i => (i.Source as FileImageSource)?.File).Where(f => f != null && f.EndsWith("_point.png")).ToArray();
        }

        static void TapScreenshot(int index)
        {
            // The screenshot whose tap recognizer's CommandParameter is the string form of the
            // index; a parameter that is not a string never equals it.
            Touch(AndroidDevice.ScreenElements().OfType<Image>().First(i => i.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => index.ToString().Equals(g.CommandParameter))));
        }

        /// <summary>
        /// Sets a field of the server's record of this app; returns what it held.
        /// </summary>
        static JToken SetAppField(string appId, string field, JToken value)
        {
            return Read(s =>
            {
                // Single throws if the id is missing or appears twice; the record is a JSON object
                // edited in place.
                var app = s.Apps.Single(a => (string)a["app_id"] == appId);
                var old = app[field];
                app[field] = value;
                // The old token goes back to the caller, which restores it in a finally block.
                return old;
            });
        }

        /// <summary>
        /// Taps the favourite spot at the right of the detail status bar, whatever it shows.
        /// </summary>
        static void TapFavouriteSpot()
        {
            // Found by name rather than by icon, because an app that is not installed shows no
            // heart there.
            Touch(WaitFor(() => AndroidDevice.ScreenElements().OfType<DetailStatusBar>().Single().FindByName<Image>("iRight")));
        }

        static string FavouriteIcon()
        {
            // Null when the spot shows no file image at all, as for an app not installed.
            return (AndroidDevice.ScreenElements().OfType<DetailStatusBar>().Single().FindByName<Image>("iRight").Source as FileImageSource)?.File;
        }

        static void Back()
        {
            // Back is the status bar's previous-arrow image, not the system back key.
            TapImage("icon_statusbar_previous.png");
        }

        /// <summary>
        /// The user opens the side menu from the status bar's user icon.
        /// </summary>
        static void OpenSideMenu()
        {
            TapImage("icon_statusbar_user.png");
            // The main page must be a MasterDetailPage by now; the wait ends once the side menu is
            // presented.
            WaitFor(() => ((MasterDetailPage)Application.Current.MainPage).IsPresented);
        }

        /// <summary>
        /// Opens WingHR's detail page from its category tab.
        /// </summary>
        static AppDetailViewModel OpenWingHR()
        {
            // WingHR sits in the hrga category, so that tab has to be showing before its row can
            // be tapped.
            ShowTab(Text("hrga"));
            TapRow("WingHR");
            // The comments are the last the page fills in.
            WaitFor(() => Screen is AppDetailPage && FindText("It is planned for 2.4.") != null);
            // The detail page's view model, so tests can read its title and photo paths.
            return (AppDetailViewModel)Screen.BindingContext;
        }

        [Fact]
        public void ListShowsCatalogueByCategoryTabsThatMoveWithCarousel()
        {
            SignIn();
            // Waits for all four category tabs, since the list loads after sign-in.
            WaitFor(() => AndroidDevice.ScreenElements().OfType<TabView>().Count() == 4);
            Assert.Equal(new[] { Text("user"), Text("mis"), Text("hrga"), Text("other") }, AndroidDevice.ScreenElements().OfType<TabView>().Select(t => t.GetTabName()));
            // The first tab, the installed page, starts selected.
            Assert.True(Tab(Text("user")).GetTabIsSelected());
            // The installed page: this app itself, under its category.
            Assert.Equal(new[] { Text("mis"), Count(1), "App Store", "1.0.0" }, ListTexts());

            Assert.Equal(new[] { Text("not_installed_apps"), Count(2), "WingHR", "2.3.1", Text("install"), "Expenses", "1.2.0", Text("install") }, ShowTab(Text("hrga")));
            var carousel = AndroidDevice.ScreenElements().OfType<CarouselViewControl>().Single();
            // Tabs run user, mis, hrga, other, so showing hrga puts the carousel at position 2.
            Assert.Equal(2, carousel.Position);

            // A swipe of the carousel selects the tab with it.
            AndroidDevice.RunOnMainSync(() => carousel.Position = 3);
            // Position 3 is the fourth tab, other, and the previous tab loses its selection.
            Assert.True(Tab(Text("other")).GetTabIsSelected());
            Assert.False(Tab(Text("hrga")).GetTabIsSelected());
            Assert.Equal(new[] { Text("not_installed_apps"), Count(1), "Meeting Rooms", "1.4.0", Text("install") }, ListTexts());
        }

        [Fact]
        public void PullToRefreshReloadsTheList()
        {
            SignIn();
            Assert.Equal(new[] { Text("mis"), Count(1), "App Store", "1.0.0" }, ListTexts());
            // An app installed outside the store only joins the list once the list reloads.
            InstallOnDevice("com.corp.meeting", "1.4.0", "Qm7TzR2pLxA");
            PullToRefresh();
            WaitFor(() => ListTexts().Contains("Meeting Rooms"));
            // It appears on the installed page under its own category, other, with a launch
            // button.
            Assert.Equal(new[] { Text("mis"), Count(1), "App Store", "1.0.0", Text("other"), Count(1), "Meeting Rooms", "1.4.0", Text("launch") }, ListTexts());
        }

        [Fact]
        public void UnreachableServerShowsTheCachedListAsTheDeviceHasIt()
        {
            SignIn();
            ListTexts();
            // WingHR is installed after the list was cached, so the cached list must be matched
            // against the device's current packages.
            InstallOnDevice("com.corp.winghr", "2.3.1", WINGHR);
            AndroidDevice.NetworkConnected = false;
            Restart();
            var alert = WaitFor(() => Alerts().LastOrDefault());
            // The connection alert adds the last_data text, a blank line apart.
            Assert.Equal(Text("fail_msg_connection_exception") + "\n\n" + Text("last_data"), alert.Message);
            // WingHR shows as installed although it was not when the list was cached.
            Assert.Equal(new[] { Text("installed_apps"), Count(1), "WingHR", "2.3.1", Text("launch"), Text("not_installed_apps"), Count(1), "Expenses", "1.2.0", Text("install") }, ShowTab(Text("hrga")));
        }

        [Fact]
        public void WithoutCachedListTheErrorTextRetriesOnTap()
        {
            // The connection drops just as the user confirms the sign-in: no list was ever loaded.
            NewInstall();
            // Sign-in itself needs the network; only the step after it runs offline.
            AndroidDevice.NetworkConnected = true;
            Start();
            Type("E0001");
            Tap(Text("confirm"));
            WaitFor(() => Screen is VerifyPage);
            Type(Server.VerifyCode("E0001"));
            Tap(Text("login"));
            WaitFor(() => FindText(Text("login_success")) != null, 15000);
            AndroidDevice.NetworkConnected = false;
            // The confirm tap after sign-in asks for the list, which fails without network.
            Tap(Text("confirm"));

            string error = Text("fail_msg_connection_exception") + "\n\n" + Text("please_retry");
            // The page keeps the error plus please_retry as text, while the alert shows the bare
            // message.
            WaitFor(() => FindText(error));
            Assert.Equal(Text("fail_msg_connection_exception"), Alerts().Last().Message);
            AndroidDevice.NetworkConnected = true;
            // Tapping the error text retries; with the network back the list loads and the text
            // goes.
            Tap(error);
            Assert.Equal(new[] { Text("mis"), Count(1), "App Store", "1.0.0" }, ListTexts());
            Assert.Null(FindText(error));
        }

        [Fact]
        public void DetailShowsTheAppsFieldsScreenshotsCommentsAndButton()
        {
            SignIn();
            var detail = OpenWingHR();
            var texts = AndroidDevice.ScreenElements().Select(AndroidDevice.TextOf).ToList();
            Assert.Equal(Text("hrga"), detail.Title);
            foreach (string text in new[] { "WingHR", "2.3.1", Text("install"), "Leave, overtime and pay slips.", "25MB", "7.0", "English", "Android phone", "Dev Chen(E9001)", "dev.chen@corp.example", "0212345001", "Please add a dark mode.", "It is planned for 2.4." })
            {
                Assert.Contains(text, texts);
            }
            // The installation line starts with its label and goes on with a value, so only its
            // prefix is checked.
            Assert.Contains(texts, t => t != null && t.StartsWith(Text("installation")));
            // Two screenshot slots of three show, from the server's screens.
            Assert.Equal(2, AndroidDevice.ScreenElements().OfType<Image>().Count(i => i.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => g.CommandParameter != null)));
            // The second photo path comes from the server's second screen for WingHR.
            Assert.EndsWith("/screen/WingHR_2.png", detail.PhotoPath2);
        }

        [Fact]
        public void InstallFromTheListDownloadsInstallsAndRecordsIt()
        {
            SignIn();
            ShowTab(Text("hrga"));
            TapInRow("WingHR", Text("install"));
            // The section layout is polled with the longer timeout, as download and install take a
            // while.
            WaitFor(() => ShowTab(Text("hrga")).SequenceEqual(new[] { Text("installed_apps"), Count(1), "WingHR", "2.3.1", Text("launch"), Text("not_installed_apps"), Count(1), "Expenses", "1.2.0", Text("install") }), 15000);
            Assert.Equal(string.Format(Text("allow_download_msg"), "WingHR"), Alerts().Last().Message);
            var list = (MainDetailViewModel)Screen.BindingContext;
            // Progress was reported in KB of the download's length.
            Assert.True(list.Progress > 0 && list.Total >= list.Progress, list.Progress + " of " + list.Total);
            // The device's package list now has WingHR at the server's version.
            Assert.Equal("2.3.1", RaldeLinUtility.GetGALRERIAApps()[WINGHR].versionName);
            // Installing also subscribes the device to the app's push topic: its name plus
            // _Android_prod.
            Assert.Contains("WingHR_Android_prod", AndroidDevice.FirebaseTopics);
            string deviceKey = Platform.GetCommonData().devicekey;
            // The server records the install against the employee, app, version and this device's
            // key.
            WaitFor(() => Read(s => s.Installs.Any(i => i.empno == "E0001" && i.app_id == WINGHR && i.app_version == "2.3.1" && i.device_key == deviceKey)));
        }

        [Fact]
        public void DownloadSentInChunksWithoutLengthInstalls()
        {
            SignIn();
            // Downloads are sent without a length; the flag is reset in finally because the server
            // is shared.
            Server.ChunkedDownloads = true;
            try
            {
                ShowTab(Text("hrga"));
                TapInRow("WingHR", Text("install"));
                WaitFor(() => RaldeLinUtility.GetGALRERIAApps().TryGetValue(WINGHR, out var app) && app.versionName == "2.3.1", 15000);
            }
            finally
            {
                Server.ChunkedDownloads = false;
            }
        }

        [Fact]
        public void InstallOfAFileWhoseNameEncodesWithASlashFindsItsDownload()
        {
            // The download is kept under the Base64 of its file name: "行政.apk" gives "6KGM5pS/LmFwaw==".
            var filePath = SetAppField(WINGHR, "file_path", "apk/行政.apk");
            try
            {
                SignIn();
                ShowTab(Text("hrga"));
                TapInRow("WingHR", Text("install"));
                // The wait also ends on an Error alert, so a failed install stops early and its
                // message shows in the next assertion.
                WaitFor(() => RaldeLinUtility.GetGALRERIAApps().ContainsKey(WINGHR) || Alerts().Any(a => a.Title == "Error"), 15000);
                Assert.Empty(Alerts().Where(a => a.Title == "Error").Select(a => a.Message));
                Assert.Equal("2.3.1", RaldeLinUtility.GetGALRERIAApps()[WINGHR].versionName);
            }
            finally
            {
                SetAppField(WINGHR, "file_path", filePath);
            }
        }

        [Fact]
        public void InstallOnTheDetailPageTurnsTheButtonToOpenAndMovesTheAppIntoTheInstalledSection()
        {
            SignIn();
            // Expenses is installed first so the hrga tab already has an installed section for
            // WingHR to join.
            InstallOnDevice("com.corp.expenses", "1.2.0", "Xp4RtV8nQ2c");
            PullToRefresh();
            WaitFor(() => ShowTab(Text("hrga")).SequenceEqual(new[] { Text("installed_apps"), Count(1), "Expenses", "1.2.0", Text("launch"), Text("not_installed_apps"), Count(1), "WingHR", "2.3.1", Text("install") }));
            OpenWingHR();
            Tap(Text("install"));
            // The detail button turns into launch once the install completes.
            WaitFor(() => FindText(Text("launch")) != null, 15000);
            Assert.Equal("2.3.1", RaldeLinUtility.GetGALRERIAApps()[WINGHR].versionName);
            Back();
            WaitFor(() => Screen.BindingContext is MainDetailViewModel);
            // Moved without a reload, into the one installed section.
            Assert.Equal(new[] { Text("installed_apps"), Count(2), "WingHR", "2.3.1", Text("launch"), "Expenses", "1.2.0", Text("launch") }, ListTexts());
        }

        [Fact]
        public void AppNeedingNewerAndroidShowsTheVersionMessageInsteadOfTheButton()
        {
            SignIn();
            // The device reports an SDK level below the version the server asks of WingHR, shown
            // here as 7.0.
            Android.OS.Build.VERSION.Sdk = "23";
            OpenWingHR();
            // The message names the required version, and the install button is gone.
            Assert.NotNull(FindText(string.Format(Text("your_mobile_operating_system_version_is_lower_than"), "7.0")));
            Assert.Null(FindText(Text("install")));
        }

        [Fact]
        public void OpenStartsTheInstalledAppAndOffersInstallWhenItCannotOpen()
        {
            SignIn();
            InstallOnDevice("com.corp.winghr", "2.3.1", WINGHR);
            PullToRefresh();
            WaitFor(() => ShowTab(Text("hrga")).Contains(Text("launch")));
            TapInRow("WingHR", Text("launch"));
            // Launching from the list sends an intent aimed at the app's package.
            Assert.Equal("com.corp.winghr", AndroidDevice.Intents.Last().Package);

            OpenWingHR();
            // The package is removed behind the open detail page, so launch can no longer open it.
            AndroidDevice.Uninstall("com.corp.winghr");
            Tap(Text("launch"));
            WaitFor(() => RaldeLinUtility.GetGALRERIAApps().ContainsKey(WINGHR) && FindText(Text("launch")) != null, 15000);
            // When launch cannot open the app, the store downloads and starts the installer: the
            // intent carries the APK MIME type.
            Assert.Equal("application/vnd.android.package-archive", AndroidDevice.Intents.Last().Type);
        }

        [Fact]
        public void FavouritesAreSetOnDetailAndPhotoPagesAndListedInTheSideMenu()
        {
            SignIn();
            InstallOnDevice("com.corp.winghr", "2.3.1", WINGHR);
            OpenWingHR();
            // The plain heart means not a favourite; tapping it sets it and turns it red.
            TapImage("icon_statusbar_favorite.png");
            TapScreenshot(0);
            WaitFor(() => Screen is PhotoListPage);
            // Taken off on the photo page: the detail page's heart follows.
            TapImage("icon_statusbar_favorite_red.png");
            // Removing the favourite on the photo page empties the stored favourites.
            Assert.Empty(Platform.GetFavoriteData());
            Back();
            WaitFor(() => Screen is AppDetailPage);
            TapImage("icon_statusbar_favorite.png");
            // A single favourite, WingHR, stored on the device.
            Assert.Equal("WingHR", Assert.Single(Platform.GetFavoriteData()).app_name);

            Back();
            OpenSideMenu();
            Assert.NotNull(FindText(Text("my_favourite")));
            TapRow("WingHR");
            // Tapping a favourite in the side menu opens the installed app.
            Assert.Equal("com.corp.winghr", AndroidDevice.Intents.Last().Package);
        }

        [Fact]
        public void CommentsArePostedOnTheDetailAndCommentsPages()
        {
            SignIn();
            InstallOnDevice("com.corp.winghr", "2.3.1", WINGHR);
            OpenWingHR();
            int comments = Read(s => s.Comments.Count);
            // Sending with an empty box posts nothing to the server.
            TapImage("icon_send.png");
            Assert.Equal(comments, Read(s => s.Comments.Count));
            string first = "Works well " + Guid.NewGuid().ToString("N");
            Type(first);
            TapImage("icon_send.png");
            WaitFor(() => Shown(first));
            // The server stores the comment under the signed-in user's name and employee number.
            Assert.Equal("Amy Lin(E0001)", Read(s => s.Comments.Single(c => c.content == first).user_name));

            Tap(Text("more"));
            // The comments page lists both the new comment and the older one.
            WaitFor(() => Screen is CommentPage && FindText(first) != null && FindText("It is planned for 2.4.") != null);
            string second = "Thanks " + Guid.NewGuid().ToString("N");
            Type(second);
            TapImage("icon_send.png");
            WaitFor(() => Shown(second));
            Assert.Contains(Read(s => s.Comments), c => c.content == second && c.app_id == WINGHR);
            // Posting on both pages raised no alert.
            Assert.Empty(Alerts());

            // Without network the comments page says so.
            Back();
            WaitFor(() => Screen is AppDetailPage);
            AndroidDevice.NetworkConnected = false;
            Tap(Text("more"));
            // The comments page reports the connection failure as an alert.
            Assert.Equal(Text("fail_msg_connection_exception"), WaitFor(() => Alerts().LastOrDefault()).Message);
        }

        [Fact]
        public void VersionRecordsListWhatTheServerHolds()
        {
            SignIn();
            OpenWingHR();
            Tap(Text("version_record"));
            WaitFor(() => Screen is VersionRecordPage && FindText("2.2.0") != null);
            // The server's versions in its own order, each as version and history text.
            var versions = Read(s => s.Apps.Single(a => (string)a["app_id"] == WINGHR)["versions"].Select(v => (string)v["app_version"] + " " + (string)v["history"]).ToList());
            var shown = AndroidDevice.ScreenElements().OfType<VersionRecordView>().Select(v => v.VersionInfoData.app_version + " " + v.VersionInfoData.history);
            // The page shows the records in the server's order, one view per record.
            Assert.Equal(versions, shown);
            Assert.NotNull(FindText("Pay slips added."));

            // Without network the page says so.
            Back();
            WaitFor(() => Screen is AppDetailPage);
            AndroidDevice.NetworkConnected = false;
            Tap(Text("version_record"));
            Assert.Equal(Text("fail_msg_connection_exception"), WaitFor(() => Alerts().LastOrDefault()).Message);
        }

        [Fact]
        public void PhotoPageShowsTheScreenshotsWithPositionDots()
        {
            SignIn();
            var detail = OpenWingHR();
            TapScreenshot(1);
            // The tapped screenshot opens the photo page at its own position.
            WaitFor(() => Screen is PhotoListPage);
            var carousel = AndroidDevice.ScreenElements().OfType<CarouselViewControl>().Single();
            // Screenshot index 1 opens the carousel at position 1.
            Assert.Equal(1, carousel.Position);
            // Two screenshots give two dots, in the order shown.
            Assert.Equal(new[] { "icon_bright_point.png", "icon_dark_point.png" }, Dots());
            AndroidDevice.RunOnMainSync(() => carousel.Position = 0);
            Assert.Equal(new[] { "icon_dark_point.png", "icon_bright_point.png" }, Dots());
            // The screenshot at position 0 is the detail page's first photo.
            Assert.Equal(detail.PhotoPath1, ((GALRERIAAppData)((Image)carousel.Content).BindingContext).icon_path);
        }

        [Fact]
        public void CallTheOwnerAsksForThePermissionAndIsHiddenForTheOwner()
        {
            // Dev Chen owns WingHR: no call button for him there.
            SignIn("E9001");
            OpenWingHR();
            Assert.NotNull(FindText("0212345001"));
            // The signed-in user owns WingHR, so the phone icon is hidden.
            Assert.DoesNotContain(AndroidDevice.ScreenElements().OfType<Image>(), i => (i.Source as FileImageSource)?.File == "ic_phone.png");

            Back();
            ShowTab(Text("other"));
            TapRow("Meeting Rooms");
            WaitFor(() => Screen is AppDetailPage && FindText("0212345002") != null);
            // The call permission is denied, so tapping the icon only shows the permission
            // message.
            AndroidDevice.Permissions[Manifest.Permission.CallPhone] = false;
            TapImage("ic_phone.png");
            Assert.Equal(Text("need_permission2"), WaitFor(() => Alerts().LastOrDefault()).Message);
            // With the denial removed, the same tap places the call.
            AndroidDevice.Permissions.Remove(Manifest.Permission.CallPhone);
            TapImage("ic_phone.png");
            var call = AndroidDevice.Intents.Last();
            // A direct call intent to the owner's number, the one shown on the page.
            Assert.Equal((Android.Content.Intent.ActionCall, "tel:0212345002"), (call.Action, call.Data.ToString()));
        }

        [Fact]
        public void QRCodePageBrightensTheScreenUntilLeft()
        {
            SignIn();
            OpenSideMenu();
            TapImage("icon_appstore_prod_qrcode.png");
            WaitFor(() => Screen is QRCodePage);
            Assert.NotNull(AndroidDevice.ScreenElements().OfType<Image>().FirstOrDefault(i => (i.Source as FileImageSource)?.File == "icon_android_prod_qrcode.jpg"));
            // The QR page sets the window to full brightness, 1.
            Assert.Equal(1f, AndroidDevice.CurrentActivity.Window.Attributes.ScreenBrightness);
            Back();
            WaitFor(() => Screen is QRCodePage == false);
            // Leaving it puts the brightness back to -1, which leaves it to the system setting.
            Assert.Equal(-1f, AndroidDevice.CurrentActivity.Window.Attributes.ScreenBrightness);
        }

        [Fact]
        public void NewerVersionOfThisAppOpensItsDetailPageAndUpdatesItself()
        {
            SignIn();
            ListTexts();
            // An older build of this app is on the device.
            string manifest = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(RaldeLin.Droid.MainActivity).Assembly.Location), "AndroidManifest.xml"));
            // Only versionName changes, from 1.0.0 to 0.9.0; the package and app id stay, so the
            // store sees itself as outdated.
            AndroidDevice.Install(manifest.Replace("android:versionName=\"1.0.0\"", "android:versionName=\"0.9.0\""));
            Restart();
            // On restart the store opens its own detail page with an update button rather than the
            // list.
            WaitFor(() => Screen is AppDetailPage && FindText(Text("update")) != null);
            // The detail page is for the store's own app id.
            Assert.Equal("5833KPNxBYS", ((AppDetailPage)Screen).GetAppId());
            Assert.NotNull(FindText("App Store"));

            // Installing its own package ends the app's process; the next launch is the new version.
            Tap(Text("update"));
            // The update installs the store's own package, ending the running activity.
            WaitFor(() => AndroidDevice.CurrentActivity == null, 15000);
            Start();
            WaitFor(() => Application.Current.MainPage as MainPage);
            // After relaunch the device holds the store at the server's version.
            Assert.Equal("1.0.0", RaldeLinUtility.GetGALRERIAApps()["5833KPNxBYS"].versionName);
            // The updated app still installs others and gets its pushes.
            ShowTab(Text("hrga"));
            TapInRow("WingHR", Text("install"));
            WaitFor(() => RaldeLinUtility.GetGALRERIAApps().TryGetValue(WINGHR, out var app) && app.versionName == "2.3.1", 15000);
            // The relaunched app registers for pushes again with the server.
            WaitFor(() => Server.IsListening("E0001"), 10000);
        }

        [Fact]
        public void ListSideJobsStoreTheRegionSendTheTokenAndUpdateTheDeviceId()
        {
            SignIn();
            string deviceKey = Platform.GetCommonData().devicekey;
            // The region reply is stored as the text True, not as a bool.
            WaitFor(() => Platform.IsUserInTW() == "True");
            // The Firebase token reaches the server, keyed by this device's key.
            WaitFor(() => AndroidDevice.FirebaseToken != null && Read(s => s.FcmTokens.TryGetValue(deviceKey, out var token) && token == AndroidDevice.FirebaseToken));

            // A new Android id on the device; the next refresh sends it to the server's device
            // record.
            AndroidDevice.SecureSettings[Android.Provider.Settings.Secure.AndroidId] = "a1b2c3d4e5f60718";
            PullToRefresh();
            WaitFor(() => Read(s => s.Devices.Single(d => d.devicekey == deviceKey).devid) == "a1b2c3d4e5f60718");
        }

        [Fact]
        public void AppWithoutDeveloperShowsItsDetailAndTheCall()
        {
            SignIn();
            // The owner's employee number is removed from the server record for this test.
            var owner = SetAppField(WINGHR, "app_owner_empno", JValue.CreateNull());
            try
            {
                OpenWingHR();
                // No name with empty brackets appears, and the call icon still shows.
                Assert.Null(FindText("Dev Chen()"));
                Assert.Contains(AndroidDevice.ScreenElements().OfType<Image>(), i => (i.Source as FileImageSource)?.File == "ic_phone.png");
            }
            finally
            {
                SetAppField(WINGHR, "app_owner_empno", owner);
            }
        }

        [Fact]
        public void FavouriteWithoutAlternateNameLeavesOtherAppsNotFavourite()
        {
            SignIn();
            // Expenses has no alternate name here, the case where favourites could match the wrong
            // app.
            var otherName = SetAppField("Xp4RtV8nQ2c", "app_other_name", JValue.CreateNull());
            try
            {
                InstallOnDevice("com.corp.expenses", "1.2.0", "Xp4RtV8nQ2c");
                InstallOnDevice("com.corp.winghr", "2.3.1", WINGHR);
                ShowTab(Text("hrga"));
                TapRow("Expenses");
                TapImage("icon_statusbar_favorite.png");
                // The stored favourite keeps the null alternate name.
                Assert.Null(Assert.Single(Platform.GetFavoriteData()).app_other_name);
                Back();
                OpenWingHR();
                // WingHR still shows the plain heart although Expenses is a favourite.
                Assert.Equal("icon_statusbar_favorite.png", WaitFor(FavouriteIcon));
                TapImage("icon_statusbar_favorite.png");
                // Favourites are listed in the order they were added.
                Assert.Equal(new[] { "Expenses", "WingHR" }, Platform.GetFavoriteData().Select(f => f.app_name));
                TapImage("icon_statusbar_favorite_red.png");
                // Removing WingHR leaves Expenses untouched.
                Assert.Equal("Expenses", Assert.Single(Platform.GetFavoriteData()).app_name);
            }
            finally
            {
                SetAppField("Xp4RtV8nQ2c", "app_other_name", otherName);
            }
        }

        [Fact]
        public void FavouriteSpotOfAnAppNotInstalledAddsIt()
        {
            SignIn();
            OpenWingHR();
            // WingHR is not installed, so the favourite spot shows no icon.
            Assert.Null(FavouriteIcon());
            TapScreenshot(0);
            WaitFor(() => Screen is PhotoListPage);
            // The spot still adds the favourite when tapped, and it turns red.
            TapFavouriteSpot();
            Assert.Equal("icon_statusbar_favorite_red.png", FavouriteIcon());
            Back();
            WaitFor(() => Screen is AppDetailPage);
            TapFavouriteSpot();
            // Back on the detail page the spot shows red, and tapping it again adds no second
            // entry.
            Assert.Equal("icon_statusbar_favorite_red.png", FavouriteIcon());
            Assert.Equal(WINGHR, Assert.Single(Platform.GetFavoriteData()).app_id);
        }

        [Fact]
        public void AppGoingBackToWaitingJoinsTheWaitingSection()
        {
            SignIn();
            // Expenses 1.1.0 is older than the server's 1.2.0, so it lands in the waiting section
            // with update.
            InstallOnDevice("com.corp.expenses", "1.1.0", "Xp4RtV8nQ2c");
            InstallOnDevice("com.corp.winghr", "2.3.1", WINGHR);
            PullToRefresh();
            WaitFor(() => ShowTab(Text("hrga")).SequenceEqual(new[] { Text("wait_for_update"), Count(1), "Expenses", "1.2.0", Text("update"), Text("installed_apps"), Count(1), "WingHR", "2.3.1", Text("launch") }));
            OpenWingHR();
            // An older WingHR replaces it while its page is open; the page shows Update on its return.
            InstallOnDevice("com.corp.winghr", "2.3.0", WINGHR);
            // Going to the photo page and back makes the detail page check the device again.
            TapScreenshot(0);
            WaitFor(() => Screen is PhotoListPage);
            Back();
            WaitFor(() => Screen is AppDetailPage && FindText(Text("update")) != null);
            Back();
            WaitFor(() => Screen.BindingContext is MainDetailViewModel);
            // WingHR moves into the waiting section without a reload, now counted as two.
            Assert.Equal(new[] { Text("wait_for_update"), Count(2), "WingHR", "2.3.1", Text("update"), "Expenses", "1.2.0", Text("update") }, ListTexts());
        }

        [Fact]
        public void BrokenRegionReplyLeavesTheAppRunning()
        {
            // An HTML body is served instead of this reply; the list must still load and no crash
            // be recorded.
            Server.Broken["70abbba3-8d5c-469e-85bc-ac4fdfc151a3"] = "<html><body>Bad gateway</body></html>";
            try
            {
                SignIn();
                Assert.Equal(new[] { Text("mis"), Count(1), "App Store", "1.0.0" }, ListTexts());
                Assert.Empty(AndroidDevice.Crashes);
            }
            finally
            {
                // The broken reply is removed in finally, as the server is shared.
                Server.Broken.TryRemove("70abbba3-8d5c-469e-85bc-ac4fdfc151a3", out _);
            }
        }

        // The rules the jobs rest on: the section of each button type (CanDownload is reached by
        // AppNeedingNewerAndroidShowsTheVersionMessageInsteadOfTheButton, the cached-list fallback
        // by UnreachableServerShowsTheCachedListAsTheDeviceHasIt).

        [Fact]
        public void EachButtonTypeHasItsSection()
        {
            SignIn();
            // WingHR 2.3.0 is older than the server's 2.3.1, so it needs an update.
            InstallOnDevice("com.corp.winghr", "2.3.0", WINGHR);
            InstallOnDevice("com.corp.meeting", "1.4.0", "Qm7TzR2pLxA");
            PullToRefresh();
            // The installed page, by category: the one waiting for update, this app (no button), the current one.
            WaitFor(() => ListTexts().Contains("Meeting Rooms"));
            // The installed page groups by category: an app waiting for update shows update, the
            // store itself has no button, and a current app shows launch.
            Assert.Equal(new[] { Text("hrga"), Count(1), "WingHR", "2.3.1", Text("update"), Text("mis"), Count(1), "App Store", "1.0.0", Text("other"), Count(1), "Meeting Rooms", "1.4.0", Text("launch") }, ListTexts());
            // On its category tab the store counts as installed.
            Assert.Equal(new[] { Text("installed_apps"), Count(1), "App Store", "1.0.0" }, ShowTab(Text("mis")));
            Assert.Equal(new[] { Text("wait_for_update"), Count(1), "WingHR", "2.3.1", Text("update"), Text("not_installed_apps"), Count(1), "Expenses", "1.2.0", Text("install") }, ShowTab(Text("hrga")));
            Assert.Equal(new[] { Text("installed_apps"), Count(1), "Meeting Rooms", "1.4.0", Text("launch") }, ShowTab(Text("other")));
            // A notification reports the number of apps waiting for an update, here 1.
            Assert.Contains(AndroidDevice.Notifications, n => n.Text == string.Format(Text("wait_update"), 1));
        }
    }
}
