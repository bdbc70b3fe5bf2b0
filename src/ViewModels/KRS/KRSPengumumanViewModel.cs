/*
 * Drives the page shown before KRS entry. It loads the announcement, the student's KRS data, the
 * schedule settings and the block status, then gates the continue action on that block status.
 * IsBusy starts true in the constructor, so the page shows loading before LoadData first runs.
 */
using System;
using System.Threading.Tasks;
using Models.KRS;
using PropertyChanged;
using simaknext.Services.KRS;
using simaknext.Services.Navigation;
using Xamarin.Forms;

namespace simaknext.ViewModels.KRS
{
    [AddINotifyPropertyChangedInterface]
    public class KRSPengumumanViewModel
    {
        private readonly IKRSService _krsService;
        private readonly INavigationService _navigationService;

        public KRSPengumumanViewModel(IKRSService krsService, INavigationService navigationService)
        {
            _krsService = krsService;
            _navigationService = navigationService;
            IsBusy = true;
        }

        public string Pengumuman { get; set; }
        public MahasiswaKrs Mahasiswa { get; set; }
        public TahunSemesterKrs PengaturanJadwal { get; set; }
        public BlokirKrs Blokir { get; set; }
        public bool IsBusy { get; set; }

        /// <summary>
        /// False while Blokir is null, so a failed or unfinished load counts as not blocked here.
        /// </summary>
        public bool IsBlokir => Blokir?.IsBlokir == true;

        public async Task LoadData()
        {
            IsBusy = true;
            try
            {
                // The four calls run one after another; if one throws, the calls after it are
                // skipped and their properties keep their old values.
                Pengumuman = await _krsService.GetPengumuman();
                Mahasiswa = await _krsService.GetDataMahasiswa();
                PengaturanJadwal = await _krsService.GetPengaturanJadwal();
                Blokir = await _krsService.GetBlokir();
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Gagal memuat data", "OK");
                });
            }
            IsBusy = false;
        }

        public Command LanjutCommand => new Command(async () =>
        {
            // Nothing happens until the block status has loaded, so after a failed load the button
            // does nothing.
            if (Blokir == null)
            {
                return;
            }
            // A blocked student sees the block's Keterangan text and stays on this page.
            if (Blokir.IsBlokir)
            {
                await Application.Current.MainPage.DisplayAlert("KRS Diblokir", Blokir.Keterangan, "OK");
                return;
            }
            await _navigationService.NavigateAsync("KRS", null, true);
        });
    }
}
