/*
 * Fetches Kehadiran records from Rest.RestUrl endpoints, reshapes them with the Helpers extension
 * methods into grouped lists, and posts PresensiKuliah scans to Rest.PresensiKuliahUrl. Each
 * method makes one request through the injected provider and keeps no state.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using simaknext.Constants;
using simaknext.Helpers;
using simaknext.Models;
using simaknext.Services.RequestProvider;
using Xamarin.Essentials;

namespace simaknext.Services.Kehadiran
{
    public class KehadiranService : IKehadiranService
    {
        private readonly IRequestProvider _requestProvider;

        public KehadiranService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<List<GroupedKehadiranKuliahItem>> GetKehadiranKuliahAsync()
        {
            var perKelas = await _requestProvider.GetAsync<List<KehadiranKuliah>>(Rest.RestUrl + "kehadiran");
            // GroupKehadiranMatakuliah runs on the per-class rows first, and its result is then
            // converted into the list type the interface returns.
            return perKelas.GroupKehadiranMatakuliah().ToCollectionOfGroupedKehadiranKuliahItem();
        }

        public async Task<List<GroupedKehadiranUjianItem>> GetKehadiranUjianAsync()
        {
            var ujian = await _requestProvider.GetAsync<List<KehadiranUjianItem>>(Rest.RestUrl + "kehadiran/ujian");
            return ujian.GroupKehadiranUjian();
        }

        public async Task<string> PresensiKuliah(string kode, Location location, string deviceId)
        {
            // A null location still sends Latitude and Longitude, as null values. The anonymous
            // type takes those property names from the member accesses. The reply's message field
            // is returned, or null when the reply or that field is absent.
            var jawaban = await _requestProvider.PostAsync<JObject>(Rest.PresensiKuliahUrl + "/presensi/scan", new
            {
                Kode = kode,
                location?.Latitude,
                location?.Longitude,
                DeviceId = deviceId
            });
            return jawaban?["message"]?.ToString();
        }
    }
}
