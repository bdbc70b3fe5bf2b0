/*
 * Grades per semester. Each semester becomes a list group that is matched to its grade-point
 * summary by TahunSemesterId.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace simaknext.Models
{
    public class Nilai
    {
        public int TahunSemesterId { get; set; }
        public string Semester { get; set; }
        public List<NilaiItem> ListNilai { get; set; }

        /// <summary>
        /// A semester with no entry in mapIpSemester gets a null IndeksPrestasi, because
        /// TryGetValue leaves the out value at its default.
        /// </summary>
        public GroupedNilaiItem ToGroupedNilaiItem(Dictionary<int, IndeksPrestasiItem> mapIpSemester)
        {
            mapIpSemester.TryGetValue(TahunSemesterId, out var indeksPrestasi);
            // A null ListNilai becomes an empty group, so the semester header still shows.
            return new GroupedNilaiItem(ListNilai ?? new List<NilaiItem>())
            {
                GroupHeader = Semester,
                IndeksPrestasi = indeksPrestasi
            };
        }
    }

    public class NilaiItem
    {
        public string KodeMk { get; set; }
        public string NamaMk { get; set; }
        public int Sks { get; set; }
        public string HurufMutu { get; set; }

        // The constants of WarnaHurufMutu are named by the grade code; an unknown code gets BL.
        public Color WarnaHurufMutu => Color.FromHex(
            (string)typeof(Constants.WarnaHurufMutu).GetField(HurufMutu ?? "")?.GetValue(null) ?? Constants.WarnaHurufMutu.BL);
    }

    public class IndeksPrestasiItem
    {
        public int TahunSemesterId { get; set; }
        /// <summary>
        /// Ips is the semester figure and Ipk the cumulative one.
        /// </summary>
        public double Ips { get; set; }
        public double Ipk { get; set; }
        public int JumlahSks { get; set; }
    }

    public class GroupedNilaiItem : List<NilaiItem>
    {
        public GroupedNilaiItem(IEnumerable<NilaiItem> items) : base(items)
        {
        }

        public string GroupHeader { get; set; }
        public IndeksPrestasiItem IndeksPrestasi { get; set; }
    }
}
