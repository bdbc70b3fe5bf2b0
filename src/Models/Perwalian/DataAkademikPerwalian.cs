/*
 * Academic advising data: the student's semester, adviser and credit limit, and the window in
 * which advising is open.
 */
using System;
using simaknext.Constants;

namespace simaknext.Models.Perwalian
{
    public class DataAkademikPerwalian
    {
        public int SemesterMahasiswa { get; set; }
        public string NamaGelarPembimbingAkademik { get; set; }
        public int SksMaksimum { get; set; }
    }

    public class JadwalPerwalian
    {
        public DateTime TanggalMulai { get; set; }
        public DateTime TanggalSelesai { get; set; }

        /// <summary>
        /// Start and end dates are shown in the short format, joined by " - ".
        /// </summary>
        public string FormatRentangTanggal => $"{TanggalConstant.ToSimpleDateFormat(TanggalMulai)} - {TanggalConstant.ToSimpleDateFormat(TanggalSelesai)}";
    }
}
