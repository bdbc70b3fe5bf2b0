using System;
using System.Collections.Generic;
using simaknext.Constants;
using Xamarin.Forms;

namespace simaknext.Models
{
    // One day of the schedule: a dated day (today's or an exam day) or, in the semester
    // schedule, a weekday (Hari as in TanggalConstant, Senin = 1) with no Tanggal.
    public class Jadwal
    {
        public int Hari { get; set; }
        public DateTime? Tanggal { get; set; }
        public List<JadwalItem> ListJadwal { get; set; }

        public GroupedJadwalItem ToGroupedJadwalItem()
        {
            return new GroupedJadwalItem(ListJadwal ?? new List<JadwalItem>())
            {
                GroupHeader = Tanggal.HasValue
                    ? TanggalConstant.ToSimpleDateFormatWithDayName(Tanggal)
                    : TanggalConstant.HariFromNomor(Hari)
            };
        }
    }

    // TipeKelas is the class type as the server names it ("Kuliah", "Praktikum", ...); exam
    // types start with "U" ("UTS", "UAS").
    public class JadwalItem
    {
        public int JadwalId { get; set; }
        public string KodeMK { get; set; }
        public string NamaMK { get; set; }
        public string KelasParalel { get; set; }
        public string TipeKelas { get; set; }
        public TimeSpan JamMulai { get; set; }
        public TimeSpan JamSelesai { get; set; }
        public string Ruang { get; set; }
        public bool IsDaring { get; set; }
        public bool IsPresensiMandiri { get; set; }

        public string FormatKodeKelasParalel => string.IsNullOrEmpty(KelasParalel) ? KodeMK : $"{KodeMK} - Kelas {KelasParalel}";
        public string FormatTipeKelas => TipeKelas?.ToUpper();
        public Color WarnaTipeKelas => Color.FromHex((TipeKelas?.StartsWith("U") ?? false) ? Warna.Danger : Warna.Success);
    }

    public class GroupedJadwalItem : List<JadwalItem>
    {
        public GroupedJadwalItem(IEnumerable<JadwalItem> items) : base(items)
        {
        }

        public string GroupHeader { get; set; }
    }
}
