/*
 * Maps each Perwalian operation onto one request through the injected provider, with addresses
 * built from Rest.RestUrl and, for most calls, a tahunSemesterId path segment. No state is held,
 * so the per-semester calls can be made in any order once a semester id is known.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using simaknext.Constants;
using simaknext.Models;
using simaknext.Models.Perwalian;
using simaknext.Services.RequestProvider;

namespace simaknext.Services.Perwalian
{
    public class PerwalianService : IPerwalianService
    {
        private readonly IRequestProvider _requestProvider;

        public PerwalianService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public Task<SemesterInfo> GetCurrentSemesterPerwalian() =>
            _requestProvider.GetAsync<SemesterInfo>(Rest.RestUrl + "perwalian/semester");

        public Task<DataAkademikPerwalian> GetDataAkademikAsync(int tahunSemesterId) =>
            _requestProvider.GetAsync<DataAkademikPerwalian>(Rest.RestUrl + $"perwalian/{tahunSemesterId}/data-akademik");

        public Task<JadwalPerwalian> GetJadwalPerwalianAsync(int tahunSemesterId) =>
            _requestProvider.GetAsync<JadwalPerwalian>(Rest.RestUrl + $"perwalian/{tahunSemesterId}/jadwal");

        public Task<List<MataKuliahDiambilItem>> GetMataKuliahDiambilSayaAsync(int tahunSemesterId) =>
            _requestProvider.GetAsync<List<MataKuliahDiambilItem>>(Rest.RestUrl + $"perwalian/{tahunSemesterId}/mata-kuliah");

        public Task<List<MataKuliahTersediaItem>> GetMataKuliahScTersediaSayaAsync(int tahunSemesterId) =>
            _requestProvider.GetAsync<List<MataKuliahTersediaItem>>(Rest.RestUrl + $"perwalian/{tahunSemesterId}/tersedia/sc");

        public Task<List<MataKuliahTersediaItem>> GetMataKuliahWajibTersediaSayaAsync(int tahunSemesterId) =>
            _requestProvider.GetAsync<List<MataKuliahTersediaItem>>(Rest.RestUrl + $"perwalian/{tahunSemesterId}/tersedia/wajib");

        /// <summary>
        /// Only two fields of the item are used: TahunSemesterId picks the route and KurikulumId is
        /// the whole body. An item with 20 and 7 posts KurikulumId 7 to
        /// perwalian/20/mata-kuliah/sc.
        /// </summary>
        public Task AddMataKuliahSc(MataKuliahTersediaItem item) =>
            _requestProvider.PostAsync(Rest.RestUrl + $"perwalian/{item.TahunSemesterId}/mata-kuliah/sc", new { item.KurikulumId });

        public Task AddMataKuliahWajib(MataKuliahTersediaItem item) =>
            _requestProvider.PostAsync(Rest.RestUrl + $"perwalian/{item.TahunSemesterId}/mata-kuliah/wajib", new { item.KurikulumId });

        /// <summary>
        /// The route has no semester segment, so the id alone identifies the record.
        /// </summary>
        public Task DeleteMataKuliah(int id) =>
            _requestProvider.DeleteAsync(Rest.RestUrl + $"perwalian/mata-kuliah/{id}");

        public async Task<string> KirimNotifikasiPerwalian(int tahunSemesterId)
        {
            // An empty object is still non-null data, so a provider that checks data for null, as
            // RequestProvider does, sends {} as JSON. The reply's message field, or null, is
            // returned.
            var jawaban = await _requestProvider.PostAsync<JObject>(Rest.RestUrl + $"perwalian/{tahunSemesterId}/notifikasi", new { });
            return jawaban?["message"]?.ToString();
        }
    }
}
