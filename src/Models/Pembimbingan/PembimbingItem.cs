/*
 * Supervision data: supervisors grouped by their kind, and the messages exchanged with one
 * supervisor.
 */
using System;
using System.Collections.Generic;
using simaknext.Constants;

namespace simaknext.Models.Pembimbingan
{
    public class PembimbingItem
    {
        public int PegawaiId { get; set; }
        public string NamaGelar { get; set; }
        public bool IsPembimbingLuar { get; set; }
        /// <summary>
        /// Nullable, so a supervisor without a set position in the order has no number.
        /// </summary>
        public int? Urutan { get; set; }
        public string JenisPembimbing { get; set; }
    }

    public class GroupedPembimbingItem : List<PembimbingItem>
    {
        public GroupedPembimbingItem(IEnumerable<PembimbingItem> items) : base(items)
        {
        }

        /// <summary>
        /// The kind shared by every supervisor in the group, shown as its header.
        /// </summary>
        public string JenisPembimbing { get; set; }
    }

    public class PesanPembimbingan
    {
        public int PegawaiId { get; set; }
        public string Isi { get; set; }
        public DateTime Waktu { get; set; }
        /// <summary>
        /// Tells the sender: true for the student, false for the supervisor.
        /// </summary>
        public bool IsDariMahasiswa { get; set; }

        /// <summary>
        /// Date plus 24-hour time, as for complaint replies.
        /// </summary>
        public string FormatWaktu => TanggalConstant.ToSimpleDateFormat(Waktu) + " " + Waktu.ToString("HH:mm");
    }
}
