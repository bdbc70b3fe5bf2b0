/*
 * Holds one chat thread with a Pembimbing. RefreshList replaces ListPesan with the thread fetched
 * by PegawaiId, Kirim sends the typed Pesan and appends the message the server returns, and
 * TerimaPesan appends incoming messages meant for this thread. IsBusy and IsSending are raised
 * around the requests for the view to bind to.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Models.Pembimbingan;
using simaknext.Services.Alert;
using simaknext.Services.Pembimbingan;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    // The adviser handed in may carry only PegawaiId, NamaGelar and Urutan (from a push
    // notification); the messages are loaded by PegawaiId.
    [AddINotifyPropertyChangedInterface]
    public class ChatPembimbinganViewModel
    {
        private readonly IPembimbinganService _pembimbinganService;
        private readonly IAlertService _alertService;

        public ChatPembimbinganViewModel(IPembimbinganService pembimbinganService, IAlertService alertService, PembimbingItem pembimbing)
        {
            _pembimbinganService = pembimbinganService;
            _alertService = alertService;
            Pembimbing = pembimbing;
            ListPesan = new ObservableCollection<PesanPembimbingan>();
        }

        public PembimbingItem Pembimbing { get; }
        public ObservableCollection<PesanPembimbingan> ListPesan { get; set; }
        public string Pesan { get; set; }

        public bool IsBusy { get; set; }
        public bool IsSending { get; set; }

        public Command RefreshCommand => new Command(async () => await RefreshList());
        public Command KirimCommand => new Command(async () => await Kirim());

        public async Task RefreshList()
        {
            IsBusy = true;
            try
            {
                // A new collection is assigned rather than the old one being refilled, so the view
                // rebinds through the setter's change notification.
                ListPesan = new ObservableCollection<PesanPembimbingan>(await _pembimbinganService.GetPesanAsync(Pembimbing.PegawaiId));
            }
            catch (Exception)
            {
                // The exception detail is dropped, and the alert is posted to the main thread.
                Device.BeginInvokeOnMainThread(async () => await _alertService.ShowAlert("Error", "Error saat memuat data"));
            }
            IsBusy = false;
        }

        public async Task Kirim()
        {
            if (string.IsNullOrWhiteSpace(Pesan))
            {
                return;
            }

            IsSending = true;
            try
            {
                // What gets appended is the server's reply, not the local text. Pesan is cleared
                // only after success, so a failed message stays in the box.
                ListPesan.Add(await _pembimbinganService.KirimPesanAsync(Pembimbing.PegawaiId, Pesan));
                Pesan = null;
            }
            catch (Exception e)
            {
                await _alertService.ShowAlert("Error", e.Message);
            }
            IsSending = false;
        }

        public void TerimaPesan(PesanPembimbingan pesan)
        {
            // Messages whose PegawaiId belongs to another thread are ignored.
            if (pesan.PegawaiId == Pembimbing.PegawaiId)
            {
                ListPesan.Add(pesan);
            }
        }
    }
}
