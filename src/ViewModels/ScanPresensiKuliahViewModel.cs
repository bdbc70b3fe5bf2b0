/*
 * Sends a scanned attendance code together with the device location and a stored device id, then
 * reports the service's reply or the error in a single alert. Location stays null until
 * GetLocation has run. UseFrontCamera is static, so its value is shared by every instance.
 */
using System;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Services.Alert;
using simaknext.Services.Kehadiran;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class ScanPresensiKuliahViewModel
    {
        private readonly IKehadiranService _kehadiranService;
        private readonly IAlertService _alertService;

        public ScanPresensiKuliahViewModel(IKehadiranService kehadiranService, IAlertService alertService)
        {
            _kehadiranService = kehadiranService;
            _alertService = alertService;
        }

        public static bool UseFrontCamera { get; set; }

        public Location Location { get; set; }

        public async Task GetLocation()
        {
            // Medium accuracy is requested; the result replaces any location read earlier.
            Location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));
        }

        public async Task KirimPresensi(string kode)
        {
            string judul;
            string pesan;
            try
            {
                // If the DeviceId key is missing, the Properties indexer throws; that exception is
                // caught below and shown as a failure, just like a service error.
                pesan = await _kehadiranService.PresensiKuliah(kode, Location, Application.Current.Properties["DeviceId"]?.ToString());
                judul = "Sukses";
            }
            catch (Exception e)
            {
                pesan = e.Message;
                judul = "Gagal";
            }
            await _alertService.ShowAlert(judul, pesan);
        }
    }
}
