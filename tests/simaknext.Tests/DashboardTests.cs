/*
 * Exercises the dashboard and the full lists it links to: the date chips, each day's schedule,
 * assignments, quizzes and announcements, and the self-attendance popups opened from schedule
 * items. It also covers the error and empty states. Taps are simulated either by building item
 * views from the page's DataTemplates and firing their tap recognizers, or by calling
 * NotifyRowTapped on list views. Links to the e-learning site are checked through the URIs the
 * launcher recorded, and announcement details through the full text loaded by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using FormsHost;
using Plugin.FirebasePushNotification;
using simaknext.Models;
using simaknext.Services.VersioningService;
using simaknext.ViewModels;
using simaknext.Views;
using TinyIoC;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace simaknext.Tests
{
    public class DashboardTests : AppTest
    {
        [Fact]
        public async Task DashboardShowsTheDayAndOpensWhatIsTapped()
        {
            // Captured before login so today can be bounded even if the run crosses midnight.
            var start = DateTime.Today;
            // The token is set before login so the dashboard has one to register with the server.
            CrossFirebasePushNotification.Current.RefreshToken("token-dashboard");
            await StartLoggedIn();
            await Navigate("Dashboard");
            var page = Shown<Dashboard>();
            var vm = ViewModelOf<DashboardViewModel>(page);
            WaitFor(() => !vm.IsBusyJadwal && !vm.IsBusyTugas && !vm.IsBusyQuiz && !vm.IsBusyPengumuman, "sections still loading");

            // Today is what the selected chip shows, so a run across midnight still holds.
            var today = vm.ButtonTanggal.Single(b => b.Selected).Tanggal;
            Assert.InRange(today, start, DateTime.Today);
            // Ten chips run from two days back to seven days ahead, so today is chip 2 and
            // tomorrow is chip 3.
            Assert.Equal(Enumerable.Range(-2, 10).Select(d => today.AddDays(d)), vm.ButtonTanggal.Select(b => b.Tanggal));
            Assert.Contains(vm.Jadwal.ListJadwal, j => j.TipeKelas == "UTS");
            Assert.Equal("Implementasi Linked List", Assert.Single(vm.Tugas).NamaTugas);
            Assert.Equal("Quiz Stack dan Queue", Assert.Single(vm.Quiz).NamaQuiz);
            Assert.Equal(new[] { "Jadwal Ujian Tengah Semester", "Pendaftaran Beasiswa Prestasi", "Libur Nasional" }, vm.Pengumuman.Select(p => p.Judul));
            WaitFor(() => Server.Store.Rows("tokenPerangkat", "2201001").Any(r => r["Token"]?.ToString() == "token-dashboard"), "push token not registered");
            Host.Invoke(() => Tap(page.FindByName<CollectionView>("QuizList").ItemTemplate, vm.Quiz[0]));
            WaitFor(() => Opened("https://elearning.campus.example/mod/quiz/view.php?id=201"), "quiz not opened");

            // Tomorrow's chip.
            Host.Invoke(() => Tap(page.FindByName<CollectionView>("DateSelect").ItemTemplate, vm.ButtonTanggal[3]));
            // Tomorrow has a different single assignment and no quiz, and its chip becomes the
            // selected one.
            WaitFor(() => vm.Jadwal.Tanggal == today.AddDays(1) && vm.Tugas.Single().NamaTugas == "Normalisasi Tabel" && vm.IsEmptyQuiz, "tomorrow not loaded");
            Assert.Equal(today.AddDays(1), vm.ButtonTanggal.Single(b => b.Selected).Tanggal);

            Host.Invoke(() => Tap(page.FindByName<CollectionView>("TugasList").ItemTemplate, vm.Tugas[0]));
            WaitFor(() => Opened("https://elearning.campus.example/mod/assign/view.php?id=102"), "assignment not opened");

            // Announcement 2 is found through its tap's command parameter, and the detail page
            // then loads its full text.
            Host.Invoke(() => Tap(Tappable(page).First(v => Parameter(v) is PengumumanItem p && p.Id == 2)));
            var detail = Shown<DetailPengumuman>(p => ((PengumumanItem)p.BindingContext).Isi != null);
            Assert.Contains("beasiswa prestasi", ((PengumumanItem)detail.BindingContext).Isi);

            // "Lihat semua" of assignments, quizzes and announcements, in that order on the page.
            var lihatSemua = Host.Invoke(() => Tappable(page).Where(v => v is Label { Text: "Lihat semua" }).ToList());
            var lists = new[] { typeof(ListTugasKuliah), typeof(ListQuiz), typeof(ListPengumuman) };
            // Each Invoke and WaitFor returns before the loop advances, so every lambda reads the
            // current i.
            for (var i = 0; i < lists.Length; i++)
            {
                Host.Invoke(() => Tap(lihatSemua[i]));
                WaitFor(() => Host.CurrentPage.GetType() == lists[i], lists[i].Name + " not shown");
            }
        }

        [Fact]
        public async Task PresensiMandiriOpensByKindShowsTheAnswerAndASecondSendIsRefused()
        {
            await StartLoggedIn();
            await Host.RunOnUi(() => TinyIoCContainer.Current.Resolve<IVersioningService>().CheckVersion());
            await Navigate("Dashboard");
            var page = Shown<Dashboard>();
            var vm = ViewModelOf<DashboardViewModel>(page);
            WaitFor(() => !vm.IsBusyJadwal, "schedule still loading");

            var ujian = vm.Jadwal.ListJadwal.Single(j => j.TipeKelas == "UTS");
            // Tapping the exam item opens the exam popup bound to that schedule entry.
            Host.Invoke(() => Tap(page.FindByName<ListView>("TodayScheduleList").ItemTemplate, ujian));
            var popupVm = ViewModelOf<PresensiMandiriUjianViewModel>(Shown<PresensiMandiriUjian>());
            Assert.Equal("Struktur Data", popupVm.Jadwal.NamaMK);

            Host.Invoke(() => popupVm.KirimCommand.Execute(null));
            WaitFor(() => popupVm.IsBerhasil, "no success");
            Assert.Equal("Presensi berhasil dicatat", popupVm.Pesan);

            // The same exam can be recorded only once; a second send turns the popup to failure
            // and clears the success flag.
            Host.Invoke(() => popupVm.KirimCommand.Execute(null));
            WaitFor(() => popupVm.IsGagal && !popupVm.IsBerhasil, "second send not refused");
            Assert.Contains("sudah tercatat hadir", popupVm.Pesan);

            // A class item marked for self attendance opens the class popup, whose Jadwal is the
            // tapped object itself.
            var kuliah = vm.Jadwal.ListJadwal.First(j => j.TipeKelas != "UTS" && j.IsPresensiMandiri);
            Host.Invoke(() => Tap(page.FindByName<ListView>("TodayScheduleList").ItemTemplate, kuliah));
            Assert.Same(kuliah, ViewModelOf<PresensiMandiriKuliahViewModel>(Shown<PresensiMandiriKuliah>()).Jadwal);
        }

        [Fact]
        public async Task ListPengumumanShowsAllAndTheDetailLoadsTheFullTextById()
        {
            await StartLoggedIn();
            await Navigate("ListPengumuman");
            var page = Shown<ListPengumuman>();
            var vm = ViewModelOf<ListPengumumanViewModel>(page);
            WaitFor(() => !vm.IsInitializing, "list still loading");

            Assert.Equal(new[] { 1, 2, 3, 4 }, vm.Pengumuman.Select(p => p.Id));
            // List items carry no body text; the detail page fetches it by id.
            Assert.All(vm.Pengumuman, p => Assert.Null(p.Isi));

            // Row 3 is announcement 4, and the detail must show its full text.
            Host.Invoke(() => ((ListView)page.Content).NotifyRowTapped(3, null));
            var detail = Shown<DetailPengumuman>(p => ((PengumumanItem)p.BindingContext).Isi != null);
            Assert.Equal("Masa pengisian KRS diperpanjang satu minggu.", ((PengumumanItem)detail.BindingContext).Isi);
        }

        [Fact]
        public async Task ListTugasAndListQuizShowFromTodayOnAndOpenTheTappedOne()
        {
            await StartLoggedIn();
            await Navigate("ListTugasKuliah");
            var tugasPage = Shown<ListTugasKuliah>();
            var tugasVm = ViewModelOf<ListTugasViewModel>(tugasPage);
            WaitFor(() => !tugasVm.IsInitializing, "assignments still loading");
            Assert.Equal(new[] { "Implementasi Linked List", "Normalisasi Tabel" }, tugasVm.Tugas.Select(t => t.NamaTugas));
            // Row 1 is the second assignment, which opens id 102; quiz row 0 opens id 201.
            Host.Invoke(() => ((ListView)tugasPage.Content).NotifyRowTapped(1, null));
            WaitFor(() => Opened("https://elearning.campus.example/mod/assign/view.php?id=102"), "assignment not opened");

            await Navigate("ListQuiz");
            var quizPage = Shown<ListQuiz>();
            var quizVm = ViewModelOf<ListQuizViewModel>(quizPage);
            WaitFor(() => !quizVm.IsInitializing, "quizzes still loading");
            Assert.Equal(new[] { "Quiz Stack dan Queue", "Quiz Distribusi Normal" }, quizVm.Quiz.Select(q => q.NamaQuiz));
            Host.Invoke(() => ((ListView)quizPage.Content).NotifyRowTapped(0, null));
            WaitFor(() => Opened("https://elearning.campus.example/mod/quiz/view.php?id=201"), "quiz not opened");
        }

        [Fact]
        public async Task DashboardSectionsShowEmptyAndErrorAndAnUnknownAnnouncementAlerts()
        {
            // A malformed quiz row makes the server fail the quiz list only, a malformed token row
            // the push token registration only.
            Server.Store.Table("quiz").Add(new JsonObject { ["Nim"] = "2301003", ["OffsetHari"] = 0, ["Jam"] = "rusak" });
            // A bare string in a table of objects is the malformed token row.
            Server.Store.Table("tokenPerangkat").Add("rusak");
            CrossFirebasePushNotification.Current.RefreshToken("token-gagal");
            await StartLoggedIn("2301003", "rahasia3");
            await Navigate("Dashboard");
            var vm = ViewModelOf<DashboardViewModel>(Shown<Dashboard>());
            WaitFor(() => !vm.IsBusyJadwal && !vm.IsBusyTugas && !vm.IsBusyQuiz, "sections still loading");

            // Schedule and assignments come back empty rather than failed, while only the quiz
            // section reports an error.
            Assert.True(vm.IsEmptyJadwal && vm.IsEmptyTugas && vm.IsErrorQuiz);
            Assert.False(vm.IsErrorJadwal || vm.IsErrorTugas || vm.IsEmptyQuiz);

            // The server has no announcement with id 99, so the detail page must alert instead of
            // showing text.
            await Navigate("DetailPengumuman", new PengumumanItem { Id = 99 });
            WaitAlert("Pengumuman tidak ditemukan");
        }

        private static bool Opened(string url)
        {
            // Reads under the list's lock so the read does not overlap writers that take the same
            // lock.
            lock (Launcher.OpenedUris)
            {
                return Launcher.OpenedUris.Contains(url);
            }
        }

        // Builds the item's view from the template and taps it as the user would.
        private static void Tap(DataTemplate template, object item)
        {
            // A ViewCell template wraps its view; any other template produces the view directly.
            var content = template.CreateContent();
            var view = content is ViewCell cell ? cell.View : (View)content;
            view.BindingContext = item;
            // Taps the first view with a tap recognizer, in tree order under the built view.
            Tap(Tappable(view).First());
        }

        /// <summary>
        /// Assumes the first recognizer is a TapGestureRecognizer, which Tappable guarantees for
        /// the views it yields.
        /// </summary>
        private static void Tap(View view)
        {
            ((TapGestureRecognizer)view.GestureRecognizers[0]).SendTapped(view);
        }

        private static object Parameter(View view) => ((TapGestureRecognizer)view.GestureRecognizers[0]).CommandParameter;

        // The views with a tap recognizer under element, in tree order.
        private static IEnumerable<View> Tappable(Element element)
        {
            // Only the first recognizer is checked, matching Tap and Parameter, which both read
            // index 0.
            if (element is View view && view.GestureRecognizers.FirstOrDefault() is TapGestureRecognizer)
            {
                yield return view;
            }
            // Walks logical children depth first, so a parent comes before its children and
            // siblings keep their page order.
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                foreach (var found in Tappable(child))
                {
                    yield return found;
                }
            }
        }
    }
}
