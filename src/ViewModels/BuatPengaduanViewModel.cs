/*
 * Backs a form that submits a Pengaduan. Kirim checks both fields and sends them through
 * IComplaintServices; on success it flags the list view model to reload and pops the page. The
 * PropertyChanged attribute makes the settable properties raise change notifications.
 */
using System;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Services.Alert;
using simaknext.Services.Complaint;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class BuatPengaduanViewModel
    {
        private readonly IComplaintServices _complaintServices;
        private readonly IAlertService _alertService;

        public BuatPengaduanViewModel(IComplaintServices complaintServices, IAlertService alertService)
        {
            _complaintServices = complaintServices;
            _alertService = alertService;
        }

        public string Subjek { get; set; }
        public string Deskripsi { get; set; }
        public bool IsSending { get; set; }

        /// <summary>
        /// The getter builds a new Command on each read.
        /// </summary>
        public Command KirimCommand => new Command(async () => await Kirim());

        public async Task Kirim()
        {
            if (string.IsNullOrWhiteSpace(Subjek) || string.IsNullOrWhiteSpace(Deskripsi))
            {
                await _alertService.ShowAlert("Pengaduan", "Isikan subjek dan deskripsi pengaduan");
                return;
            }

            IsSending = true;
            try
            {
                // A false result leaves the page open with no message. Only a thrown exception is
                // shown, using its Message.
                if (await _complaintServices.PostComplaint(Subjek, Deskripsi))
                {
                    ListPengaduanViewModel.NeedToRefresh = true;
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
            }
            catch (Exception e)
            {
                await _alertService.ShowAlert("Error", e.Message);
            }
            // This line runs after both the success and the error path, so IsSending is cleared
            // after an error too.
            IsSending = false;
        }
    }
}
