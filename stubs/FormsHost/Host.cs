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
    // Kind is "alert", "actionsheet" or "prompt"; for an action sheet Accept is the destruction button.
    public sealed record AlertRecord(string Kind, string Title, string Message, string Accept, string Cancel, IReadOnlyList<string> Buttons);

    public static class Host
    {
        const int InvokeTimeoutMs = 60000;
        static readonly object gate = new object();
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static readonly List<AlertRecord> alerts = new List<AlertRecord>();
        static readonly List<Exception> errors = new List<Exception>();
        static readonly List<Uri> uris = new List<Uri>();
        static readonly HashSet<Page> watched = new HashSet<Page>();
        static Thread uiThread;
        static Application app;
        static List<Page> shown = new List<Page>();

        // Folder of the kept Application.Properties: $FORMSHOST_DATA, else a temp folder.
        public static string DataDirectory { get; set; } =
            Environment.GetEnvironmentVariable("FORMSHOST_DATA") is { Length: > 0 } d ? d : Path.Combine(Path.GetTempPath(), "formshost");

        public static string PropertiesFile => Path.Combine(DataDirectory, "properties.json");

        // Answers for alerts with an accept button (default false); 1-button alerts take none.
        public static ConcurrentQueue<bool> AlertAnswers { get; } = new ConcurrentQueue<bool>();
        // Buttons chosen in action sheets (default: the cancel button).
        public static ConcurrentQueue<string> ActionSheetAnswers { get; } = new ConcurrentQueue<string>();
        // Texts entered in prompts (default null: cancelled).
        public static ConcurrentQueue<string> PromptAnswers { get; } = new ConcurrentQueue<string>();

        public static IReadOnlyList<AlertRecord> Alerts { get { lock (gate) return alerts.ToArray(); } }
        public static IReadOnlyList<Exception> Errors { get { lock (gate) return errors.ToArray(); } }
        public static IReadOnlyList<Uri> OpenedUris { get { lock (gate) return uris.ToArray(); } }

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
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
                DependencyService.RegisterSingleton<IDeserializer>(new PropertiesStore());
                MessagingCenter.Subscribe<Page, AlertArguments>(gate, Page.AlertSignalName, OnAlert);
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(gate, Page.ActionSheetSignalName, OnActionSheet);
                MessagingCenter.Subscribe<Page, PromptArguments>(gate, Page.PromptSignalName, OnPrompt);
            }
        }

        // Deletes the kept Application.Properties (an app already running keeps its copy).
        public static void ResetData() => File.Delete(PropertiesFile);

        // Forgets alerts, errors, opened URIs and queued answers.
        public static void ClearRecords()
        {
            lock (gate) { alerts.Clear(); errors.Clear(); uris.Clear(); }
            AlertAnswers.Clear();
            ActionSheetAnswers.Clear();
            PromptAnswers.Clear();
        }

        // ---- UI thread ----

        static void RunLoop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            foreach (var action in queue.GetConsumingEnumerable())
            {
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

        internal static void RecordUri(Uri uri)
        {
            lock (gate) uris.Add(uri);
            Console.WriteLine("OPENURI: " + uri);
        }

        // Runs f on the UI thread and returns its result (exceptions go to the caller).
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

        // Starts f on the UI thread; the task ends when f's task does.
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

        // Polls condition on the UI thread until true (exceptions count as false); false on timeout.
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

        // ---- lifecycle ----

        // The started application.
        public static Application App => app;

        // Makes app current, sends Start, then Appearing to the page shown.
        public static void Start(Application app) => Invoke(() =>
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

        // Creates the application on the UI thread, then starts it.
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

        // ---- native dialogs ----

        static void OnAlert(Page sender, AlertArguments a)
        {
            Record(new AlertRecord("alert", a.Title, a.Message, a.Accept, a.Cancel, null), $"ALERT: {a.Title} | {a.Message}");
            var answer = a.Accept != null && AlertAnswers.TryDequeue(out var b) && b;
            Post(() => a.SetResult(answer));
        }

        static void OnActionSheet(Page sender, ActionSheetArguments a)
        {
            var buttons = a.Buttons?.ToArray() ?? Array.Empty<string>();
            Record(new AlertRecord("actionsheet", a.Title, null, a.Destruction, a.Cancel, buttons), $"ACTIONSHEET: {a.Title} | {string.Join(", ", buttons)}");
            var answer = ActionSheetAnswers.TryDequeue(out var s) ? s : a.Cancel;
            Post(() => a.SetResult(answer));
        }

        static void OnPrompt(Page sender, PromptArguments a)
        {
            Record(new AlertRecord("prompt", a.Title, a.Message, a.Accept, a.Cancel, null), $"PROMPT: {a.Title} | {a.Message}");
            var answer = PromptAnswers.TryDequeue(out var s) ? s : null;
            Post(() => a.SetResult(answer));
        }

        static void Record(AlertRecord record, string line)
        {
            lock (gate) alerts.Add(record);
            Console.WriteLine(line);
        }
    }
}
