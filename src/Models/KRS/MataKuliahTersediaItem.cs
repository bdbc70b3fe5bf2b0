/*
 * Courses offered for registration, with the server's recommendation flag and its note.
 */
namespace Models.KRS
{
    public class MataKuliahTersediaItem
    {
        public int KurikulumId { get; set; }
        public string Kode { get; set; }
        public string Nama { get; set; }
        public string SksNama { get; set; }
        public int SksAngka { get; set; }
        public int StatusMataKuliahId { get; set; }
        public string StatusMataKuliah { get; set; }
        public bool IsTugasAkhir { get; set; }
        public int? DiplomaProgramKeahlianId { get; set; }
        /// <summary>
        /// KeteranganDisarankan explains the recommendation when IsDisarankan is set.
        /// </summary>
        public bool IsDisarankan { get; set; }
        public string KeteranganDisarankan { get; set; }

        /// <summary>
        /// Shows SksNama, the text form of the credits, and not SksAngka, beside the code and
        /// status.
        /// </summary>
        public string FormatKodeSksStatus => $"{Kode} | {SksNama} | {StatusMataKuliah}";
    }

    public class MataKuliahDisarankanItem
    {
        public string Kode { get; set; }
        public string Keterangan { get; set; }
    }
}
