/*
 * Splits a list of PembimbingItem into one GroupedPembimbingItem per distinct JenisPembimbing
 * value. Each group is built from that value's items and labelled with the value.
 */
using simaknext.Constants;
using simaknext.Models.Pembimbingan;
using System.Collections.Generic;
using System.Linq;

namespace simaknext.Helpers
{
    public static class ListPembimbing
    {
        public static List<GroupedPembimbingItem> ToCollectionOfGroupedPembimbingItem(this List<PembimbingItem> list)
        {
            List<GroupedPembimbingItem> col = new List<GroupedPembimbingItem>();
            // Groups follow first-appearance order, an empty list yields an empty result, and null
            // JenisPembimbing values form a group of their own.
            var grouping = list.GroupBy(p => p.JenisPembimbing);
            foreach (var group in grouping)
            {
                GroupedPembimbingItem tmp = new GroupedPembimbingItem(group.ToList());
                tmp.JenisPembimbing = group.Key;

                col.Add(tmp);
            }
            return col;
        }
    }
}
