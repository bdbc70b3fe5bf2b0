// Stands in for a phone head: UI thread, app lifecycle, shown pages and native dialogs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    // Kind is "alert" or "actionsheet".
    public sealed record AlertRecord(string Kind, string Title, string Message);

    public static class Host
    {
        const int InvokeTimeoutMs = 60000;
        static readonly object gate = new object();
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static readonly List<AlertRecord> alerts = new List<AlertRecord>();
        static readonly List<Exception> errors = new List<Exception>();
        static readonly HashSet<Page> watched = new HashSet<Page>();
        static Thread uiThread;
        static Application app;
        static List<Page> shown = new List<Page>();

        public static string DataDirectory { get; set; } =
            Environment.GetEnvironmentVariable("FORMSHOST_DATA") is { Length: > 0 } d ? d : Path.Combine(Path.GetTempPath(), "formshost");

        public static string PropertiesFile => Path.Combine(DataDirectory, "properties.json");

        // Buttons chosen in action sheets (default: the cancel button).
        public static ConcurrentQueue<string> ActionSheetAnswers { get; } = new ConcurrentQueue<string>();

        public static IReadOnlyList<AlertRecord> Alerts { get { lock (gate) return alerts.ToArray(); } }
        public static IReadOnlyList<Exception> Errors { get { lock (gate) return errors.ToArray(); } }

        // Raised on the UI thread when the page the user sees changes.
        public static event Action<Page> PageShown;

        public static bool IsUiThread => Thread.CurrentThread == uiThread;

        public static void Init()
        {
            lock (gate)
            {
                if (uiThread != null) return;
                uiThread = new Thread(RunLoop) { IsBackground = true, Name = "FormsHost UI" };
                uiThread.Start();
                Device.PlatformServices = new PlatformServices();
                Device.Info = new HostDeviceInfo();
                // The idiom is always Phone here, whereas a Xamarin.Forms platform head sets it
                // from the real device, so code that branches on Device.Idiom never sees Tablet or
                // Desktop.
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
                DependencyService.RegisterSingleton<IDeserializer>(new PropertiesStore());
                MessagingCenter.Subscribe<Page, AlertArguments>(gate, Page.AlertSignalName, OnAlert);
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(gate, Page.ActionSheetSignalName, OnActionSheet);
            }
        }

        public static void ClearRecords()
        {
            lock (gate) { alerts.Clear(); errors.Clear(); }
            ActionSheetAnswers.Clear();
        }

        static void RunLoop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            foreach (var action in queue.GetConsumingEnumerable())
            {
                // An exception from a queued action goes into Errors and the loop keeps running,
                // whereas on a device an unhandled exception on the UI thread ends the app.
                try { action(); }
                catch (Exception e) { RecordError(e); }
            }
        }

        sealed class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Host.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }

        internal static void Post(Action action) => queue.Add(action);

        static void RecordError(Exception e)
        {
            lock (gate) errors.Add(e);
            Console.WriteLine("FormsHost: unhandled exception on the UI thread: " + e);
        }

        public static T Invoke<T>(Func<T> f)
        {
            Init();
            if (IsUiThread) return f();
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try { tcs.SetResult(f()); }
                catch (Exception e) { tcs.SetException(e); }
            });
            return tcs.Task.WaitAsync(TimeSpan.FromMilliseconds(InvokeTimeoutMs)).GetAwaiter().GetResult();
        }

        public static void Invoke(Action action) => Invoke(() => { action(); return true; });

        public static Task<T> RunOnUi<T>(Func<Task<T>> f)
        {
            Init();
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(async () =>
            {
                try { tcs.SetResult(await f()); }
                catch (Exception e) { tcs.SetException(e); }
            });
            return tcs.Task;
        }

        public static Task RunOnUi(Func<Task> f) => RunOnUi(async () => { await f(); return true; });

        // Waits until the UI queue is empty; false on timeout. Call off the UI thread.
        public static bool WaitIdle(int timeoutMs = 10000)
        {
            var sw = Stopwatch.StartNew();
            do
            {
                Invoke(() => { });
                if (queue.Count == 0) return true;
            } while (sw.ElapsedMilliseconds < timeoutMs);
            return false;
        }

        public static bool WaitUntil(Func<bool> condition, int timeoutMs = 10000)
        {
            var sw = Stopwatch.StartNew();
            while (true)
            {
                bool ok;
                try { ok = Invoke(condition); }
                catch { ok = false; }
                if (ok) return true;
                if (sw.ElapsedMilliseconds >= timeoutMs) return false;
                Thread.Sleep(20);
            }
        }

        // Makes app current, sends Start, then Appearing to the page shown.
        static void Start(Application app) => Invoke(() =>
        {
            if (Host.app != null)
            {
                Host.app.PropertyChanged -= OnAppChanged;
                Host.app.ModalPushed -= OnModal;
                Host.app.ModalPopped -= OnModal;
            }
            Host.app = app;
            shown = new List<Page>();
            Application.Current = app;
            app.PropertyChanged += OnAppChanged;
            app.ModalPushed += OnModal;
            app.ModalPopped += OnModal;
            app.SendStart();
            Update();
        });

        public static T Start<T>(Func<T> create) where T : Application
        {
            var created = Invoke(create);
            Start(created);
            return created;
        }

        public static void Sleep() => Invoke(() => app?.SendSleep());
        public static void Resume() => Invoke(() => app?.SendResume());

        // The page the user sees: top modal, else MainPage, drilled through CurrentPage.
        public static Page CurrentPage => VisibleChain().LastOrDefault();

        static List<Page> VisibleChain()
        {
            var chain = new List<Page>();
            var page = app?.NavigationProxy.ModalStack.LastOrDefault() ?? app?.MainPage;
            while (page != null && !chain.Contains(page))
            {
                chain.Add(page);
                page = (page as IPageContainer<Page>)?.CurrentPage;
            }
            return chain;
        }

        static void OnAppChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage)) Update();
        }

        static void OnModal(object sender, EventArgs e) => Update();

        static void OnPageChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentPage") Update();
        }

        // Disappearing to pages no longer shown, Appearing to newly shown ones (as renderers do).
        static void Update()
        {
            if (!IsUiThread) { Post(Update); return; }
            var old = shown;
            var now = VisibleChain();
            shown = now;
            for (int i = old.Count - 1; i >= 0; i--)
                if (!shown.Contains(old[i])) old[i].SendDisappearing();
            foreach (var page in now)
            {
                page.IsPlatformEnabled = true;
                if (watched.Add(page)) page.PropertyChanged += OnPageChanged;
            }
            if (shown == now && now.LastOrDefault() is Page top && top != old.LastOrDefault())
                PageShown?.Invoke(top);
            foreach (var page in now)
                if (!old.Contains(page) && shown.Contains(page)) page.SendAppearing();
        }

        // The app's alerts have only "OK", their cancel button: false.
        static void OnAlert(Page sender, AlertArguments a)
        {
            Record(new AlertRecord("alert", a.Title, a.Message), $"ALERT: {a.Title} | {a.Message}");
            // Nothing is shown and no tap is awaited: every alert resolves to false at once, while
            // a device waits for the user and gives true when the accept button is tapped.
            Post(() => a.SetResult(false));
        }

        static void OnActionSheet(Page sender, ActionSheetArguments a)
        {
            var buttons = a.Buttons?.ToArray() ?? Array.Empty<string>();
            Record(new AlertRecord("actionsheet", a.Title, null), $"ACTIONSHEET: {a.Title} | {string.Join(", ", buttons)}");
            // The queued answer is passed on without checking that it is one of the sheet's
            // buttons, while on a device the result can only be a button the user tapped, such as
            // cancel or destruction.
            var answer = ActionSheetAnswers.TryDequeue(out var s) ? s : a.Cancel;
            Post(() => a.SetResult(answer));
        }

        static void Record(AlertRecord record, string line)
        {
            lock (gate) alerts.Add(record);
            Console.WriteLine(line);
        }
    }
}
