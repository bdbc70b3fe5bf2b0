/*
 * Name and date range of the nearest exam period, formatted for display as a start-end pair.
 */
using System;
using simaknext.Constants;

namespace simaknext.Models
{
    public class KalenderJadwalUjian
    {
        public string Kegiatan { get; set; }
        public DateTime TanggalMulai { get; set; }
        public DateTime TanggalSelesai { get; set; }

        public string FormatRentangTanggal => $"{TanggalConstant.ToSimpleDateFormat(TanggalMulai)} - {TanggalConstant.ToSimpleDateFormat(TanggalSelesai)}";
    }
}
