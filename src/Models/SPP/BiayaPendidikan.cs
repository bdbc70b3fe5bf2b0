using System.Collections.Generic;

namespace simaknext.Models.SPP
{
    public class BiayaPendidikan
    {
        public List<ListTagihan> ListTagihan { get; set; }
        public List<PembayaranLama> ListPembayaranLama { get; set; }
    }

    // A bill line as the server sends it; ListSPP also uses it for a semester summary
    // (Selisih, Keterangan "L"/"BL") and for a semester with its lines in DetailTagihan.
    public class ListTagihan
    {
        public string Semester { get; set; }
        public string NamaLengkapTagihan { get; set; }
        public decimal Jumlah { get; set; }
        public decimal TotalBayar { get; set; }
        public decimal Selisih { get; set; }
        public string Keterangan { get; set; }
        public List<ListTagihan> DetailTagihan { get; set; }

        public GroupedSPPItem ToGroupedSPPItem()
        {
            return new GroupedSPPItem(DetailTagihan ?? new List<ListTagihan>()) { GroupHeader = Semester };
        }
    }

    public class PembayaranLama
    {
        public string Semester { get; set; }
        public decimal Jumlah { get; set; }
    }

    public class GroupedSPPItem : List<ListTagihan>
    {
        public GroupedSPPItem(IEnumerable<ListTagihan> items) : base(items)
        {
        }

        public string GroupHeader { get; set; }
    }
}
