/*
 * Converts each Nilai to a grouped grade item in order, giving every conversion the same
 * mapIpSemester dictionary.
 */
using simaknext.Constants;
using simaknext.Models;
using System.Collections.Generic;
using System.Linq;

namespace simaknext.Helpers
{
    public static class ListNilai
    {
        public static List<GroupedNilaiItem> ToCollectionOfGroupedNilaiItem(this List<Nilai> list, Dictionary<int, IndeksPrestasiItem> mapIpSemester)
        {
            return list.Select(x => x.ToGroupedNilaiItem(mapIpSemester)).ToList();
        }

    }
}
