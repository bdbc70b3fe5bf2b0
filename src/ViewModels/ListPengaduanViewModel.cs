/*
 * Lists the student's complaint tickets through ListViewModel's refresh flow and navigates to the
 * new-complaint page and the ticket-detail page. NeedToRefresh is static, so it is shared by every
 * instance and readable from other view models. Load errors go through the alert service instead
 * of the base class's page alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using simaknext.Models.Complaint;
using simaknext.Services.Alert;
using simaknext.Services.Complaint;
using simaknext.Services.Navigation;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    public class ListPengaduanViewModel : ListViewModel
    {
        private readonly IComplaintServices _complaintServices;
        private readonly INavigationService _navigationService;
        private readonly IAlertService _alertService;

        public ListPengaduanViewModel(IComplaintServices complaintServices, INavigationService navigationService, IAlertService alertService)
        {
            _complaintServices = complaintServices;
            _navigationService = navigationService;
            _alertService = alertService;
        }

        // Set by the pages that change a ticket, so the list reloads when it appears again.
        public static bool NeedToRefresh { get; set; }

        public List<Tiket> ListTiket { get; set; }

        public Command NavigateNewComplaintCommand => new Command(async () => await _navigationService.NavigateAsync("BuatPengaduan", true));

        protected override async Task<bool> Load()
        {
            ListTiket = await _complaintServices.GetListTiketSayaAsync();
            // An empty ticket list puts the page in its empty state.
            return ListTiket.Any();
        }

        protected override Task ShowLoadError(Exception e)
        {
            // The exception's text is not shown; this method returns the same fixed message for
            // every failure.
            return _alertService.ShowAlert("Error", "Error saat memuat data");
        }

        public async Task NavigateTiketDetail(Tiket tiket)
        {
            // The tapped ticket object is the navigation parameter for the detail page.
            await _navigationService.NavigateAsync("DetailPengaduan", tiket, true);
        }
    }
}
