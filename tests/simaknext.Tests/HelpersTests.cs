/*
 * Checks the extension helpers that reshape server data for display: the SPP summary per semester,
 * attendance grouped by course code, exam schedules with merged rooms, and advisers grouped by
 * kind. Each test builds in-memory models, calls one helper and asserts on order, sums and flags.
 * The expected arrays therefore also pin the order each helper must keep. No server or app host is
 * involved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using simaknext.Constants;
using simaknext.Helpers;
using simaknext.Models;
using simaknext.Models.Pembimbingan;
using simaknext.Models.SPP;
using Xunit;

namespace simaknext.Tests
{
    public class HelpersTests
    {
        [Fact]
        public void SppSummaryAddsOldPaymentsAndMarksOnlyExactZeroAsLunas()
        {
            // Semester 1 has two bills and two old payments, and semester 2 is overpaid. Semester
            // 9 has an old payment but no bill.
            var spp = new BiayaPendidikan
            {
                ListTagihan = new List<ListTagihan>
                {
                    new ListTagihan { Semester = "1", Jumlah = 3000000, TotalBayar = 3000000 },
                    new ListTagihan { Semester = "1", Jumlah = 2000000, TotalBayar = 0 },
                    new ListTagihan { Semester = "2", Jumlah = 1000000, TotalBayar = 1200000 },
                    new ListTagihan { Semester = "3", Jumlah = 500000, TotalBayar = 0 }
                },
                ListPembayaranLama = new List<PembayaranLama>
                {
                    new PembayaranLama { Semester = "1", Jumlah = 1500000 },
                    new PembayaranLama { Semester = "1", Jumlah = 500000 },
                    new PembayaranLama { Semester = "9", Jumlah = 700000 }
                }
            };

            // The summary is built from the bills, and the old payments are added onto the
            // semesters they match.
            var summary = spp.ToSummarySPPItem();

            // Each semester comes out once, in bill order, and the old payment for semester 9
            // creates no row of its own.
            Assert.Equal(new[] { "1", "2", "3" }, summary.Select(x => x.Semester));
            // For semester 1, the 3000000 paid on bills plus the old 1500000 and 500000 gives
            // 5000000. Semesters 2 and 3 carry only their bill payments.
            Assert.Equal(new[] { 5000000m, 1200000m, 0m }, summary.Select(x => x.TotalBayar));
            // Selisih is bills minus payments: 5000000 - 5000000 = 0, 1000000 - 1200000 = -200000,
            // and 500000 - 0 = 500000.
            Assert.Equal(new[] { 0m, -200000m, 500000m }, summary.Select(x => x.Selisih));
            // Only a Selisih of exactly 0 gives "L". The overpaid semester, with a negative
            // Selisih, still gets "BL", as does the unpaid one.
            Assert.Equal(new[] { "L", "BL", "BL" }, summary.Select(x => x.Keterangan));
        }

        [Fact]
        public void KehadiranGroupsClassesByCourseAndCountsOnlyHadirAsPresent()
        {
            // Takes every status code in the table, so the first class has one meeting per code
            // and the test follows any change to the table.
            var codes = StatusAbsensi.Kepanjangan.Keys.ToList();
            // Looks up the code whose long form is "Hadir" instead of hard-coding it.
            var hadir = StatusAbsensi.Kepanjangan.Keys.First(k => StatusAbsensi.Kepanjangan[k] == "Hadir");
            List<KehadiranItem> Meetings(params string[] kode) => kode.Select(k => new KehadiranItem { Kehadiran = k }).ToList();
            // IF101 appears twice, as Teori and Praktikum, with IF102 between them, so the
            // grouping must join entries that are not adjacent.
            var list = new List<KehadiranKuliah>
            {
                new KehadiranKuliah { KodeMk = "IF101", NamaMk = "Algoritma", JenisKelas = "Teori", KelasParalel = "A", ListKehadiran = Meetings(codes.ToArray()) },
                new KehadiranKuliah { KodeMk = "IF102", NamaMk = "Basis Data", JenisKelas = "Teori", KelasParalel = "B", ListKehadiran = Meetings(hadir, hadir) },
                new KehadiranKuliah { KodeMk = "IF101", NamaMk = "Algoritma", JenisKelas = "Praktikum", KelasParalel = "A", ListKehadiran = Meetings(hadir) }
            };

            var grouped = list.GroupKehadiranMatakuliah();

            // Courses group by KodeMk in order of first appearance, so IF101 leads even though its
            // second class comes last.
            Assert.Equal(new[] { "IF101", "IF102" }, grouped.Select(x => x.KodeMk));
            var algoritma = grouped[0].ListKehadiranMatakuliah;
            Assert.Equal(new[] { "Teori", "Praktikum" }, algoritma.Select(x => x.JenisKelas));
            // Each class keeps its own counts. Teori has one Hadir among all the codes, and
            // Praktikum has its single Hadir.
            Assert.Equal(new[] { 1, 1 }, algoritma.Select(x => x.JumlahHadir));
            // Every non-Hadir code counts as absent, so Teori has codes.Count - 1 absences and
            // Praktikum has none.
            Assert.Equal(new[] { codes.Count - 1, 0 }, algoritma.Select(x => x.JumlahTidakHadir));
            Assert.Equal(2, grouped[1].ListKehadiranMatakuliah.Single().JumlahHadir);

            var ujian = new List<KehadiranUjianItem>
            {
                new KehadiranUjianItem { KodeMk = "IF102", NamaMk = "Basis Data" },
                new KehadiranUjianItem { KodeMk = "IF101", NamaMk = "Algoritma" },
                new KehadiranUjianItem { KodeMk = "IF102", NamaMk = "Basis Data" }
            }.GroupKehadiranUjian();
            // Exam rows also group by code in first-appearance order: IF102 leads with two rows
            // and IF101 follows with one.
            Assert.Equal(new[] { "IF102", "IF101" }, ujian.Select(x => x.HeaderKode));
            Assert.Equal(new[] { 2, 1 }, ujian.Select(x => x.Count));
        }

        [Fact]
        public void JadwalUjianMergesRoomsOfTheSameExam()
        {
            var mulai = new TimeSpan(8, 0, 0);
            var selesai = new TimeSpan(10, 0, 0);
            // All items share the times and class type, so only the course code decides what
            // merges. Only item 1 is marked for self-attendance.
            JadwalItem Item(int id, string kode, string ruang) => new JadwalItem
            {
                JadwalId = id, KodeMK = kode, NamaMK = kode, TipeKelas = "UTS", JamMulai = mulai, JamSelesai = selesai,
                Ruang = ruang, IsPresensiMandiri = id == 1
            };
            var days = new List<Jadwal>
            {
                new Jadwal { ListJadwal = new List<JadwalItem> { Item(1, "IF101", "R101"), Item(2, "IF102", "R201"), Item(3, "IF101", "R102") } }
            };

            var merged = days.GroupMataKuliahUjian().Single().ListJadwal;

            // Items 1 and 3, both IF101, merge into one entry, leaving two.
            Assert.Equal(2, merged.Count);
            // Rooms are joined with CRLF in input order, and the merged entry keeps the first
            // item's JadwalId and IsPresensiMandiri.
            Assert.Equal("R101\r\nR102", merged[0].Ruang);
            Assert.Equal(1, merged[0].JadwalId);
            Assert.True(merged[0].IsPresensiMandiri);
            Assert.Equal("R201", merged[1].Ruang);
        }

        [Fact]
        public void PembimbingGroupsByJenisInOrderOfFirstAppearance()
        {
            // The kinds come in the order TugasAkhir, Akademik, TugasAkhir, so the grouping must
            // skip over an entry to join the first and last.
            var list = new List<PembimbingItem>
            {
                new PembimbingItem { PegawaiId = 1, JenisPembimbing = JenisPembimbing.TugasAkhir },
                new PembimbingItem { PegawaiId = 2, JenisPembimbing = JenisPembimbing.Akademik },
                new PembimbingItem { PegawaiId = 3, JenisPembimbing = JenisPembimbing.TugasAkhir }
            };

            var grouped = list.ToCollectionOfGroupedPembimbingItem();

            // Groups follow the first appearance of each JenisPembimbing rather than the enum
            // order, and members keep their input order.
            Assert.Equal(new[] { JenisPembimbing.TugasAkhir, JenisPembimbing.Akademik }, grouped.Select(g => g.JenisPembimbing));
            Assert.Equal(new[] { 1, 3 }, grouped[0].Select(p => p.PegawaiId));
            Assert.Equal(2, grouped[1].Single().PegawaiId);
        }
    }
}
