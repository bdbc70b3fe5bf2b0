/*
 * Student header, open registration period and block status for the course-registration screens.
 */
using System;
using simaknext.Constants;

namespace Models.KRS
{
    public class MahasiswaKrs
    {
        public string Nama { get; set; }
        public string ProgramStudi { get; set; }
    }

    public class TahunSemesterKrs
    {
        public string TahunAkademik { get; set; }
        public string GanjilGenap { get; set; }
        public DateTime TanggalMulai { get; set; }
        public DateTime TanggalSelesai { get; set; }

        /// <summary>
        /// GanjilGenap comes first, then TahunAkademik, both as the server sends them.
        /// </summary>
        public string FormatSemesterTA => $"Semester {GanjilGenap} {TahunAkademik}";
        /// <summary>
        /// Both ends use the same short date format, joined by " - ".
        /// </summary>
        public string FormatRentangTanggal => $"{TanggalConstant.ToSimpleDateFormat(TanggalMulai)} - {TanggalConstant.ToSimpleDateFormat(TanggalSelesai)}";
    }

    public class BlokirKrs
    {
        /// <summary>
        /// When IsBlokir is set, Keterangan carries the reason text.
        /// </summary>
        public bool IsBlokir { get; set; }
        public string Keterangan { get; set; }
    }
}
