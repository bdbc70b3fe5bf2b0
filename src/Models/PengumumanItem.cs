/*
 * An announcement with its date shown in the short format.
 */
using System;
using simaknext.Constants;

namespace simaknext.Models
{
    public class PengumumanItem
    {
        public int Id { get; set; }
        public string Judul { get; set; }
        public string Isi { get; set; }
        public DateTime Tanggal { get; set; }

        public string FormatTanggal => TanggalConstant.ToSimpleDateFormat(Tanggal);
    }
}
