/*
 * Starts the app and wires its global plumbing. The constructor fills the TinyIoC container with
 * services and view models and maps route names to page types on one shared navigation service. It
 * then makes sure a device id is stored, sets the default culture, chooses the first page from
 * network state and applies a light or dark theme. OnStart attaches Firebase push handlers. Opened
 * notifications navigate to a matching page, either at once or, when the payload carries the
 * background key, later through a one-shot MessagingCenter subscriber that OnResume triggers.
 */
using System;
using System.Globalization;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using simaknext.Constants;
using simaknext.Models;
using simaknext.Models.Complaint;
using simaknext.Models.Pembimbingan;
using simaknext.Services.BlobCache;
using simaknext.Services.Complaint;
using simaknext.Services.JadwalKuliahUjian;
using simaknext.Services.Navigation;
using simaknext.Services.Orang;
using simaknext.Services.SPP;
using simaknext.Services.Authentication;
using simaknext.Services.Nilai;
using simaknext.Services.Alert;
using simaknext.Services.CloudMessaging;
using simaknext.Services.ECard;
using simaknext.Services.Kehadiran;
using simaknext.Services.KRS;
using simaknext.Services.Pembimbingan;
using simaknext.Services.Perwalian;
using simaknext.Services.Pengumuman;
using simaknext.Services.RequestProvider;
using simaknext.Services.VersioningService;
using simaknext.Styles;
using simaknext.ViewModels;
using simaknext.ViewModels.KRS;
using simaknext.Views;
using TinyIoC;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using simaknext.Services.ELearning;

namespace simaknext
{
    public partial class App : Application
    {
        /// <summary>
        /// Created once when the type initializes and shared by the whole app. RegisterNavigations
        /// puts this same instance into the container, so constructor-injected and resolved
        /// INavigationService values are this object. The constructor and that registration cast it
        /// to ViewNavigationService, so the initializer must stay that concrete type.
        /// </summary>
        public static INavigationService NavigationService { get; } = new ViewNavigationService();
        /// <summary>
        /// The order of steps matters here. Routes must be configured before SetRootPage looks up
        /// "Login". ApplyTheme runs last because it only colours the navigation bar when MainPage
        /// is already a NavigationPage; running it earlier would skip the bar colours.
        /// </summary>
        public App()
        {
            InitializeComponent();
            RegisterServices();
            RegisterViewModels();
            RegisterNavigations();
            // SetDeviceId is async void, so the constructor does not wait for the properties to be
            // saved and carries on at once.
            SetDeviceId();
            SetCulture();
            // Connectivity is checked only once, at construction. With no network the NoInternet
            // page is shown directly, without going through the navigation service.
            if (Connectivity.NetworkAccess == NetworkAccess.None)
            {
                MainPage = new NoInternet();
            }
            else
            {
                // nameof(Login) gives "Login", which is the key configured in RegisterNavigations,
                // so the root page is built from that route.
                var rootPage = ((ViewNavigationService)NavigationService).SetRootPage(nameof(Login));
                MainPage = rootPage;
            }
            ApplyTheme();
        }

        /// <summary>
        /// Interfaces are mapped to their implementations so view models can receive them by
        /// constructor injection. Cache and RequestProvider are explicitly marked AsSingleton, so
        /// every resolve of them returns one shared instance for the container's lifetime.
        /// </summary>
        private void RegisterServices()
        {
            TinyIoCContainer.Current.Register<IVersioningService, VersioningService>();
            TinyIoCContainer.Current.Register<IAuthenticationService, LoginLDAP>();
            TinyIoCContainer.Current.Register<ICache, Cache>().AsSingleton();
            TinyIoCContainer.Current.Register<IAlertService, AlertService>();
            TinyIoCContainer.Current.Register<IRequestProvider, RequestProvider>().AsSingleton();
            TinyIoCContainer.Current.Register<IJadwalKuliahUjianService, JadwalKuliahUjianService>();
            TinyIoCContainer.Current.Register<INilaiService, NilaiService>();
            TinyIoCContainer.Current.Register<IOrangService, OrangService>();
            TinyIoCContainer.Current.Register<IComplaintServices, ComplaintServices>();
            TinyIoCContainer.Current.Register<ISPPService, SPPService>();
            TinyIoCContainer.Current.Register<IPembimbinganService, PembimbinganService>();
            TinyIoCContainer.Current.Register<ICloudMessagingService, CloudMessagingService>();
            TinyIoCContainer.Current.Register<IECardService, ECardService>();
            TinyIoCContainer.Current.Register<IPerwalianService, PerwalianService>();
            TinyIoCContainer.Current.Register<IKehadiranService, KehadiranService>();
            TinyIoCContainer.Current.Register<IKRSService, KRSService>();
            TinyIoCContainer.Current.Register<IPengumumanService, PengumumanService>();
            TinyIoCContainer.Current.Register<IELearningService, ELearningService>();
            // Add all custom services here
        }

