/*
 * Shows one complaint ticket and lets the student reply to it or mark it finished. LoadData
 * fetches the detail by the id kept from the constructor. Replying and finishing each call the
 * complaint service; on a true result they set ListPengaduanViewModel.NeedToRefresh and then
 * reload this detail. IsBusy covers loading and IsSending covers the two write actions.
 */
using System;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Models.Complaint;
using simaknext.Services.Alert;
using simaknext.Services.Complaint;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    // The ticket handed in may carry only its Id (from a push notification), so the detail is
    // always loaded by id.
    [AddINotifyPropertyChangedInterface]
    public class DetailPengaduanViewModel
    {
        private readonly IComplaintServices _complaintServices;
        private readonly IAlertService _alertService;
        /// <summary>
        /// Only the Id of the handed-in ticket is kept, so nothing else from that object is read
        /// after construction.
        /// </summary>
        private readonly int _tiketId;

        public DetailPengaduanViewModel(IComplaintServices complaintServices, IAlertService alertService, Tiket tiket)
        {
            _complaintServices = complaintServices;
            _alertService = alertService;
            _tiketId = tiket.Id;
        }

        public TiketDetail Detail { get; set; }
        public string Tanggapan { get; set; }
        public bool IsBusy { get; set; }
        public bool IsSending { get; set; }

        public Command RefreshCommand => new Command(async () => await LoadData());
        public Command KirimTanggapanCommand => new Command(async () => await KirimTanggapan());
        public Command SelesaiCommand => new Command(async () => await SetSelesai());

        public async Task LoadData()
        {
            IsBusy = true;
            try
            {
                Detail = await _complaintServices.GetDetailTiketAsync(_tiketId);
            }
            catch (Exception e)
            {
                // The alert is queued on the main thread rather than awaited, so IsBusy is cleared
                // without waiting for the user to dismiss it.
                Device.BeginInvokeOnMainThread(async () => await _alertService.ShowAlert("Error", e.Message));
            }
            IsBusy = false;
        }

        private async Task KirimTanggapan()
        {
            // A blank or whitespace-only reply is dropped without any message and without touching
            // IsSending.
            if (string.IsNullOrWhiteSpace(Tanggapan))
            {
                return;
            }

            IsSending = true;
            try
            {
                // On a false result the typed text stays in Tanggapan and nothing reloads, so the
                // same reply can be sent again.
                if (await _complaintServices.PostTanggapan(_tiketId, Tanggapan))
                {
                    Tanggapan = null;
                    ListPengaduanViewModel.NeedToRefresh = true;
                    await LoadData();
                }
            }
            catch (Exception e)
            {
                await _alertService.ShowAlert("Error", e.Message);
            }
            IsSending = false;
        }

        private async Task SetSelesai()
        {
            IsSending = true;
            try
            {
                // There is no confirmation step, and a false result leaves the page as it was.
                if (await _complaintServices.SetStatusSelesai(_tiketId))
                {
                    ListPengaduanViewModel.NeedToRefresh = true;
                    await LoadData();
                }
            }
            catch (Exception e)
            {
                await _alertService.ShowAlert("Error", e.Message);
            }
            IsSending = false;
        }
    }
}
