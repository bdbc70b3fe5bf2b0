/*
 * Sends a PresensiMandiri request for one JadwalItem fixed at construction and exposes the outcome
 * to the page. Pesan holds the service's reply or the exception's message, and IsBerhasil and
 * IsGagal are set as opposite flags after each attempt. Before the first send, both flags are
 * false.
 */
using System;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Models;
using simaknext.Services.JadwalKuliahUjian;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public abstract class PresensiMandiriViewModel
    {
        private readonly IJadwalKuliahUjianService _jadwalService;

        protected PresensiMandiriViewModel(IJadwalKuliahUjianService jadwalService, JadwalItem jadwal)
        {
            _jadwalService = jadwalService;
            Jadwal = jadwal;
        }

        public JadwalItem Jadwal { get; }
        public bool IsSending { get; set; }
        public string Pesan { get; set; }
        public bool IsBerhasil { get; set; }
        public bool IsGagal { get; set; }

        public Command KirimCommand => new Command(async () => await Kirim());

        public async Task Kirim()
        {
            // IsSending covers the whole call and is cleared after both success and failure.
            IsSending = true;
            try
            {
                Pesan = await _jadwalService.PresensiMandiri(Jadwal);
                IsBerhasil = true;
                IsGagal = false;
            }
            catch (Exception e)
            {
                Pesan = e.Message;
                IsBerhasil = false;
                IsGagal = true;
            }
            IsSending = false;
        }
    }
}
