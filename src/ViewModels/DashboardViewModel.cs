/*
 * Drives a dashboard with a strip of date buttons and four sections: schedule, announcements,
 * assignments and quizzes. The constructor builds the date strip, selects today and marks every
 * section busy. Each Load method then fetches one section and sets that section's busy, empty and
 * error flags, so the view can show one state per section. SwitchTanggal moves the selection and
 * starts the three date-based loaders in the background; announcements do not depend on the date.
 */
using simaknext.Constants;
using simaknext.Models;
using simaknext.Services.BlobCache;
using simaknext.Services.CloudMessaging;
using simaknext.Services.ELearning;
using simaknext.Services.JadwalKuliahUjian;
using simaknext.Services.Navigation;
using simaknext.Services.Pengumuman;
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using simaknext.Helpers;

namespace simaknext.ViewModels
{
    /// <summary>
    /// The PropertyChanged attribute adds change notification to the public property setters, so
    /// each flag and list assignment below reaches the bound view.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    internal class DashboardViewModel
    {
        #region Declaration Method
        private readonly IJadwalKuliahUjianService _jadwalService;
        private readonly ICache _cache;
        private readonly ICloudMessagingService _cloudMessagingService;

        private readonly INavigationService _navigationService;
        private readonly IPengumumanService _pengumumanService;
        private readonly IELearningService _eLearningService;
        #endregion

        #region Declaration Binding
        public ObservableCollection<ButtonTanggalDashboard> ButtonTanggal { get; set; }
        public DateTime CurrentDate { get; set; }
        /// <summary>
        /// Returns "hari ini" only when CurrentDate is exactly today's midnight. Otherwise it
        /// returns day, abbreviated month and four-digit year, formatted in the current culture.
        /// </summary>
        public string CurrentDateFormat
        {
            get
            {
                if (CurrentDate == DateTime.Today)
                    return "hari ini";
                return CurrentDate.ToString("d MMM yyyy");
            }
        }
        public LoginMahasiswa Profil { get; set; }
        public Jadwal Jadwal { get; set; }
        public List<PengumumanItem> Pengumuman { get; set; }
        public List<CourseAssignment> Tugas { get; set; }
        public List<CourseQuiz> Quiz { get; set; }

        public bool IsBusyJadwal { get; set; }
        public bool IsBusyPengumuman { get; set; }
        public bool IsBusyTugas { get; set; }
        public bool IsBusyQuiz { get; set; }
        public bool IsEmptyJadwal { get; set; }
        public bool IsEmptyPengumuman { get; set; }
        public bool IsEmptyTugas { get; set; }
        public bool IsEmptyQuiz { get; set; }
        public bool IsErrorJadwal { get; set; }
        public bool IsErrorPengumuman { get; set; }
        public bool IsErrorTugas { get; set; }
        public bool IsErrorQuiz { get; set; }
        #endregion

        public DashboardViewModel(IJadwalKuliahUjianService jadwalService,
            ICache cache,
            ICloudMessagingService cloudMessagingService,
            INavigationService navigationService,
            IPengumumanService pengumumanService,
            IELearningService eLearningService)
        {
            _jadwalService = jadwalService;
            _cloudMessagingService = cloudMessagingService;
            _cache = cache;

            _navigationService = navigationService;
            _pengumumanService = pengumumanService;
            _eLearningService = eLearningService;

            // All sections start busy, so the view shows loading until each Load call finishes.
            IsBusyJadwal = true;
            IsBusyPengumuman = true;
            IsBusyTugas = true;
            IsBusyQuiz = true;

            List<ButtonTanggalDashboard> TempButtonTanggal = new List<ButtonTanggalDashboard>();
            // Runs from two days back to seven days ahead, inclusive, giving ten buttons. Only the
            // button whose date equals today starts selected.
            for (DateTime i = DateTime.Today.AddDays(-2); i <= DateTime.Today.AddDays(7); i = i.AddDays(1))
            {
                TempButtonTanggal.Add(new ButtonTanggalDashboard()
                {
                    Tanggal = i,
                    Selected = (i == DateTime.Today)
                });
            }
            ButtonTanggal = new ObservableCollection<ButtonTanggalDashboard>(TempButtonTanggal);
            CurrentDate = DateTime.Today;
        }

        public async Task LoadJadwal(DateTime tanggal)
        {
            // The profile is read from the cache under "LOGIN" outside the try, so a failure here
            // leaves LoadJadwal without setting any flag.
            Profil = await _cache.GetObject<LoginMahasiswa>("LOGIN");
            IsBusyJadwal = true;
            try
            {
                Jadwal = await _jadwalService.GetJadwalKuliahUjianAsync(tanggal);
                // A null Jadwal or ListJadwal throws here and lands in the outer catch, which
                // shows the error state instead of empty.
                if (!Jadwal.ListJadwal.Any())
                {
                    IsEmptyJadwal = true;
                    IsErrorJadwal = false;
                }
                else
                {
                    IsEmptyJadwal = false;
                    IsErrorJadwal = false;
                }

                // Token registration has its own try, so its failure leaves the loaded schedule
                // shown.
                try
                {
                    var storedToken = await _cloudMessagingService.GetStoredToken();
                    await _cloudMessagingService
                        .RegisterToken(storedToken,
                        FirebaseApplication.Code,
                        Device.RuntimePlatform);
                }
                catch (Exception)
                {
                    // The next schedule load registers the token again.
                }

            }
            catch (Exception)
            {
                // Clearing the empty flag keeps the error and empty panels from showing together.
                IsErrorJadwal = true;
                IsEmptyJadwal = false;
            }

            // Busy is cleared on both the success and failure paths, before the permission
            // request.
            IsBusyJadwal = false;

            // The location permission request is posted to the UI thread and not awaited, so
            // LoadJadwal returns without waiting for it. The request is made after every schedule
            // load, including each date switch.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await PermissionHelper.CheckAndRequestPermissionAsync(new Permissions.LocationWhenInUse());
            });
        }

        public async Task LoadPengumuman()
        {
            IsBusyPengumuman = true;
            try
            {
                // Asks for the newest three announcements; an empty result sets IsEmptyPengumuman.
                Pengumuman = await _pengumumanService.GetTopNPengumuman(3);
                if (!Pengumuman.Any())
                {
                    IsEmptyPengumuman = true;
                }
            }
            catch (Exception)
            {
                IsErrorPengumuman = true;
                IsEmptyPengumuman = false;
            }
            IsBusyPengumuman = false;
        }

        public async Task LoadTugas(DateTime tanggal)
        {
            IsBusyTugas = true;
            try
            {
                // Fetches assignments for the given date, not only today. On success both flags
                // are rewritten, so the previous date's empty or error state does not carry over.
                Tugas = await _eLearningService.GetTodayAssignment(tanggal);
                if (!Tugas.Any())
                {
                    IsEmptyTugas = true;
                    IsErrorTugas = false;
                }
                else
                {
                    IsEmptyTugas = false;
                    IsErrorTugas = false;
                }
            }
            catch (Exception)
            {
                IsErrorTugas = true;
                IsEmptyTugas = false;
            }
            IsBusyTugas = false;
        }

        public async Task LoadQuiz(DateTime tanggal)
        {

            IsBusyQuiz = true;
            try
            {
                // Follows the same flag pattern as LoadTugas, for quizzes on the given date.
                Quiz = await _eLearningService.GetTodayQuiz(tanggal);
                if (!Quiz.Any())
                {
                    IsEmptyQuiz = true;
                    IsErrorQuiz = false;
                }
                else
                {
                    IsEmptyQuiz = false;
                    IsErrorQuiz = false;
                }
            }
            catch (Exception)
            {
                IsErrorQuiz = true;
                IsEmptyQuiz = false;
            }
            IsBusyQuiz = false;
        }

        #region Navigate
        /// <summary>
        /// A new Command is built on every read. Its async lambda runs as a fire-and-forget action,
        /// so navigation exceptions are not returned to the command's caller.
        /// </summary>
        public Command NavigatePengumumanCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await _navigationService.NavigateAsync("ListPengumuman", null, true);
                });
            }
        }

        public Command NavigateTugasCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await _navigationService.NavigateAsync("ListTugasKuliah", null, true);
                });
            }
        }

        public Command NavigateQuizCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await _navigationService.NavigateAsync("ListQuiz", null, true);
                });
            }
        }

        /// <summary>
        /// The tapped announcement is passed as the navigation parameter for the detail page.
        /// </summary>
        public async Task NavigatePengumumanDetail(PengumumanItem item)
        {
            await _navigationService.NavigateAsync("DetailPengumuman", item, true);
        }
        #endregion

        public async Task OpenBrowser(string url)
        {
            // TryOpenAsync returns false when nothing can open the URL; that result is discarded
            // here.
            await Launcher.TryOpenAsync(url);
        }

        public void SwitchTanggal(ButtonTanggalDashboard button)
        {
            // Set all button to Unseleced
            foreach (var item in ButtonTanggal)
            {
                // Clearing every button first leaves exactly one selected when the tapped button
                // is in ButtonTanggal.
                item.Selected = false;
            }

            // Select the Tapped Button
            button.Selected = true;
            var tanggal = button.Tanggal;
            // CurrentDate is set before the loads start, so the header text changes at once.
            CurrentDate = tanggal;
            // The three loads run concurrently on the thread pool and are not awaited. With rapid
            // taps, whichever load for a section finishes last sets that section's data and flags.
            Task.Run(async () => await LoadJadwal(tanggal));
            Task.Run(async () => await LoadTugas(tanggal));
            Task.Run(async () => await LoadQuiz(tanggal));
        }
    }
}
