/*
 * The student's profile; the place and date of birth are joined into one display line.
 */
using System;
using simaknext.Constants;

namespace simaknext.Models
{
    public class Mahasiswa
    {
        public string Nim { get; set; }
        public string Nama { get; set; }
        public string ProgramStudi { get; set; }
        public int Angkatan { get; set; }
        public string Email { get; set; }
        public string TempatLahir { get; set; }
        public DateTime? TanggalLahir { get; set; }
        public string Alamat { get; set; }
        public string NoHp { get; set; }

        /// <summary>
        /// With no birth date only the place is shown; otherwise "place, date".
        /// </summary>
        public string FormatTempatTanggalLahir => TanggalLahir == null
            ? TempatLahir
            : $"{TempatLahir}, {TanggalConstant.ToSimpleDateFormat(TanggalLahir)}";
    }
}