        /// <summary>
        /// View models are registered as concrete types so they can be resolved by type, with their
        /// constructor dependencies filled from the services registered above.
        /// </summary>
        private void RegisterViewModels()
        {
            TinyIoCContainer.Current.Register<LoginPageViewModel>();
            TinyIoCContainer.Current.Register<JadwalKuliahViewModel>();
            TinyIoCContainer.Current.Register<JadwalUjianViewModel>();
            TinyIoCContainer.Current.Register<DashboardViewModel>();
            TinyIoCContainer.Current.Register<NilaiViewModel>();
            TinyIoCContainer.Current.Register<ProfilViewModel>();
            TinyIoCContainer.Current.Register<ListPengaduanViewModel>();
            TinyIoCContainer.Current.Register<BuatPengaduanViewModel>();
            TinyIoCContainer.Current.Register<DetailPengaduanViewModel>();
            TinyIoCContainer.Current.Register<SPPViewModel>();
            TinyIoCContainer.Current.Register<PembimbinganViewModel>();
            TinyIoCContainer.Current.Register<ChatPembimbinganViewModel>();
            TinyIoCContainer.Current.Register<ECardViewModel>();
            TinyIoCContainer.Current.Register<CampusMenuViewModel>();
            TinyIoCContainer.Current.Register<PerwalianViewModel>();
            TinyIoCContainer.Current.Register<PerwalianTambahMkViewModel>();
            TinyIoCContainer.Current.Register<ScanPresensiKuliahViewModel>();
            TinyIoCContainer.Current.Register<KRSPengumumanViewModel>();
            TinyIoCContainer.Current.Register<KRSViewModel>();
            TinyIoCContainer.Current.Register<KRSTambahMkViewModel>();
            TinyIoCContainer.Current.Register<KehadiranKuliahViewModel>();
            TinyIoCContainer.Current.Register<KehadiranUjianViewModel>();
            TinyIoCContainer.Current.Register<ListPengumumanViewModel>();
            TinyIoCContainer.Current.Register<ListTugasViewModel>();
            TinyIoCContainer.Current.Register<ListQuizViewModel>();
            TinyIoCContainer.Current.Register<PresensiMandiriKuliahViewModel>();
            TinyIoCContainer.Current.Register<PresensiMandiriUjianViewModel>();
            // Add all custom view model here
        }

