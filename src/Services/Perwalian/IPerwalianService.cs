/*
 * Declares Perwalian calls, mostly scoped to one tahunSemesterId: reads of the semester's data and
 * subject lists, changes to the taken subjects, and a notification that yields a message string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using simaknext.Models;
using simaknext.Models.Perwalian;

namespace simaknext.Services.Perwalian
{
    public interface IPerwalianService
    {
        // The semester whose advising form is open today; null when no period is open.
        Task<SemesterInfo> GetCurrentSemesterPerwalian();
        Task<DataAkademikPerwalian> GetDataAkademikAsync(int tahunSemesterId);
        Task<JadwalPerwalian> GetJadwalPerwalianAsync(int tahunSemesterId);
        Task<List<MataKuliahDiambilItem>> GetMataKuliahDiambilSayaAsync(int tahunSemesterId);
        Task<List<MataKuliahTersediaItem>> GetMataKuliahScTersediaSayaAsync(int tahunSemesterId);
        Task<List<MataKuliahTersediaItem>> GetMataKuliahWajibTersediaSayaAsync(int tahunSemesterId);
        Task AddMataKuliahSc(MataKuliahTersediaItem item);
        Task AddMataKuliahWajib(MataKuliahTersediaItem item);
        /// <summary>
        /// Takes only a record id, with no semester.
        /// </summary>
        Task DeleteMataKuliah(int id);
        Task<string> KirimNotifikasiPerwalian(int tahunSemesterId);
    }
}
