// Base of the job tests: a fresh campus server stand-in, a fresh device and Properties, and the app
// started on FormsHost as the phone head would start it.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FormsHost;
using simaknext.Services.Authentication;
using simaknext.Services.BlobCache;
using simaknext.Services.RequestProvider;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace simaknext.Tests
{
    public abstract class AppTest : IAsyncLifetime
    {
        protected readonly TestServer Server = new TestServer();
        protected App App;

        public async Task InitializeAsync()
        {
            await Server.InitializeAsync();
            Host.DataDirectory = Path.Combine(Server.CacheDir, "properties");
            Host.ClearRecords();
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            AppInfo.RequestedTheme = AppTheme.Light;
            AppInfo.VersionString = "1.0.0";
            Permissions.Statuses.Clear();
            Permissions.Answers.Clear();
            Launcher.OpenedUris.Clear();
            Geolocation.Current = null;
        }

        public async Task DisposeAsync()
        {
            Host.WaitIdle();
            await Server.DisposeAsync();
        }

        protected App Start()
        {
            App = Host.Start(() => new App());
            return App;
        }

        // Caches a login for the student as the Login page would, starts the app and waits until
        // the Login page has gone on to MainDashboard.
        protected async Task<App> StartLoggedIn(string nim = "2201001", string password = "rahasia1")
        {
            var cache = new Cache();
            await new LoginLDAP(new RequestProvider(cache), cache, null).Login(nim, password);
            Start();
            WaitMainDashboard();
            return App;
        }

        protected void WaitMainDashboard() =>
            WaitFor(() => App.MainPage is NavigationPage nav && nav.Navigation.NavigationStack.Count == 1
                && nav.CurrentPage is Views.MainDashboard, "MainDashboard not the only page");

        protected Task Navigate(string pageKey, object parameter = null) =>
            Host.RunOnUi(() => App.NavigationService.NavigateAsync(pageKey, parameter));

        // Waits until the page shown is a T and, if given, the condition on it holds.
        protected T Shown<T>(Func<T, bool> ready = null) where T : Page
        {
            Assert.True(Host.WaitUntil(() => Host.CurrentPage is T page && (ready == null || ready(page))),
                $"{typeof(T).Name} not shown; shown: {Host.CurrentPage?.GetType().Name}; errors: {string.Join(" | ", Host.Errors)}");
            return (T)Host.CurrentPage;
        }

        protected static TViewModel ViewModelOf<TViewModel>(BindableObject view) => Host.Invoke(() => (TViewModel)view.BindingContext);

        protected static void WaitFor(Func<bool> condition, string what) =>
            Assert.True(Host.WaitUntil(condition), what + "; errors: " + string.Join(" | ", Host.Errors));

        protected static AlertRecord WaitAlert(string messagePart)
        {
            WaitFor(() => Host.Alerts.Any(a => a.Message?.Contains(messagePart) == true), "no alert with \"" + messagePart + "\"; alerts: "
                + string.Join(" | ", Host.Alerts.Select(a => a.Message)));
            return Host.Alerts.First(a => a.Message?.Contains(messagePart) == true);
        }
    }
}
