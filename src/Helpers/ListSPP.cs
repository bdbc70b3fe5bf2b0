/*
 * Shapes ListTagihan and BiayaPendidikan data for display in three ways: a per-item grouped
 * conversion, a per-semester summary that counts older payments as paid, and a per-semester detail
 * grouping.
 */
using simaknext.Constants;
using simaknext.Models;
using simaknext.Models.SPP;
using System.Collections.Generic;
using System.Linq;

namespace simaknext.Helpers
{
    public static class ListSPP
    {

        public static List<GroupedSPPItem> ToCollectionOfGroupedSPPItem(this List<ListTagihan> list)
        {
            return list.Select(x => x.ToGroupedSPPItem()).ToList();
        }

        /// <summary>
        /// Totals bills and payments per semester, adds older payments from ListPembayaranLama,
        /// then sets Selisih as amount minus paid. For example, a semester billed 5,000,000 with
        /// 3,000,000 paid and 2,000,000 in older payments ends with TotalBayar 5,000,000, Selisih 0
        /// and Keterangan "L".
        /// </summary>
        public static List<ListTagihan> ToSummarySPPItem(this BiayaPendidikan spp)
        {

            var groupedTagihan = spp.ListTagihan
                        .GroupBy(c => c.Semester)
                        .Select(d => new ListTagihan()
                        {
                            Semester = d.Key,
                            Jumlah = d.Sum(t => t.Jumlah),
                            TotalBayar = d.Sum(t => t.TotalBayar),
                            Selisih = 0,
                            Keterangan = ""
                        })
                        .ToList();

            var groupedBayarLama = spp.ListPembayaranLama
                        .GroupBy(c => c.Semester)
                        .Select(d => new ListTagihan()
                        {
                            Semester = d.Key,
                            TotalBayar = d.Sum(t => t.Jumlah),
                        })
                        .ToList();

            // Left join on semester: only semesters that have a bill appear. A semester with no
            // older payments gets a null l and adds 0, and older payments for semesters without a
            // bill are left out.
            var leftJoin = from b in groupedTagihan
                           join l in groupedBayarLama
                           on b.Semester equals l.Semester
                           into joined
                           from l in joined.DefaultIfEmpty()
                           select new ListTagihan
                           {
                               Semester = b.Semester,
                               Jumlah = b.Jumlah,
                               TotalBayar = b.TotalBayar + (l != null ? l.TotalBayar : 0),
                               Selisih = 0,
                               Keterangan = ""
                           };

            var res = leftJoin.ToList();
            res.ForEach(e =>
            {
                // Selisih is computed after the join, so it includes older payments. Only an exact
                // zero gives "L"; any other difference, whether positive or negative, gives "BL".
                e.Selisih = e.Jumlah - e.TotalBayar;
                e.Keterangan = e.Selisih == 0 ? "L" : "BL";
            });

            return res;
        }

        /// <summary>
        /// Returns one ListTagihan per semester, in first-appearance order. Each holds new
        /// ListTagihan copies in DetailTagihan that carry only NamaLengkapTagihan, Jumlah and
        /// TotalBayar, and the other fields keep their defaults.
        /// </summary>
        public static List<ListTagihan> GroupSPPDetail(this List<ListTagihan> list)
        {
            List<ListTagihan> temp = new List<ListTagihan>();
            var result = list.GroupBy(x => new { x.Semester })
                        .Select(x => new

                        {
                            x.Key.Semester,
                            Tagihan = x.Select(y => new
                            {
                                y.NamaLengkapTagihan,
                                y.Jumlah,
                                y.TotalBayar
                            }),
                        });

            foreach (var semester in result)
            {
                List<ListTagihan> temp2 = new List<ListTagihan>();
                foreach (var t in semester.Tagihan)
                {
                    temp2.Add(new ListTagihan()
                    {
                        NamaLengkapTagihan = t.NamaLengkapTagihan,
                        Jumlah = t.Jumlah,
                        TotalBayar = t.TotalBayar
                    });
                }

                temp.Add(new ListTagihan()
                {
                    Semester = semester.Semester,
                    DetailTagihan = temp2
                });
            }

            return temp;
            
        }
    }
}
