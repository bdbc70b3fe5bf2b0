/*
 * The active semester, formatted as "Semester", then GanjilGenap, then TahunAkademik.
 */
namespace simaknext.Models
{
    public class SemesterInfo
    {
        public int TahunSemesterId { get; set; }
        public string TahunAkademik { get; set; }
        public string GanjilGenap { get; set; }

        public string FormatSemesterTA => $"Semester {GanjilGenap} {TahunAkademik}";
    }
}
