/*
 * Ujian variant of PresensiMandiriViewModel; it adds no members and hands the service and
 * JadwalItem straight to the base constructor.
 */
using simaknext.Models;
using simaknext.Services.JadwalKuliahUjian;

namespace simaknext.ViewModels
{
    public class PresensiMandiriUjianViewModel : PresensiMandiriViewModel
    {
        public PresensiMandiriUjianViewModel(IJadwalKuliahUjianService jadwalService, JadwalItem jadwal)
            : base(jadwalService, jadwal)
        {
        }
    }
}
