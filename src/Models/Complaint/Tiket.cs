/*
 * Models for the complaint tickets: a list entry, a detail that adds the description and replies,
 * and one reply. Status names are matched against the names of the WarnaStatusTiket constants.
 */
using System;
using System.Collections.Generic;
using simaknext.Constants;
using Xamarin.Forms;

namespace simaknext.Models.Complaint
{
    public class Tiket
    {
        public int Id { get; set; }
        public string Subjek { get; set; }
        public DateTime Tanggal { get; set; }
        public string Status { get; set; }
        public int JumlahTanggapan { get; set; }

        public string FormatTanggal => TanggalConstant.ToSimpleDateFormat(Tanggal);
        public string FormatIconTanggapan => JumlahTanggapan > 0 ? "ion-chatbubble-working" : "ion-chatbubble";
        /// <summary>
        /// A null Status stays null here rather than becoming empty text.
        /// </summary>
        public string FormatStatus => Status?.ToUpper();
        public bool IsSelesai => Status == nameof(WarnaStatusTiket.Selesai);
        /// <summary>
        /// Only "Diproses" and "Selesai", matched exactly and case-sensitively, get their own
        /// colour; any other status, null included, falls to Default.
        /// </summary>
        public Color WarnaStatus => Color.FromHex(Status switch
        {
            nameof(WarnaStatusTiket.Diproses) => WarnaStatusTiket.Diproses,
            nameof(WarnaStatusTiket.Selesai) => WarnaStatusTiket.Selesai,
            _ => WarnaStatusTiket.Default
        });
    }

    public class TiketDetail : Tiket
    {
        public string Deskripsi { get; set; }
        public List<TanggapanTiket> ListTanggapan { get; set; }
    }

    public class TanggapanTiket
    {
        public string Nama { get; set; }
        public string Isi { get; set; }
        public DateTime Tanggal { get; set; }

        /// <summary>
        /// The date is followed by the 24-hour time, so two replies on the same day can be told
        /// apart.
        /// </summary>
        public string FormatTanggal => TanggalConstant.ToSimpleDateFormat(Tanggal) + " " + Tanggal.ToString("HH:mm");
    }
}
