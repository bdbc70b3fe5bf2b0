using System;
using System.Collections.Generic;
using simaknext.Constants;

namespace Models.KRS
{
    // A class meeting of the KRS timetable; Hari as in TanggalConstant (Senin = 1).
    public class JadwalItem
    {
        public int JadwalId { get; set; }
        public string Kode { get; set; }
        public string Nama { get; set; }
        public string KelasParalel { get; set; }
        public int Hari { get; set; }
        public TimeSpan JamMulai { get; set; }
        public TimeSpan JamSelesai { get; set; }
        public string Ruang { get; set; }

        public string FormatHariJam => $"{TanggalConstant.HariFromNomor(Hari)} {JamMulai:hh\\:mm}-{JamSelesai:hh\\:mm}";
    }

    // The classes offered for one course: their meetings, told apart by KelasParalel.
    public class PilihanKelas
    {
        public int KurikulumId { get; set; }
        public List<JadwalItem> ListJadwal { get; set; }
    }
}
