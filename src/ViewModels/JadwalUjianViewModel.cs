/*
 * Loads the nearest exam calendar and the grouped exam schedule through ListViewModel's refresh
 * flow, passing a schedule-specific load-error message to the base class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using simaknext.Models;
using simaknext.Services.JadwalKuliahUjian;

namespace simaknext.ViewModels
{
    public class JadwalUjianViewModel : ListViewModel
    {
        private readonly IJadwalKuliahUjianService _jadwalService;

        public JadwalUjianViewModel(IJadwalKuliahUjianService jadwalService) : base("Error saat memuat jadwal")
        {
            _jadwalService = jadwalService;
        }

        public List<GroupedJadwalItem> Jadwal { get; set; }
        public KalenderJadwalUjian KalenderJadwalUjian { get; set; }

        protected override async Task<bool> Load()
        {
            KalenderJadwalUjian = await _jadwalService.GetKalenderUjianTerdekatAsync();
            Jadwal = await _jadwalService.GetJadwalUjianTerdekatAsync();
            // The empty state depends on the schedule list alone, even when a calendar was
            // returned.
            return Jadwal.Any();
        }
    }
}
