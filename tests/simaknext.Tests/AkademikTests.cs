/*
 * Drives the academic pages of the logged-in app end to end: the Jadwal card with its Kuliah and
 * Ujian lists, Nilai, the two Kehadiran tabs, class attendance by scanned code, and SPP. Each test
 * logs a seeded student in through AppTest and navigates by page key. It then takes the shown
 * page's view model and waits for its loading flag to drop before asserting on the grouped lists
 * built from the test server's rows. Some tests change the server store or the device state
 * partway through, to check that the app reloads or records what it sends.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using FormsHost;
using Plugin.Segmented.Control;
using simaknext.Constants;
using simaknext.ViewModels;
using simaknext.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using ZXing.Net.Mobile.Forms;

namespace simaknext.Tests
{
    public class AkademikTests : AppTest
    {
        // The view model of the list shown in the Jadwal card (Kuliah or Ujian).
        private static T JadwalShown<T>(Jadwal page) =>
            ViewModelOf<T>(Host.Invoke(() => page.FindByName<StackLayout>("SelectedPageContent").Children.Single()));

        [Fact]
        public async Task JadwalShowsKuliahByDayThenUjianByDateAndRefreshReloads()
        {
            await StartLoggedIn();
            await Navigate("Jadwal");
            var page = Shown<Jadwal>();

            // Kuliah is the segment shown first. Its seven groups are headed by HariFromNomor of 1
            // through 7 in that order, and the first day holds two courses in the seeded order.
            var kuliah = JadwalShown<JadwalKuliahViewModel>(page);
            WaitFor(() => !kuliah.IsInitializing, "Kuliah not loaded");
            Assert.Equal("Ganjil", kuliah.SemesterAktif.GanjilGenap);
            Assert.Equal(Enumerable.Range(1, 7).Select(TanggalConstant.HariFromNomor), kuliah.Jadwal.Select(g => g.GroupHeader));
            Assert.Equal(new[] { "Struktur Data", "Basis Data" }, kuliah.Jadwal[0].Select(j => j.NamaMK));

            // Selecting segment 1 swaps the single child of SelectedPageContent for the Ujian
            // list, so its view model is looked up again rather than reused from the Kuliah step.
            Host.Invoke(() => page.FindByName<SegmentedControl>("SwitcherJadwal").SelectedSegment = 1);
            var ujian = JadwalShown<JadwalUjianViewModel>(page);
            WaitFor(() => !ujian.IsInitializing, "Ujian not loaded");
            Assert.Equal("Ujian Tengah Semester", ujian.KalenderJadwalUjian.Kegiatan);
            // Ujian groups are keyed by exam date, which is today plus each seeded day offset;
            // offsets 0, 2 and 5 give three headers in date order.
            Assert.Equal(new[] { 0, 2, 5 }.Select(d => TanggalConstant.ToSimpleDateFormatWithDayName(DateTime.Today.AddDays(d))),
                ujian.Jadwal.Select(g => g.GroupHeader));
            // The two rooms of one exam come back as a single Ruang string joined by a CRLF.
            Assert.Equal("R.201\r\nR.202", ujian.Jadwal[1].Single().Ruang);

            // The row is added while holding the store's lock, so the add does not interleave with
            // other code that takes the same lock.
            lock (Server.Store.Lock)
            {
                // An exam at offset 1 sorts between the offset 0 and offset 2 groups. After a
                // reload it becomes group 1, and the group count goes from 3 to 4.
                Server.Store.Table("jadwalUjian").Add(JsonNode.Parse("""
                    { "Nim": "2201001", "JadwalId": 104, "OffsetHari": 1, "KodeMK": "IF207", "NamaMK": "Rekayasa Perangkat Lunak",
                      "TipeKelas": "UTS", "JamMulai": "08:00:00", "JamSelesai": "09:40:00", "Ruang": "R.303" }
                    """));
            }
            // The command only starts the reload on the UI thread; its completion is awaited by
            // polling on the next line, not by this call.
            Host.Invoke(() => ujian.RefreshCommand.Execute(null));
            WaitFor(() => ujian.Jadwal.Count == 4 && ujian.Jadwal[1].Single().NamaMK == "Rekayasa Perangkat Lunak", "refresh did not reload");
        }

        [Fact]
        public async Task JadwalOfAStudentWithoutScheduleShowsTheEmptyState()
        {
            // Student 2301003 has no schedule rows, so the list must reach the empty state rather
            // than stay loading.
            await StartLoggedIn("2301003", "rahasia3");
            await Navigate("Jadwal");

            var kuliah = JadwalShown<JadwalKuliahViewModel>(Shown<Jadwal>());

            // Waiting on IsBusy as well keeps the assert from running while a load is still in
            // progress.
            WaitFor(() => kuliah.IsDoneLoadingAndEmpty && !kuliah.IsBusy, "no empty state");
            Assert.Empty(kuliah.Jadwal);
        }

        [Fact]
        public async Task NilaiShowsGradesPerSemesterWithIpAndTotals()
        {
            await StartLoggedIn();
            await Navigate("Nilai");

            var nilai = ViewModelOf<NilaiViewModel>(Shown<Nilai>());

            // Grades arrive grouped per semester, and each group carries its own IPS. The
            // cumulative IPK and the SKS total, 19 here, sit on the view model itself.
            WaitFor(() => !nilai.IsInitializing, "Nilai not loaded");
            Assert.Equal(new[] { "Semester Ganjil 2023/2024", "Semester Genap 2023/2024" }, nilai.Nilai.Select(g => g.GroupHeader));
            Assert.Equal(new[] { 3.56, 3.40 }, nilai.Nilai.Select(g => g.IndeksPrestasi.Ips));
            Assert.Equal(new[] { "IF101", "MA101", "UM101" }, nilai.Nilai[0].Select(n => n.KodeMk));
            Assert.Equal(3.47, nilai.IndeksPrestasiKumulatif.Ipk);
            Assert.Equal(19, nilai.IndeksPrestasiKumulatif.JumlahSks);
        }

        [Fact]
        public async Task KehadiranShowsClassesPerCourseThenExamsPerCourse()
        {
            await StartLoggedIn();
            await Navigate("TabbedPageKehadiran");
            var kuliahPage = Shown<KehadiranKuliah>();

            // Groups are keyed by course code. In the IF203 group the Praktikum class comes before
            // the Kuliah class, and its one Hadir entry and one Alpa entry give counts of 1 and 1.
            var kuliah = ViewModelOf<KehadiranKuliahViewModel>(kuliahPage);
            WaitFor(() => !kuliah.IsInitializing, "KehadiranKuliah not loaded");
            Assert.Equal(new[] { "IF201", "IF203" }, kuliah.Kehadiran.Select(g => g.HeaderKode));
            var basisData = kuliah.Kehadiran[1];
            Assert.Equal(new[] { "Praktikum", "Kuliah" }, basisData.Select(k => k.JenisKelas));
            Assert.Equal((1, 1), (basisData[0].JumlahHadir, basisData[0].JumlahTidakHadir));
            Assert.Equal(new[] { "Hadir", "Alpa" }, basisData[0].ListKehadiran.Select(k => k.FormatKehadiran));

            Host.Invoke(() =>
            {
                // The Kehadiran page's parent is the tab container, so setting CurrentPage to its
                // second child brings up the Ujian tab.
                var tabs = (TabbedPageKehadiran)kuliahPage.Parent;
                tabs.CurrentPage = tabs.Children[1];
            });
            var ujian = ViewModelOf<KehadiranUjianViewModel>(Shown<KehadiranUjian>());
            WaitFor(() => !ujian.IsInitializing, "KehadiranUjian not loaded");
            Assert.Equal(new[] { "IF101", "MA101" }, ujian.Kehadiran.Select(g => g.HeaderKode));
            Assert.Equal(new[] { "UTS", "UAS" }, ujian.Kehadiran[0].Select(u => u.TipeUjian));
        }

        [Fact]
        public async Task ScannedCodeIsRecordedAndShownInKehadiranWhileAnUnknownCodeIsRefused()
        {
            await StartLoggedIn();
            // The location is set before the page opens so the page can show it; formatted to
            // three decimals it reads -6.915, 107.610.
            Geolocation.Current = new Location(-6.914744, 107.609810);
            await Navigate("ScanPresensiKuliah");
            var page = Shown<ScanPresensiKuliah>();
            WaitFor(() => page.FindByName<Label>("Location").Text == string.Format("{0:F3}, {1:F3}", -6.914744, 107.609810), "location not shown");

            // HandleScan returns false until the page's scanner is scanning and analyzing, so the
            // wait keeps retrying until a scan is taken. An unknown code must then yield a Gagal
            // alert.
            WaitFor(() => ZXingScannerView.Current.HandleScan("PRS-XX999-Z-0000"), "scan not taken");
            Assert.Equal("Gagal", WaitAlert("kode presensi tidak dikenali").Title);

            WaitFor(() => ZXingScannerView.Current.HandleScan("PRS-IF201-A-7F3K"), "scan not taken");
            Assert.Equal("Sukses", WaitAlert("Presensi Struktur Data berhasil dicatat").Title);
            // The recorded row must carry the device id the app keeps in Properties and the
            // latitude set above.
            var presensi = Server.Store.Rows("presensi", "2201001").Single();
            Assert.Equal(Host.Invoke(() => App.Properties["DeviceId"]), presensi["DeviceId"].ToString());
            Assert.Equal(-6.914744, (double)presensi["Latitude"]);

            await Navigate("TabbedPageKehadiran");
            var kuliah = ViewModelOf<KehadiranKuliahViewModel>(Shown<KehadiranKuliah>());
            WaitFor(() => !kuliah.IsInitializing, "KehadiranKuliah not loaded");
            // Struktur Data is the first group. After the scan its attended count is 3, and its
            // newest entry has the date the server recorded.
            var strukturData = kuliah.Kehadiran[0].Single();
            Assert.Equal(3, strukturData.JumlahHadir);
            Assert.Equal(DateTime.Parse(presensi["Tanggal"].ToString()), strukturData.ListKehadiran.Last().Tanggal);
        }

        [Fact]
        public async Task SppShowsSemesterSummaryWithOldPaymentsAndDetails()
        {
            await StartLoggedIn();
            await Navigate("SPP");

            var spp = ViewModelOf<SPPViewModel>(Shown<SPP>());

            WaitFor(() => !spp.IsInitializing, "SPP not loaded");
            // Each summary row is one semester. The row with 5,000,000 paid and a Selisih of 0 is
            // marked L; the row with 1,000,000 paid and 2,000,000 Selisih is marked BL. Detail
            // groups follow the same semester order.
            Assert.Equal(new[] { "2023/2024 Ganjil", "2023/2024 Genap" }, spp.Summary.Select(s => s.Semester));
            Assert.Equal(new[] { 5000000m, 1000000m }, spp.Summary.Select(s => s.TotalBayar));
            Assert.Equal(new[] { 0m, 2000000m }, spp.Summary.Select(s => s.Selisih));
            Assert.Equal(new[] { "L", "BL" }, spp.Summary.Select(s => s.Keterangan));
            Assert.Equal(new[] { "SPP Tetap", "SPP Variabel" }, spp.Detail[0].Select(d => d.NamaLengkapTagihan));
            Assert.Equal("2023/2024 Genap", spp.Detail[1].GroupHeader);
        }
    }
}
