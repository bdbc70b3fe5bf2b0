/*
 * Maps each KRS operation onto one HTTP call through the injected IRequestProvider, building the
 * address from Rest.KRSUrl plus a fixed relative path. Reads deserialize the JSON reply into the
 * model named by the method's return type. Add, Update and Delete send a KrsMahasiswaWrite body or
 * put the id in the path, and hand back a plain Task. Only the provider is held, so the calls can
 * be made in any order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Models.KRS;
using Newtonsoft.Json.Linq;
using simaknext.Constants;
using simaknext.Services.RequestProvider;

namespace simaknext.Services.KRS
{
    public class KRSService : IKRSService
    {
        private readonly IRequestProvider _requestProvider;

        public KRSService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public Task<MahasiswaKrs> GetDataMahasiswa() =>
            _requestProvider.GetAsync<MahasiswaKrs>(Rest.KRSUrl + "mahasiswa");

        public Task<TahunSemesterKrs> GetPengaturanJadwal() =>
            _requestProvider.GetAsync<TahunSemesterKrs>(Rest.KRSUrl + "pengaturan-jadwal");

        public Task<BlokirKrs> GetBlokir() =>
            _requestProvider.GetAsync<BlokirKrs>(Rest.KRSUrl + "blokir");

        public Task<string> GetPengumuman() =>
            _requestProvider.GetAsync<string>(Rest.KRSUrl + "pengumuman");

        public Task<List<KrsDipilihItem>> GetKrsSaya() =>
            _requestProvider.GetAsync<List<KrsDipilihItem>>(Rest.KRSUrl + "krs");

        public Task<List<JadwalItem>> GetJadwalSaya() =>
            _requestProvider.GetAsync<List<JadwalItem>>(Rest.KRSUrl + "krs/jadwal");

        public Task<List<MataKuliahTersediaItem>> GetDaftarMataKuliah() =>
            _requestProvider.GetAsync<List<MataKuliahTersediaItem>>(Rest.KRSUrl + "mata-kuliah/wajib");

        public Task<List<MataKuliahTersediaItem>> GetDaftarMataKuliahSc() =>
            _requestProvider.GetAsync<List<MataKuliahTersediaItem>>(Rest.KRSUrl + "mata-kuliah/sc");

        public Task<List<MataKuliahDisarankanItem>> GetMataKuliahDisarankan() =>
            _requestProvider.GetAsync<List<MataKuliahDisarankanItem>>(Rest.KRSUrl + "mata-kuliah/disarankan");

        /// <summary>
        /// A null diplomaProgramKeahlianId interpolates as an empty string, so the parameter is
        /// still sent with no value: ids 12 and 3 give
        /// kelas?kurikulumId=12&amp;statusMkId=3&amp;diplomaProgramKeahlianId=.
        /// </summary>
        public Task<PilihanKelas> GetPilihanKelas(int kurikulumId, int statusMkId, int? diplomaProgramKeahlianId) =>
            _requestProvider.GetAsync<PilihanKelas>(Rest.KRSUrl + $"kelas?kurikulumId={kurikulumId}&statusMkId={statusMkId}&diplomaProgramKeahlianId={diplomaProgramKeahlianId}");

        public Task Add(KrsMahasiswaWrite krs) =>
            _requestProvider.PostAsync(Rest.KRSUrl + "krs", krs);

        /// <summary>
        /// The reply is read as a JObject and then dropped, so callers only await completion.
        /// </summary>
        public Task Update(int id, KrsMahasiswaWrite krs) =>
            _requestProvider.PutAsync<JObject>(Rest.KRSUrl + $"krs/{id}", krs);

        public Task Delete(int id) =>
            _requestProvider.DeleteAsync(Rest.KRSUrl + $"krs/{id}");
    }
}
