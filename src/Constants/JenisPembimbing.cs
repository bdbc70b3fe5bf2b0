/*
 * Holds display labels for the two kinds of supervisor: academic and final project.
 */
namespace simaknext.Constants
{
    public class JenisPembimbing
    {
        public const string Akademik = "Pembimbing Akademik";
        public const string TugasAkhir = "Pembimbing Tugas Akhir";
    }
}
