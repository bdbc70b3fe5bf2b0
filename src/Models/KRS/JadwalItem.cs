/*
 * Class times as the course-registration screens list them; PilihanKelas holds the schedule lines
 * of one class choice.
 */
using System;
using System.Collections.Generic;
using simaknext.Constants;

namespace Models.KRS
{
    public class JadwalItem
    {
        public string Nama { get; set; }
        public string KelasParalel { get; set; }
        public int Hari { get; set; }
        public TimeSpan JamMulai { get; set; }
        public TimeSpan JamSelesai { get; set; }
        public string Ruang { get; set; }

        /// <summary>
        /// For Hari 1 (Senin) from 07:30 to 09:10 this gives the day name, a space, then
        /// "07:30-09:10".
        /// </summary>
        public string FormatHariJam => $"{TanggalConstant.HariFromNomor(Hari)} {JamMulai:hh\\:mm}-{JamSelesai:hh\\:mm}";
    }

    public class PilihanKelas
    {
        public List<JadwalItem> ListJadwal { get; set; }
    }
}
