/*
 * Attendance models for classes and exams. Server rows of one class are grouped per course, and
 * each course becomes a list group whose header shows its code and name.
 */
using System;
using System.Collections.Generic;
using simaknext.Constants;

namespace simaknext.Models
{
    // Attendance of one class of a course as the server sends it; after
    // ListKehadiran.GroupKehadiranMatakuliah, one course with its classes in ListKehadiranMatakuliah.
    public class KehadiranKuliah
    {
        public string KodeMk { get; set; }
        public string NamaMk { get; set; }
        public string JenisKelas { get; set; }
        public string KelasParalel { get; set; }
        public List<KehadiranItem> ListKehadiran { get; set; }
        public List<KehadiranMatakuliah> ListKehadiranMatakuliah { get; set; }

        /// <summary>
        /// A course with no grouped classes yields an empty group, not a null list, so the view can
        /// still show its header.
        /// </summary>
        public GroupedKehadiranKuliahItem ToGroupedKehadiranItem()
        {
            return new GroupedKehadiranKuliahItem(ListKehadiranMatakuliah ?? new List<KehadiranMatakuliah>())
            {
                HeaderKode = KodeMk,
                HeaderNama = NamaMk
            };
        }
    }

    public class KehadiranItem
    {
        public DateTime Tanggal { get; set; }
        public string Kehadiran { get; set; }

        public string FormatTanggal => TanggalConstant.ToSimpleDateFormat(Tanggal);
        /// <summary>
        /// The code is looked up in StatusAbsensi.Kepanjangan to get the full word; a null code is
        /// looked up as "", and a code with no entry is shown unchanged, so null stays null.
        /// </summary>
        public string FormatKehadiran => StatusAbsensi.Kepanjangan.TryGetValue(Kehadiran ?? "", out var teks) ? teks : Kehadiran;
    }

    public class KehadiranMatakuliah
    {
        public string JenisKelas { get; set; }
        public string KelasParalel { get; set; }
        /// <summary>
        /// These two counts are kept apart from ListKehadiran as numbers of their own and are not
        /// computed from it here.
        /// </summary>
        public int JumlahHadir { get; set; }
        public int JumlahTidakHadir { get; set; }
        public List<KehadiranItem> ListKehadiran { get; set; }

        /// <summary>
        /// JenisKelas "Kuliah" and KelasParalel "A" give "Kuliah - Kelas A".
        /// </summary>
        public string FormatKelas => $"{JenisKelas} - Kelas {KelasParalel}";
    }

    public class GroupedKehadiranKuliahItem : List<KehadiranMatakuliah>
    {
        public GroupedKehadiranKuliahItem(IEnumerable<KehadiranMatakuliah> items) : base(items)
        {
        }

        public string HeaderKode { get; set; }
        public string HeaderNama { get; set; }
    }

    public class KehadiranUjianItem
    {
        public string KodeMk { get; set; }
        public string NamaMk { get; set; }
        public string TipeUjian { get; set; }
        public DateTime Tanggal { get; set; }
        public string Kehadiran { get; set; }

        public string FormatTanggal => TanggalConstant.ToSimpleDateFormat(Tanggal);
        /// <summary>
        /// Same lookup as for class attendance: unknown codes pass through as they are.
        /// </summary>
        public string FormatKehadiran => StatusAbsensi.Kepanjangan.TryGetValue(Kehadiran ?? "", out var teks) ? teks : Kehadiran;
    }

    /// <summary>
    /// Exam attendance grouped per course; the caller fills HeaderKode and HeaderNama.
    /// </summary>
    public class GroupedKehadiranUjianItem : List<KehadiranUjianItem>
    {
        public GroupedKehadiranUjianItem(IEnumerable<KehadiranUjianItem> items) : base(items)
        {
        }

        public string HeaderKode { get; set; }
        public string HeaderNama { get; set; }
    }
}
