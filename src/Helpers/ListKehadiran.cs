/*
 * Extension methods that reshape attendance data for grouped lists. The methods build new lists
 * and leave their input lists unchanged. Each grouping follows GroupBy order: keys in order of
 * first appearance and items in input order within a group.
 */
using simaknext.Constants;
using simaknext.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace simaknext.Helpers
{
    public static class ListKehadiran
    {
        public static List<GroupedKehadiranKuliahItem> ToCollectionOfGroupedKehadiranKuliahItem(this List<KehadiranKuliah> list)
        {
            return list.Select(x => x.ToGroupedKehadiranItem()).ToList();
        }

        /// <summary>
        /// Returns one KehadiranKuliah per distinct KodeMk and NamaMk pair. Each holds one
        /// KehadiranMatakuliah per input record, covering every class type and parallel class.
        /// Other fields on the returned items keep their defaults.
        /// </summary>
        public static List<KehadiranKuliah> GroupKehadiranMatakuliah(this List<KehadiranKuliah> list)
        {
            List<KehadiranKuliah> temp = new List<KehadiranKuliah>();
            var result = list.Select(x => new
            {
                x.KodeMk,
                x.NamaMk,
                x.JenisKelas,
                x.KelasParalel,
                JumlahHadir = x.ListKehadiran.Count(y => y.Kehadiran == "H"),
                JumlahTidakHadir = x.ListKehadiran.Count(y => y.Kehadiran != "H"),
                x.ListKehadiran
            });
            var grouping = result.GroupBy(x => new { x.KodeMk, x.NamaMk });

            foreach (var groupHeader in grouping)
            {
                List<KehadiranMatakuliah> temp2 = new List<KehadiranMatakuliah>();
                foreach (var group in groupHeader)
                {
                    temp2.Add(new KehadiranMatakuliah
                    {
                        KelasParalel = group.KelasParalel,
                        JenisKelas = group.JenisKelas,
                        JumlahHadir = group.JumlahHadir,
                        JumlahTidakHadir = group.JumlahTidakHadir,
                        ListKehadiran = group.ListKehadiran
                    });
                }

                temp.Add(new KehadiranKuliah
                {
                    KodeMk = groupHeader.Key.KodeMk,
                    NamaMk = groupHeader.Key.NamaMk,
                    ListKehadiranMatakuliah = temp2
                });
            }

            return temp;
        }

        public static List<GroupedKehadiranUjianItem> GroupKehadiranUjian(this List<KehadiranUjianItem> list)
        {
            // Groups exam attendance items by course code and name. Each group's items are passed
            // to the GroupedKehadiranUjianItem constructor, and the key fills the two header
            // fields.
            List<GroupedKehadiranUjianItem> temp = new List<GroupedKehadiranUjianItem>();

            var grouping = list.GroupBy(x => new { x.KodeMk, x.NamaMk });
            foreach (var group in grouping)
            {
                var data = group.ToList();
                temp.Add(new GroupedKehadiranUjianItem(data) { HeaderKode = group.Key.KodeMk, HeaderNama = group.Key.NamaMk });
            }
            return temp;
        }

    }
}
