/*
 * Course registration: reads student data, schedule settings, blocks, announcements, chosen
 * courses and schedule, offered and suggested courses and class choices, then adds, updates or
 * deletes entries.
 */
using Models.KRS;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace simaknext.Services.KRS
{
    public interface IKRSService
    {
        Task<MahasiswaKrs> GetDataMahasiswa();
        Task<TahunSemesterKrs> GetPengaturanJadwal();

        Task<BlokirKrs> GetBlokir();

        Task<string> GetPengumuman();
        Task<List<KrsDipilihItem>> GetKrsSaya();

        Task<List<JadwalItem>> GetJadwalSaya();

        Task<List<MataKuliahTersediaItem>> GetDaftarMataKuliah();
        /// <summary>
        /// Returns the same item type as GetDaftarMataKuliah, as a separate list.
        /// </summary>
        Task<List<MataKuliahTersediaItem>> GetDaftarMataKuliahSc();


        Task<List<MataKuliahDisarankanItem>> GetMataKuliahDisarankan();

        /// <summary>
        /// The third id is nullable, so callers without that value pass null.
        /// </summary>
        Task<PilihanKelas> GetPilihanKelas(int kurikulumId, int statusMkId, int? diplomaProgramKeahlianId);

        /// <summary>
        /// Add takes no id; Update and Delete address an existing entry by its id.
        /// </summary>
        Task Add(KrsMahasiswaWrite krs);
        Task Update(int id, KrsMahasiswaWrite krs);
        Task Delete(int id);
    }

    
}
