/*
 * Extension methods over lists of Jadwal days. One converts each day to a grouped display item,
 * keeping order. The other merges entries within a day that match on course code, name, class type
 * and times into one entry.
 */
using simaknext.Constants;
using simaknext.Models;
using System.Collections.Generic;
using System.Linq;

namespace simaknext.Helpers
{
    public static class ListJadwal
    {
        public static List<GroupedJadwalItem> ToCollectionOfGroupedJadwalItem(this List<Jadwal> list)
        {
            return list.Select(x => x.ToGroupedJadwalItem()).ToList();
        }

        /// <summary>
        /// Rewrites each day's ListJadwal in place and returns the same list instance, so the
        /// caller's objects are changed too.
        /// </summary>
        public static List<Jadwal> GroupMataKuliahUjian(this List<Jadwal> list)
        {
            foreach (var day in list)
            {
                var jadwal = day.ListJadwal;
                List<JadwalItem> temp = new List<JadwalItem>();
                // Two entries for the same course and class type from 08:00 to 10:00, one in room
                // A and one in room B, form one group. They become a single item whose Ruang is
                // "A\r\nB".
                var result = jadwal.GroupBy(x => new { x.KodeMK, x.NamaMK, x.TipeKelas, x.JamMulai, x.JamSelesai });
                foreach (var group in result)
                {
                    // A GroupBy group always holds at least one element. JadwalId, IsDaring and
                    // IsPresensiMandiri are taken from the first entry only, and the values on the
                    // other entries are dropped.
                    var data = group.FirstOrDefault();
                    temp.Add(new JadwalItem
                    {
                        JadwalId = data?.JadwalId ?? 0,
                        KodeMK = group.Key.KodeMK,
                        NamaMK = group.Key.NamaMK,
                        JamMulai = group.Key.JamMulai,
                        JamSelesai = group.Key.JamSelesai,
                        TipeKelas = group.Key.TipeKelas,
                        Ruang = string.Join("\r\n", group.Select(i => i.Ruang)),
                        IsDaring = data?.IsDaring ?? false,
                        IsPresensiMandiri = data?.IsPresensiMandiri ?? false
                    });
                }
                day.ListJadwal = temp;
            }
            return list;
        }
    }
}