        /// <summary>
        /// Each route key is spelled the same as its page type's name. That lets the notification
        /// handlers navigate with nameof(PageType), so renaming a page class without changing its
        /// key breaks those routes. After the routes are set, this same shared instance is
        /// registered as the container's INavigationService.
        /// </summary>
        private void RegisterNavigations()
        {
            NavigationService.Configure("Login", typeof(Login));
            NavigationService.Configure("Profil", typeof(Profil));
            NavigationService.Configure("Dashboard", typeof(Dashboard));
            NavigationService.Configure("Jadwal", typeof(Views.Jadwal));
            NavigationService.Configure("Nilai", typeof(Views.Nilai));
            NavigationService.Configure("TabbedPageKehadiran", typeof(TabbedPageKehadiran));
            NavigationService.Configure("KehadiranKuliah", typeof(Views.KehadiranKuliah));
            NavigationService.Configure("KehadiranUjian", typeof(KehadiranUjian));
            NavigationService.Configure("MainDashboard", typeof(MainDashboard));
            NavigationService.Configure("AkademikMenu", typeof(AkademikMenu));
            NavigationService.Configure("NoInternet", typeof(NoInternet));
            NavigationService.Configure("ListPengaduan", typeof(ListPengaduan));
            NavigationService.Configure("BuatPengaduan", typeof(BuatPengaduan));
            NavigationService.Configure("DetailPengaduan", typeof(DetailPengaduan));
            NavigationService.Configure("SPP", typeof(SPP));
            NavigationService.Configure("Pembimbingan", typeof(Pembimbingan));
            NavigationService.Configure("ChatPembimbingan", typeof(ChatPembimbingan));
            NavigationService.Configure("ECard", typeof(ECard));
            NavigationService.Configure("BusTracking", typeof(BusTracking));
            NavigationService.Configure("CampusMenu", typeof(CampusMenu));
            NavigationService.Configure("Perwalian", typeof(Perwalian));
            NavigationService.Configure("ScanPresensiKuliah", typeof(ScanPresensiKuliah));
            NavigationService.Configure("KRSPengumuman", typeof(KRSPengumuman));
            NavigationService.Configure("KRS", typeof(KRS));
            NavigationService.Configure("KRSTambahMkWajib", typeof(KRSTambahMkWajib));
            NavigationService.Configure("KRSTambahMkSc", typeof(KRSTambahMkSc));
            NavigationService.Configure("Perpustakaan", typeof(Perpustakaan));
            NavigationService.Configure("Klinik", typeof(Klinik));
            NavigationService.Configure("Cashless", typeof(Cashless));
            NavigationService.Configure("ListPengumuman", typeof(ListPengumuman));
            NavigationService.Configure("DetailPengumuman", typeof(DetailPengumuman));
            NavigationService.Configure("LogAktivitas", typeof(LogAktivitas));
            NavigationService.Configure("ListTugasKuliah", typeof(ListTugasKuliah));
            NavigationService.Configure("ListQuiz", typeof(ListQuiz));
            // Add all custom page here

            TinyIoCContainer.Current.Register<INavigationService, ViewNavigationService>((ViewNavigationService)NavigationService);
        }

        /// <summary>
        /// Subscribes the device to the "general" topic and stores the current token on every
        /// start, whether or not a refresh event ever fires. Each handler is removed before it is
        /// added, so calling OnStart again never attaches a handler twice.
        /// </summary>
        protected override async void OnStart()
        {
            CrossFirebasePushNotification.Current.Subscribe("general");
            CrossFirebasePushNotification.Current.OnTokenRefresh -= HandleOnTokenRefresh;
            CrossFirebasePushNotification.Current.OnTokenRefresh += HandleOnTokenRefresh;
            await TinyIoCContainer.Current.Resolve<ICloudMessagingService>().StoreToken(CrossFirebasePushNotification.Current.Token);

            CrossFirebasePushNotification.Current.OnNotificationOpened -= HandleOnNotificationOpened;
            CrossFirebasePushNotification.Current.OnNotificationOpened += HandleOnNotificationOpened;
            CrossFirebasePushNotification.Current.OnNotificationReceived -= HandleOnNotificationReceived;
            CrossFirebasePushNotification.Current.OnNotificationReceived += HandleOnNotificationReceived;
        }

        /// <summary>
        /// Stores every new token locally first. It registers the token with the platform code only
        /// when a LoginMahasiswa is cached under "LOGIN", so before login the register call is
        /// skipped.
        /// </summary>
        private static async void HandleOnTokenRefresh(object s, FirebasePushNotificationTokenEventArgs p)
        {
            var fcmToken = p.Token;
            var cmService = TinyIoCContainer.Current.Resolve<ICloudMessagingService>();
            await cmService.StoreToken(fcmToken);
            var cache = TinyIoCContainer.Current.Resolve<ICache>();
            var cachedLogin = await cache.GetObject<LoginMahasiswa>("LOGIN");
            if (cachedLogin != null)
            {
                await cmService.RegisterToken(fcmToken, FirebaseApplication.Code, Device.RuntimePlatform);
            }
        }

