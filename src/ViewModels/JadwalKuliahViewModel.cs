using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Models;
using simaknext.Services.JadwalKuliahUjian;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class JadwalKuliahViewModel
    {
        private readonly IJadwalKuliahUjianService _jadwalService;

        public JadwalKuliahViewModel(IJadwalKuliahUjianService jadwalService)
        {
            _jadwalService = jadwalService;
            IsInitializing = true;
        }

        public List<GroupedJadwalItem> Jadwal { get; set; }
        public SemesterInfo SemesterAktif { get; set; }

        public bool IsInitializing { get; set; }
        public bool IsBusy { get; set; }
        public bool IsDoneLoadingAndEmpty { get; set; }

        public Command RefreshCommand => new Command(async () => await RefreshList());

        public async Task RefreshList()
        {
            IsBusy = true;

            try
            {
                SemesterAktif = await _jadwalService.GetSemesterAktifAsync();
                Jadwal = await _jadwalService.GetJadwalKuliahSesemesterAsync();
                IsDoneLoadingAndEmpty = !Jadwal.Any();
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Error saat memuat jadwal", "OK");
                });
            }

            IsBusy = false;
            IsInitializing = false;
        }
    }
}
