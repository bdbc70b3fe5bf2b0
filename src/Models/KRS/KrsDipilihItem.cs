/*
 * Courses already in the student's registration, plus the shape sent back when a course is
 * written.
 */
namespace Models.KRS
{
    public class KrsDipilihItem
    {
        public int Id { get; set; }
        public int KurikulumId { get; set; }
        public string Kode { get; set; }
        public string Nama { get; set; }
        public int SksAngka { get; set; }
        public int StatusMataKuliahId { get; set; }
        public int? DiplomaProgramKeahlianId { get; set; }
        public string KelasParalel { get; set; }

        /// <summary>
        /// Kode "IF101", SksAngka 3 and KelasParalel "A" give "IF101 | 3 SKS | Kelas A".
        /// </summary>
        public string FormatKodeSksKelas => $"{Kode} | {SksAngka} SKS | Kelas {KelasParalel}";
    }

    /// <summary>
    /// Holds the same four values that identify a chosen course in KrsDipilihItem, without its
    /// display fields.
    /// </summary>
    public class KrsMahasiswaWrite
    {
        public int KurikulumId { get; set; }
        public int StatusMataKuliahId { get; set; }
        public int? DiplomaProgramKeahlianId { get; set; }
        public string KelasParalel { get; set; }
    }
}