        /// <summary>
        /// Reads the notification type from the payload and navigates to the matching page. A
        /// payload without the type key, or with a type not listed in the switch, does nothing.
        /// When the payload carries BackgroundKey, navigation waits for the
        /// NavigateFromNotification message that OnResume sends. Each deferred subscriber
        /// unsubscribes after navigating, so it runs only once.
        /// </summary>
        private static async void HandleOnNotificationOpened(object source, FirebasePushNotificationResponseEventArgs args)
        {
            if (args.Data.ContainsKey(NotificationType.Key))
            {
                var navService = TinyIoCContainer.Current.Resolve<INavigationService>();

                switch (args.Data[NotificationType.Key].ToString())
                {
                    case NotificationType.Complaint:
                        // The "id" entry must be present. If its value does not parse as an int,
                        // the case ends without navigating; for example "12" opens complaint 12,
                        // while "x" opens nothing.
                        if (!int.TryParse(args.Data["id"].ToString(), out var complaintId))
                        {
                            break;
                        }
                        if (args.Data.ContainsKey(NotificationType.BackgroundKey))
                        {
                            // Captures complaintId and navService in the closure, so the values
                            // from this notification are used when the resume message arrives.
                            MessagingCenter.Subscribe<Application>(Current, MCKey.NavigateFromNotification,
                                async sender =>
                                {
                                    await navService.NavigateAsync(nameof(DetailPengaduan),
                                        new Tiket { Id = complaintId });
                                    MessagingCenter.Unsubscribe<Application>(Current, MCKey.NavigateFromNotification);
                                });
                        }
                        else
                        {
                            await navService.NavigateAsync(nameof(DetailPengaduan),
                                new Tiket { Id = complaintId });
                        }

                        break;
                    case NotificationType.NewPembimbingMessage:
                        // dosenId uses int.Parse, so a non-numeric value throws instead of being
                        // skipped. In contrast, dosenUrutan is optional: "2" becomes 2, and "" or
                        // "abc" becomes null.
                        var dosenId = int.Parse(args.Data["dosenId"].ToString());
                        var dosenNama = args.Data["dosenNama"].ToString();
                        var dosenUrutan = int.TryParse(args.Data["dosenUrutan"].ToString(), out var urutan) ? urutan : (int?)null;
                        // The chat target is built from the payload alone. It is always marked as
                        // not an outside supervisor (IsPembimbingLuar is false).
                        var pembimbingItem = new PembimbingItem
                        {
                            NamaGelar = dosenNama,
                            PegawaiId = dosenId,
                            IsPembimbingLuar = false,
                            Urutan = dosenUrutan
                        };
                        if (args.Data.ContainsKey(NotificationType.BackgroundKey))
                        {
                            MessagingCenter.Subscribe<Application>(Current, MCKey.NavigateFromNotification,
                                async sender =>
                                {
                                    await navService.NavigateAsync(nameof(ChatPembimbingan), pembimbingItem);
                                    MessagingCenter.Unsubscribe<Application>(Current, MCKey.NavigateFromNotification);
                                });
                        }
                        else
                        {
                            await navService.NavigateAsync(nameof(ChatPembimbingan), pembimbingItem);
                        }

                        break;
                    case NotificationType.ApprovalPerwalian:
                        // A value that does not parse falls back to 0 rather than aborting. For
                        // example "abc" still navigates to Perwalian with TahunSemesterId 0.
                        var tahunSemesterId = int.TryParse(args.Data["tahunSemesterId"].ToString(), out var semesterId) ? semesterId : 0;
                        if (args.Data.ContainsKey(NotificationType.BackgroundKey))
                        {
                            MessagingCenter.Subscribe<Application>(Current, MCKey.NavigateFromNotification,
                                async sender =>
                                {
                                    await navService.NavigateAsync(nameof(Perwalian), new SemesterInfo { TahunSemesterId = tahunSemesterId });
                                    MessagingCenter.Unsubscribe<Application>(Current, MCKey.NavigateFromNotification);
                                });
                        }
                        else
                        {
                            await navService.NavigateAsync(nameof(Perwalian), new SemesterInfo { TahunSemesterId = tahunSemesterId });
                        }

                        break;
                    case NotificationType.Pengumuman:
                        // Like the complaint case, an unparsable "id" ends the case silently and
                        // nothing opens.
                        if (!int.TryParse(args.Data["id"].ToString(), out var pengumumanId))
                        {
                            break;
                        }
                        if (args.Data.ContainsKey(NotificationType.BackgroundKey))
                        {
                            MessagingCenter.Subscribe<Application>(Current, MCKey.NavigateFromNotification,
                                async sender =>
                                {
                                    await navService.NavigateAsync(nameof(DetailPengumuman),
                                        new PengumumanItem { Id = pengumumanId });
                                    MessagingCenter.Unsubscribe<Application>(Current, MCKey.NavigateFromNotification);
                                });
                        }
                        else
                        {
                            await navService.NavigateAsync(nameof(DetailPengumuman),
                                new PengumumanItem { Id = pengumumanId });
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Handles only NewPembimbingMessage when a notification is received. It turns the
        /// "newMessage" JSON into a PesanPembimbingan and broadcasts it as NewRemoteMessage for any
        /// page that listens.
        /// </summary>
        private static void HandleOnNotificationReceived(object source, FirebasePushNotificationDataEventArgs args)
        {
            if (args.Data.ContainsKey(NotificationType.Key))
            {
                switch (args.Data[NotificationType.Key].ToString())
                {
                    case NotificationType.NewPembimbingMessage:
                        try
                        {
                            // Only JsonException is caught, so a malformed message is dropped
                            // without any broadcast. A missing "newMessage" key raises a different
                            // exception, which this catch does not handle.
                            var pesanBaru = JsonConvert.DeserializeObject<PesanPembimbingan>(args.Data["newMessage"].ToString());
                            MessagingCenter.Send(Current, MCKey.NewRemoteMessage, pesanBaru);
                        }
                        catch (JsonException)
                        {
                        }
                        break;
                }
            }
        }

        // Handle when your app sleeps
        protected override void OnSleep()
        {
        }

        // Handle when your app resumes
        protected override void OnResume()
        {
            // Releases any navigation held back by HandleOnNotificationOpened. If no deferred
            // subscriber is waiting, the message has no effect.
            MessagingCenter.Send<Application>(this, MCKey.NavigateFromNotification);
        }

        /// <summary>
        /// Keeps a random GUID in the application properties as the device id and saves it. A new
        /// GUID is made both when the key is absent and when its stored value is null or empty, so
        /// later readers always find a non-empty value once the save completes.
        /// </summary>
        private async void SetDeviceId()
        {
            if (!Current.Properties.ContainsKey("DeviceId"))
            {
                Current.Properties["DeviceId"] = Guid.NewGuid().ToString();
                await Current.SavePropertiesAsync();
            }
            else
            {
                // The null-conditional handles a key that exists but holds null, sending that case
                // into the regeneration branch below.
                var deviceId = Current.Properties["DeviceId"]?.ToString();

                if (string.IsNullOrEmpty(deviceId))
                {
                    Current.Properties["DeviceId"] = Guid.NewGuid().ToString();

                    await Current.SavePropertiesAsync();
                }
            }
        }

        private void SetCulture()
        {
            // Sets id-ID (Indonesian) as the default culture for the app's threads, so
            // culture-sensitive formatting of dates and numbers follows it unless a thread sets
            // its own culture.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("id-ID");
        }

        /// <summary>
        /// Public and static so it can be called again when the system theme changes. It replaces
        /// Current.Resources wholesale, so any resources loaded from App.xaml by
        /// InitializeComponent are swapped out rather than merged.
        /// </summary>
        public static void ApplyTheme()
        {
            ResourceDictionary resourceDictionary;

            // Any theme other than Dark, including Unspecified, falls back to LightTheme.
            if (AppInfo.RequestedTheme == AppTheme.Dark)
            {
                resourceDictionary = new DarkTheme();
            }
            else
            {
                resourceDictionary = new LightTheme();
            }

            Current.Resources = resourceDictionary;

            if (Current.MainPage is NavigationPage mainNavigationView)
            {
                // Both theme dictionaries must define "MainPageTopBackground" as a Color.
                // Otherwise the lookup or the cast throws here.
                mainNavigationView.BarBackgroundColor = (Color)resourceDictionary["MainPageTopBackground"];
                mainNavigationView.BarTextColor = Color.White;
            }

            // Broadcasts ThemeChange after the resources are swapped, so pages that listen can
            // restyle themselves from the new dictionary.
            MessagingCenter.Send(Current, MCKey.ThemeChange);
        }
    }
}
