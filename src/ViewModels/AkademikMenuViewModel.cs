/*
 * Builds the menu's eight buttons and loads the two semesters that one of its commands needs. The
 * constructor fills Buttons, and each button is bound to a command that asks the navigation
 * service to open a page by route name. LoadData then fetches SemesterAktif and SemesterPerwalian
 * from the two services. The scan and Perwalian commands check a condition first (camera
 * permission, a stored semester) and show an alert instead of navigating when it fails. The
 * Perwalian command reads SemesterPerwalian only when run, so it sees whatever LoadData has stored
 * by then.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using simaknext.Helpers;
using simaknext.Models;
using simaknext.Services.BlobCache;
using simaknext.Services.JadwalKuliahUjian;
using simaknext.Services.Navigation;
using simaknext.Services.Perwalian;

namespace simaknext.ViewModels
{
    class AkademikMenuViewModel : INotifyPropertyChanged
    {
        private readonly INavigationService _navigationService;
        private readonly ICache _cache;
        private readonly IJadwalKuliahUjianService _jadwalService;
        private readonly IPerwalianService _perwalianService;

        public event PropertyChangedEventHandler PropertyChanged;

        public AkademikMenuViewModel(INavigationService navigationService,
                                     ICache cache,
                                     IJadwalKuliahUjianService jadwalService,
                                     IPerwalianService perwalianService)
        {
            _navigationService = navigationService;
            _cache = cache;
            _jadwalService = jadwalService;
            _perwalianService = perwalianService;
            // IsBusy starts true, so the screen counts as busy from construction until LoadData
            // reaches its finally block.
            IsBusy = true;

            // Buttons are built here, before LoadData has run; this works because each command
            // reads its data only when it is executed, not when it is bound.
            PopulateButtons();
        }

        public bool IsBusy { get; set; }
        public SemesterInfo SemesterAktif { get; set; }
        public SemesterInfo SemesterPerwalian { get; set; }
        public List<MenuButton> Buttons { get; set; }

        public async Task LoadData()
        {
            IsBusy = true;

            // The two loads run one after the other, and IsBusy clears after both return or
            // either throws.
            try
            {
                // If this call throws, SemesterPerwalian keeps whatever value it already had, and
                // the exception reaches the caller of LoadData after the finally block runs.
                SemesterAktif = await _jadwalService.GetSemesterAktifAsync();
                SemesterPerwalian = await _perwalianService.GetCurrentSemesterPerwalian();
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void PopulateButtons()
        {
            // The entries are already listed with Order 1 to 8, so the OrderBy keeps this
            // sequence. Changing an Order value is what moves a button, and because OrderBy is
            // stable, buttons with equal values keep their listed order.
            Buttons = new List<MenuButton>
            {
                new MenuButton
                {
                    Text = "Kehadiran",
                    Image = "ic_icondaftarhadir.png",
                    Command = NavigateKehadiranCommand,
                    Order = 1
                },
                new MenuButton
                {
                    Text= "Transkrip",
                    Image = "ic_icontranskrip.png",
                    Command = NavigateNilaiCommand,
                    Order = 2
                },
                new MenuButton
                {
                    Text = "Scan Kehadiran",
                    Image = "ic_scankehadiran.png",
                    Command = NavigateScanPresensiCommand,
                    Order = 3
                },
                new MenuButton
                {
                    Text = "SPP",
                    Image = "ic_spp.png",
                    Command = NavigateSPPCommand,
                    Order = 4
                },
                new MenuButton
                {
                    Text = "Perwalian",
                    Image = "ic_perwalian.png",
                    Command = NavigatePerwalianCommand,
                    Order = 5
                },
                new MenuButton
                {
                    Text = "KRS",
                    Image = "ic_KRS.png",
                    Command = NavigateKRSCommand,
                    Order = 6
                },
                new MenuButton
                {
                    Text = "Pembimbingan",
                    Image = "ic_bimbingan.png",
                    Command = NavigatePembimbinganCommand,
                    Order = 7
                },
                new MenuButton
                {
                    Text = "Pengaduan",
                    Image = "ic_complaint.png",
                    Command = NavigateComplaintCommand,
                    Order = 8
                }
            }.OrderBy(x => x.Order).ToList();
        }

        #region Commands

        /// <summary>
        /// Each read of a command property builds a new Command, so the buttons hold the instances
        /// created while PopulateButtons ran. The lambdas still reach the shared fields and
        /// properties, so they see later changes.
        /// </summary>
        public Command NavigateNilaiCommand =>
            new Command(async () =>
            {
                // Unlike the other commands, this passes only the route and the flag, with no
                // navigation data argument.
                await _navigationService.NavigateAsync("Nilai", true);
            });

        public Command NavigateKehadiranCommand =>
            new Command(async () =>
            {
                await _navigationService.NavigateAsync("TabbedPageKehadiran", null, true);
            });

        public Command NavigateComplaintCommand =>
            new Command(async () =>
            {
                await _navigationService.NavigateAsync("ListPengaduan", null, true);
            });

        public Command NavigateSPPCommand =>
            new Command(async () =>
            {
                await _navigationService.NavigateAsync("SPP", null, true);
            });


        public Command NavigatePembimbinganCommand =>
            new Command(async () =>
            {
                await _navigationService.NavigateAsync("Pembimbingan", null, true);
            });

        public Command NavigateScanPresensiCommand =>
            new Command(async () =>
            {
                PermissionStatus status = await PermissionHelper.CheckAndRequestPermissionAsync(new Permissions.Camera());

                // Any status other than Granted, including a denial, shows an alert and leaves the
                // user on this menu.
                if (status != PermissionStatus.Granted)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Aplikasi tidak diberi permission mengakses kamera", "OK");
                }
                else
                {
                    await _navigationService.NavigateAsync("ScanPresensiKuliah", null, true);
                }
            });

        public Command NavigatePerwalianCommand =>
            new Command(async () =>
            {
                // This stays null until LoadData has stored a value, so a tap before loading
                // completes, or after the load failed, shows the alert instead of navigating.
                if (SemesterPerwalian == null)
                {
                    await Application.Current.MainPage.DisplayAlert("Informasi", "Periode perwalian belum dibuka", "OK");
                }
                else
                {
                    // The stored semester is handed over as navigation data for the target page.
                    await _navigationService.NavigateAsync("Perwalian", SemesterPerwalian, true);
                }
            });

        public Command NavigateKRSCommand =>
            new Command(async () =>
            {
                await _navigationService.NavigateAsync("KRSPengumuman", null, true);
            });

        #endregion
    }
}
