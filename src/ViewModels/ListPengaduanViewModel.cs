using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Models.Complaint;
using simaknext.Services.Alert;
using simaknext.Services.Complaint;
using simaknext.Services.Navigation;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class ListPengaduanViewModel
    {
        private readonly IComplaintServices _complaintServices;
        private readonly INavigationService _navigationService;
        private readonly IAlertService _alertService;

        public ListPengaduanViewModel(IComplaintServices complaintServices, INavigationService navigationService, IAlertService alertService)
        {
            _complaintServices = complaintServices;
            _navigationService = navigationService;
            _alertService = alertService;
            IsInitializing = true;
        }

        // Set by the pages that change a ticket, so the list reloads when it appears again.
        public static bool NeedToRefresh { get; set; }

        public List<Tiket> ListTiket { get; set; }

        public bool IsInitializing { get; set; }
        public bool IsBusy { get; set; }
        public bool IsDoneLoadingAndEmpty { get; set; }

        public Command RefreshCommand => new Command(async () => await RefreshList());
        public Command NavigateNewComplaintCommand => new Command(async () => await _navigationService.NavigateAsync("BuatPengaduan", true));

        public async Task RefreshList()
        {
            IsBusy = true;

            try
            {
                ListTiket = await _complaintServices.GetListTiketSayaAsync();
                IsDoneLoadingAndEmpty = !ListTiket.Any();
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await _alertService.ShowAlert("Error", "Error saat memuat data"));
            }

            IsBusy = false;
            IsInitializing = false;
        }

        public async Task NavigateTiketDetail(Tiket tiket)
        {
            await _navigationService.NavigateAsync("DetailPengaduan", tiket, true);
        }
    }
}
