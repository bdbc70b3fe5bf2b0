/*
 * Loads the active semester and the grouped class schedule through ListViewModel's refresh flow,
 * passing its own load-error message to the base class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using simaknext.Models;
using simaknext.Services.JadwalKuliahUjian;

namespace simaknext.ViewModels
{
    public class JadwalKuliahViewModel : ListViewModel
    {
        private readonly IJadwalKuliahUjianService _jadwalService;

        public JadwalKuliahViewModel(IJadwalKuliahUjianService jadwalService) : base("Error saat memuat jadwal")
        {
            _jadwalService = jadwalService;
        }

        public List<GroupedJadwalItem> Jadwal { get; set; }
        public SemesterInfo SemesterAktif { get; set; }

        protected override async Task<bool> Load()
        {
            SemesterAktif = await _jadwalService.GetSemesterAktifAsync();
            Jadwal = await _jadwalService.GetJadwalKuliahSesemesterAsync();
            // Only the schedule decides emptiness, so a loaded semester with no classes still
            // shows the empty state.
            return Jadwal.Any();
        }
    }
}
