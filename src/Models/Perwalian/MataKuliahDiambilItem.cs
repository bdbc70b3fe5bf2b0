/*
 * A course taken in advising, with its prerequisites and the adviser's decision shown as an icon,
 * a colour and a word.
 */
using System.Collections.Generic;
using simaknext.Constants;
using Xamarin.Forms;

namespace simaknext.Models.Perwalian
{
    public class MataKuliahDiambilItem
    {
        public int Id { get; set; }
        public string Kode { get; set; }
        public string Nama { get; set; }
        public int Sks { get; set; }
        public string StatusMataKuliah { get; set; }
        public List<string> Prasyarat { get; set; }
        /// <summary>
        /// Three states: true is approved, false is rejected, and null is still waiting for the
        /// adviser.
        /// </summary>
        public bool? IsApproved { get; set; }
        public string KomentarPembimbing { get; set; }

        public string FormatKodeSksStatus => $"{Kode} | {Sks} SKS | {StatusMataKuliah}";
        /// <summary>
        /// Both a null list and an empty list count as having no prerequisites, so FormatPrasyarat
        /// then yields "".
        /// </summary>
        public bool HasPrasyarat => Prasyarat != null && Prasyarat.Count > 0;
        /// <summary>
        /// Prerequisites ["A", "B"] give "A, B".
        /// </summary>
        public string FormatPrasyarat => HasPrasyarat ? string.Join(", ", Prasyarat) : "";
        /// <summary>
        /// A comment made only of whitespace counts as none.
        /// </summary>
        public bool HasKomentar => !string.IsNullOrWhiteSpace(KomentarPembimbing);

        public string FormatIconApproval => IsApproved switch
        {
            true => "ion-checkmark-circled",
            false => "ion-close-circled",
            null => "ion-clock"
        };

        public Color WarnaIconApproval => Color.FromHex(IsApproved switch
        {
            true => Warna.Success,
            false => Warna.Danger,
            null => Warna.Warning
        });

        public string TextApproval => IsApproved switch
        {
            true => "Disetujui",
            false => "Ditolak",
            null => "Menunggu"
        };
    }
}
