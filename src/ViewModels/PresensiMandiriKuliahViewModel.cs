/*
 * Kuliah variant of PresensiMandiriViewModel; it adds no members and hands the service and
 * JadwalItem straight to the base constructor.
 */
using simaknext.Models;
using simaknext.Services.JadwalKuliahUjian;

namespace simaknext.ViewModels
{
    public class PresensiMandiriKuliahViewModel : PresensiMandiriViewModel
    {
        public PresensiMandiriKuliahViewModel(IJadwalKuliahUjianService jadwalService, JadwalItem jadwal)
            : base(jadwalService, jadwal)
        {
        }
    }
}
