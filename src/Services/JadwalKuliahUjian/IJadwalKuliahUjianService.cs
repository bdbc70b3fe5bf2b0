using simaknext.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace simaknext.Services.JadwalKuliahUjian
{
    public interface IJadwalKuliahUjianService
    {
        /// <summary>
        /// Returns both class and exam schedules for the given date.
        /// </summary>
        Task<Jadwal> GetJadwalKuliahUjianAsync(DateTime tanggal);
        Task<List<GroupedJadwalItem>> GetJadwalKuliahSesemesterAsync();
        /// <summary>
        /// Supplies the active semester that the semester-wide schedule depends on.
        /// </summary>
        Task<SemesterInfo> GetSemesterAktifAsync();
        Task<List<GroupedJadwalItem>> GetJadwalUjianTerdekatAsync();
        Task<KalenderJadwalUjian> GetKalenderUjianTerdekatAsync();
        /// <summary>
        /// Sends the self-attendance for the item; returns the server's answer, and a refusal
        /// throws with the server's text.
        /// </summary>
        Task<string> PresensiMandiri(JadwalItem jadwal);

    }
}
