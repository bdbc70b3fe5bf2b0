/*
 * A course offered in advising for a given semester, shown as code and credits.
 */
namespace simaknext.Models.Perwalian
{
    public class MataKuliahTersediaItem
    {
        public int TahunSemesterId { get; set; }
        public int KurikulumId { get; set; }
        public string Kode { get; set; }
        public string Nama { get; set; }
        public int Sks { get; set; }

        public string FormatKodeSks => $"{Kode} | {Sks} SKS";
    }
}
