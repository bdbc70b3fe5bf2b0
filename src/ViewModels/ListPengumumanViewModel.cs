using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Models;
using simaknext.Services.Alert;
using simaknext.Services.Navigation;
using simaknext.Services.Pengumuman;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class ListPengumumanViewModel
    {
        private readonly IPengumumanService _pengumumanService;
        private readonly INavigationService _navigationService;
        private readonly IAlertService _alertService;

        public ListPengumumanViewModel(IPengumumanService pengumumanService, INavigationService navigationService, IAlertService alertService)
        {
            _pengumumanService = pengumumanService;
            _navigationService = navigationService;
            _alertService = alertService;
            IsInitializing = true;
        }

        public List<PengumumanItem> Pengumuman { get; set; }

        public bool IsInitializing { get; set; }
        public bool IsBusy { get; set; }
        public bool IsDoneLoadingAndEmpty { get; set; }

        public Command RefreshCommand => new Command(async () => await RefreshList());

        public async Task RefreshList()
        {
            IsBusy = true;
            try
            {
                Pengumuman = await _pengumumanService.GetAllPengumuman();
                IsDoneLoadingAndEmpty = !Pengumuman.Any();
            }
            catch (Exception e)
            {
                Device.BeginInvokeOnMainThread(async () => await _alertService.ShowAlert("Error", e.Message));
            }
            IsBusy = false;
            IsInitializing = false;
        }

        public async Task NavigateDetail(PengumumanItem pengumuman)
        {
            await _navigationService.NavigateAsync("DetailPengumuman", pengumuman, true);
        }
    }
}
