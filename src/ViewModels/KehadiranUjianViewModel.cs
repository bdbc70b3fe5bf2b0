using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Models;
using simaknext.Services.Kehadiran;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class KehadiranUjianViewModel
    {
        private readonly IKehadiranService _kehadiranService;

        public KehadiranUjianViewModel(IKehadiranService kehadiranService)
        {
            _kehadiranService = kehadiranService;
            IsInitializing = true;
        }

        public List<GroupedKehadiranUjianItem> Kehadiran { get; set; }

        public bool IsInitializing { get; set; }
        public bool IsBusy { get; set; }
        public bool IsDoneLoadingAndEmpty { get; set; }

        public Command RefreshCommand => new Command(async () => await RefreshList());

        public async Task RefreshList()
        {
            IsBusy = true;

            try
            {
                Kehadiran = await _kehadiranService.GetKehadiranUjianAsync();
                IsDoneLoadingAndEmpty = !Kehadiran.Any();
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Error saat memuat data", "OK");
                });
            }

            IsBusy = false;
            IsInitializing = false;
        }
    }
}
