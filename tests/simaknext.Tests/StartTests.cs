/*
 * Starts the app through AppTest and checks launch behaviour: the first page, theme, culture, push
 * setup and device id, the minimum-version check, the login flow, notifications that open pages,
 * and theme switching. Start can be called again within a test to relaunch on the same Properties
 * and cache, which is how the tests check what is remembered. Server data is changed under
 * Server.Store.Lock before Start, so the app reads it at launch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using FormsHost;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using simaknext.Constants;
using simaknext.Data;
using simaknext.Models;
using simaknext.Models.Pembimbingan;
using simaknext.Services.BlobCache;
using simaknext.Services.CloudMessaging;
using simaknext.Styles;
using simaknext.ViewModels;
using simaknext.Views;
using TinyIoC;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace simaknext.Tests
{
    public class StartTests : AppTest
    {
        /// <summary>
        /// The login page counts as shown only once its view model stops loading.
        /// </summary>
        private Login ShownLogin() => Shown<Login>(page => !ViewModelOf<LoginPageViewModel>(page).IsLoading);

        /// <summary>
        /// Reads the token that the messaging service resolved from the app's container has stored.
        /// </summary>
        private static Task<string> StoredToken() => TinyIoCContainer.Current.Resolve<ICloudMessagingService>().GetStoredToken();

        [Fact]
        public async Task StartShowsLoginOnceSetUpAndNoInternetOffline()
        {
            // Setting the invariant culture first means the id-ID check below proves that the app
            // changed it at start.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            // A token issued before Start must end up stored.
            Host.Invoke(() => CrossFirebasePushNotification.Current.RefreshToken("token-awal"));

            Start();
            ShownLogin();
            var deviceId = Host.Invoke(() => App.Properties["DeviceId"]);

            Assert.IsType<NavigationPage>(App.MainPage);
            Assert.IsType<LightTheme>(App.Resources);
            Assert.Equal("id-ID", CultureInfo.DefaultThreadCurrentCulture.Name);
            Assert.Contains("general", CrossFirebasePushNotification.Current.SubscribedTopics);
            Assert.Equal("token-awal", await StoredToken());
            // An up-to-date app opens no store link.
            Assert.Empty(Launcher.OpenedUris);

            Host.WaitIdle();
            Start();
            // The DeviceId created on the first start is kept on the next start, not generated
            // again.
            Assert.Equal(deviceId, Host.Invoke(() => App.Properties["DeviceId"]));

            // With no network, start shows NoInternet instead of the login page.
            Connectivity.NetworkAccess = NetworkAccess.None;
            Start();
            Shown<NoInternet>();
        }

        [Fact]
        public void OutdatedAppAlertsOpensTheStoreAndKeepsTheServerFlags()
        {
            lock (Server.Store.Lock)
            {
                // VersiMinimum 1.2 makes the app count as outdated, per the alert awaited below.
                // The extra flag checks that the config is still read from the server.
                Server.Store.Data["config"]["VersiMinimum"] = "1.2";
                Server.Store.Data["config"]["ab_PresensiKaryawan"] = "ON";
            }

            Start();

            WaitAlert("Versi aplikasi Anda sudah tidak didukung");
            WaitFor(() => Launcher.OpenedUris.Contains(StoreUrl.PlayStoreUrl), "store not opened");
            Assert.Equal("ON", SimakConfig.Instance.GetData("ab_PresensiKaryawan"));
        }

        [Fact]
        public async Task LoginRefusesThenOpensMainDashboardAndIsRemembered()
        {
            Start();
            var viewModel = ViewModelOf<LoginPageViewModel>(ShownLogin());

            Host.Invoke(() =>
            {
                viewModel.UserName = "2201001";
                viewModel.LoginCommand.Execute(null);
            });
            // With only the username filled in, the login is refused before any request is made.
            WaitAlert("Isikan username dan password");

            Host.Invoke(() =>
            {
                viewModel.Password = "salah";
                viewModel.LoginCommand.Execute(null);
            });
            WaitAlert("Login gagal. Kesalahan username atau password");

            Host.Invoke(() =>
            {
                viewModel.UserName = "9999999";
                viewModel.LoginCommand.Execute(null);
            });
            // An unknown username gets its own message, distinct from a wrong password.
            WaitAlert("Login gagal. ID RALVERO Anda tidak terdaftar");

            Host.Invoke(() =>
            {
                viewModel.UserName = "2201001";
                viewModel.Password = "rahasia1";
                viewModel.LoginCommand.Execute(null);
            });
            WaitMainDashboard();
            var main = (MainDashboard)((NavigationPage)App.MainPage).CurrentPage;
            // Selects each tab in turn and waits for it. Host.Errors must stay empty, so no tab
            // may throw while loading.
            foreach (var tab in main.Children)
            {
                Host.Invoke(() => main.CurrentPage = tab);
                Shown<Page>(page => page == tab);
            }
            Assert.Empty(Host.Errors);
            // The login is cached under "LOGIN" and the username is kept in Properties, which lets
            // the restart below go straight to the dashboard.
            Assert.Equal("2201001", (await new Cache().GetObject<LoginMahasiswa>("LOGIN")).Nim);
            Assert.Equal("2201001", Host.Invoke(() => App.Properties["LastUsername"]));

            Host.WaitIdle();
            Start();
            WaitMainDashboard();
        }

        [Fact]
        public async Task PushRegistersTheTokenAndOpensPagesByType()
        {
            await StartLoggedIn();
            WaitMainDashboard();

            Host.Invoke(() => CrossFirebasePushNotification.Current.RefreshToken("token-baru"));
            // A refreshed token is sent to the server for the logged-in student and also stored
            // locally.
            WaitFor(() => Server.Store.Rows("tokenPerangkat", "2201001").Any(r => r["Token"]?.ToString() == "token-baru"),
                "token not registered");
            Assert.Equal("token-baru", await StoredToken());

            // Each type opens its page for the notification's id; the one that came in the background waits for the next resume.
            Page Top() => Host.Invoke(() => ((NavigationPage)App.MainPage).CurrentPage);
            // Each case pairs a payload with a check on the page it should open. The id fields
            // select the record, so each check reads back a field of that record.
            foreach (var (data, opened) in new (Dictionary<string, object>, Func<Page, bool>)[]
            {
                (new() { [NotificationType.Key] = NotificationType.Complaint, ["id"] = "2" },
                    p => p is DetailPengaduan && ViewModelOf<DetailPengaduanViewModel>(p).Detail?.Subjek == "AC ruang R.301 rusak"),
                (new() { [NotificationType.Key] = NotificationType.Pengumuman, ["id"] = "3", [NotificationType.BackgroundKey] = "0:1" },
                    p => p is DetailPengumuman && ((PengumumanItem)p.BindingContext).Judul == "Libur Nasional"),
                (new() { [NotificationType.Key] = NotificationType.NewPembimbingMessage, ["dosenId"] = "502", ["dosenNama"] = "Ir. Hendra Gunawan, M.T.", ["dosenUrutan"] = "1" },
                    p => p is ChatPembimbingan && ViewModelOf<ChatPembimbinganViewModel>(p).Pembimbing.PegawaiId == 502),
                (new() { [NotificationType.Key] = NotificationType.ApprovalPerwalian, ["tahunSemesterId"] = "20242" },
                    p => p is Perwalian && ViewModelOf<PerwalianViewModel>(p).SemesterAktif.TahunSemesterId == 20242)
            })
            {
                var before = Top();
                Host.Invoke(() => CrossFirebasePushNotification.Current.OpenNotification(data));
                // BackgroundKey marks a notification received in the background: nothing opens
                // until a sleep and resume cycle.
                if (data.ContainsKey(NotificationType.BackgroundKey))
                {
                    Host.WaitIdle();
                    Assert.Same(before, Top());
                    Host.Sleep();
                    Host.Resume();
                }
                WaitFor(() => opened(Top()), data[NotificationType.Key] + " did not open its page for its id");
            }

            PesanPembimbingan diterima = null;
            // A NewPembimbingMessage received in the foreground is forwarded through
            // MessagingCenter, with the JSON turned back into a PesanPembimbingan. Unsubscribing
            // afterwards stops the handler from outliving this test.
            MessagingCenter.Subscribe<Application, PesanPembimbingan>(this, MCKey.NewRemoteMessage, (sender, pesan) => diterima = pesan);
            Host.Invoke(() => CrossFirebasePushNotification.Current.ReceiveNotification(new Dictionary<string, object>
            {
                [NotificationType.Key] = NotificationType.NewPembimbingMessage,
                ["newMessage"] = JsonConvert.SerializeObject(new PesanPembimbingan { PegawaiId = 7, Isi = "Halo" })
            }));
            MessagingCenter.Unsubscribe<Application, PesanPembimbingan>(this, MCKey.NewRemoteMessage);
            Assert.Equal("Halo", diterima?.Isi);
        }

        [Fact]
        public void ApplyThemeSwitchesDynamicResourcesAndTheBar()
        {
            Start();
            var login = ShownLogin();
            var nav = (NavigationPage)App.MainPage;
            // The DarkTheme is built on the UI thread to read the expected colours.
            var dark = Host.Invoke(() => new DarkTheme());

            AppInfo.RequestedTheme = AppTheme.Dark;
            // ApplyTheme follows RequestedTheme. The page background changes through its dynamic
            // resource, and the bar colour changes on the NavigationPage.
            Host.Invoke(App.ApplyTheme);

            Assert.Equal((Color)dark["MainPageBackground"], Host.Invoke(() => login.BackgroundColor));
            Assert.Equal((Color)dark["MainPageTopBackground"], Host.Invoke(() => nav.BarBackgroundColor));
        }
    }
}
