/*
 * Drives the running app through the academic menu, the Perwalian form and the KRS pages against
 * the test server. It acts like a user by executing commands, tapping list rows and activating
 * context actions on the UI thread through Host. StartLoggedIn, Navigate, Shown, WaitFor and
 * WaitAlert come from AppTest, and the private helpers at the end find controls by walking the
 * logical tree. The default account is in its filling period with KRS open, while "2201002" has a
 * closed perwalian and a blocked KRS. Some tests change SIMAK_SERVER or the server's Store
 * mid-test to reach the unreachable-server and class-capacity cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FormsHost;
using simaknext.Models;
using simaknext.ViewModels;
using simaknext.ViewModels.KRS;
using simaknext.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace simaknext.Tests
{
    public class PerwalianTests : AppTest
    {
        [Fact]
        public async Task AkademikMenuShowsSemesterAndEightButtonsOpeningTheirPagesAndAlertsForClosedPerwalianAndDeniedCamera()
        {
            // Uses the second account because its perwalian is closed, which the loop below
            // expects for the Perwalian button.
            await StartLoggedIn("2201002", "rahasia2");
            var menu = await OpenAkademikMenu();

            // Collects the text of every Label under the menu on the UI thread, so the semester
            // line must already be loaded when the menu counts as shown.
            Assert.Contains("Semester Ganjil 2024/2025", Host.Invoke(() => Tree(menu).OfType<Label>().Select(l => l.Text).ToList()));
            var buttons = Buttons(menu);
            // The button order is fixed here and must match the pages array below, position for
            // position.
            Assert.Equal(new[] { "Kehadiran", "Transkrip", "Scan Kehadiran", "SPP", "Perwalian", "KRS", "Pembimbingan", "Pengaduan" }, buttons.Select(b => b.Text));

            // Each button opens its page (Scan Kehadiran with the camera allowed); Perwalian, closed for this student, alerts.
            var pages = new[] { typeof(TabbedPageKehadiran), typeof(Views.Nilai), typeof(ScanPresensiKuliah), typeof(SPP), null,
                typeof(KRSPengumuman), typeof(Pembimbingan), typeof(ListPengaduan) };
            // Zip pairs each button with the page type at the same index. A null entry marks the
            // button that should only raise an alert.
            foreach (var (button, halaman) in buttons.Zip(pages))
            {
                Press(buttons, button.Text);
                if (halaman == null)
                {
                    WaitAlert("Periode perwalian belum dibuka");
                    continue;
                }
                // Compares the exact type of the top page, so a subclass of the expected page
                // would fail the wait.
                WaitFor(() => menu.Navigation.NavigationStack.Last().GetType() == halaman, button.Text + " did not open " + halaman.Name);
                // Waiting for idle lets the opened page finish loading before it is popped. The
                // pop returns to the menu for the next button.
                Host.WaitIdle();
                await Host.RunOnUi(() => menu.Navigation.PopAsync());
            }

            // Permissions.Answers sets what a permission request returns. With the camera denied,
            // the user must stay on the menu and see an alert.
            Permissions.Answers[typeof(Permissions.Camera)] = PermissionStatus.Denied;
            Press(buttons, "Scan Kehadiran");
            WaitAlert("Aplikasi tidak diberi permission mengakses kamera");
            Assert.Same(menu, Host.CurrentPage);

            // With the server out of reach the menu still stops loading.
            Environment.SetEnvironmentVariable("SIMAK_SERVER", "http://127.0.0.1:1");
            // Points the app at a closed local port. OpenAkademikMenu only returns once the
            // activity indicator stops, so a load failure that leaves it running fails by timeout.
            await OpenAkademikMenu();
        }

        [Fact]
        public async Task PerwalianInTheFillingPeriodAddsFromBothPopupsDeletesSendsAndShowsHelpOnce()
        {
            await StartLoggedIn();
            Press(Buttons(await OpenAkademikMenu()), "Perwalian");

            // On the first visit a help screen is pushed over the form, so the form itself is
            // looked up in the navigation stack.
            var help = Shown<PerwalianInitialHelpScreen>();
            var page = Host.Invoke(() => App.MainPage.Navigation.NavigationStack.OfType<Perwalian>().Single());
            var vm = ViewModelOf<PerwalianViewModel>(page);
            Assert.Equal("Perwalian Semester 6", Host.Invoke(() => page.Title));
            // JumlahSksDiambil starts at 5. The later waits expect 8 after adding IF303, and 7
            // after deleting it and adding UM302, so IF303 counts 3 SKS and UM302 counts 2.
            Assert.Equal(("Dr. Rina Wijayanti, M.Kom.", 5, 24), (vm.DataAkademik.NamaGelarPembimbingAkademik, vm.JumlahSksDiambil, vm.DataAkademik.SksMaksimum));
            // Each row reads as code, approval text and adviser comment, and an empty comment
            // leaves a trailing space, as in the second entry.
            Assert.Equal(new[] { "IF301 Disetujui Sudah sesuai rencana studi.", "UM301 Menunggu " },
                vm.MataKuliahDiambil.Select(m => $"{m.Kode} {m.TextApproval} {m.KomentarPembimbing}"));

            Click(help, "Mengerti");
            Shown<Perwalian>();

            Click(page, "+ MK Wajib");
            // Waits until the popup's view model stops loading, so the search runs on the loaded
            // list.
            var popup = Shown<PerwalianTambahMkWajib>(p => !ViewModelOf<PerwalianTambahMkViewModel>(p).IsBusy);
            // The search ignores case: "SISTEM" finds "Sistem Operasi".
            Search(popup, "SISTEM");
            Assert.Equal(new[] { "Sistem Operasi" }, ViewModelOf<PerwalianTambahMkViewModel>(popup).MataKuliahTersedia.Select(m => m.Nama));
            // Tapping row 0 adds the course and closes the popup, which the next line confirms by
            // waiting for the form.
            Host.Invoke(() => Find<ListView>(popup).NotifyRowTapped(0, null));
            Shown<Perwalian>();
            WaitFor(() => vm.MataKuliahDiambil.Any(m => m.Kode == "IF303") && vm.JumlahSksDiambil == 8, "IF303 not on the form");

            var ditambah = vm.MataKuliahDiambil.Single(m => m.Kode == "IF303");
            // Calls the page's delete handler directly with a MenuItem carrying the row, as the
            // row's context action would.
            Host.Invoke(() => page.ListDelete(new MenuItem { CommandParameter = ditambah }, EventArgs.Empty));
            WaitFor(() => vm.MataKuliahDiambil.All(m => m.Kode != "IF303"), "IF303 not deleted");

            Click(page, "+ Supporting Course");
            var sc = Shown<PerwalianTambahMkSc>(p => !ViewModelOf<PerwalianTambahMkViewModel>(p).IsBusy);
            Assert.Equal(new[] { "Fotografi Digital" }, ViewModelOf<PerwalianTambahMkViewModel>(sc).MataKuliahTersedia.Select(m => m.Nama));
            Host.Invoke(() => Find<ListView>(sc).NotifyRowTapped(0, null));
            // The supporting-course popup adds UM302, taking the total from 5 to 7 now that IF303
            // is gone.
            WaitFor(() => vm.MataKuliahDiambil.Any(m => m.Kode == "UM302") && vm.JumlahSksDiambil == 7, "UM302 not on the form");

            // With the server out of reach the popup still stops loading.
            Environment.SetEnvironmentVariable("SIMAK_SERVER", "http://127.0.0.1:1");
            Click(page, "+ MK Wajib");
            Shown<PerwalianTambahMkWajib>(p => !ViewModelOf<PerwalianTambahMkViewModel>(p).IsBusy);
            // Restores the server URL right away so the send below reaches the server.
            Environment.SetEnvironmentVariable("SIMAK_SERVER", Server.Url);

            // The form's single toolbar item sends the notification to the adviser.
            Host.Invoke(() => ((IMenuItemController)page.ToolbarItems.Single()).Activate());
            WaitAlert("Notifikasi perwalian telah dikirim ke Dr. Rina Wijayanti, M.Kom.");

            // HelpSeen lasts across starts as a bool, so the help is not shown again.
            Start();
            WaitMainDashboard();
            // Checks the stored value's type as well as its presence: HelpSeen must be a bool.
            Assert.IsType<bool>(Host.Invoke(() => App.Properties["HelpSeen"]));
            await Navigate("Perwalian", new SemesterInfo { TahunSemesterId = 20242 });
            // The form opens directly for the semester. After idle it is still the top page, so no
            // help screen was pushed over it.
            var again = Shown<Perwalian>(p => p.Title == "Perwalian Semester 6");
            Host.WaitIdle();
            Assert.Same(again, Host.CurrentPage);
        }

        [Fact]
        public async Task PerwalianOutsideTheFillingPeriodShowsTheClosedNoticeAndTheAdviserVerdicts()
        {
            // This account's filling period is over.
            await StartLoggedIn("2201002", "rahasia2");
            await Navigate("Perwalian", new SemesterInfo { TahunSemesterId = 20242 });
            var page = Shown<Perwalian>(p => !ViewModelOf<PerwalianViewModel>(p).IsInitializing);
            var vm = ViewModelOf<PerwalianViewModel>(page);

            Assert.False(vm.IsMasaPengisian);
            // The period runs from 40 to 26 days before today and is formatted by TanggalRentang,
            // so the expected text does not depend on the run date.
            Assert.Equal(TanggalRentang(-40, -26), vm.Jadwal.FormatRentangTanggal);
            Assert.Equal(new[] { "SI301 Disetujui ", "SI303 Ditolak Ambil setelah lulus Statistika." },
                vm.MataKuliahDiambil.Select(m => $"{m.Kode} {m.TextApproval} {m.KomentarPembimbing}"));
            // When the period is closed, nothing is pushed over the form.
            Host.WaitIdle();
            Assert.Same(page, Host.CurrentPage);
        }

        [Fact]
        public async Task KrsOpensAfterTheAnnouncementAddsChangesClassDeletesAndShowsTheRefusalOfAFullClass()
        {
            await StartLoggedIn();
            await Navigate("KRSPengumuman");
            var pengumuman = Shown<KRSPengumuman>(p => !ViewModelOf<KRSPengumumanViewModel>(p).IsBusy);
            var pengumumanVm = ViewModelOf<KRSPengumumanViewModel>(pengumuman);
            Assert.StartsWith("Pengisian KRS semester Genap 2024/2025", pengumumanVm.Pengumuman);
            Assert.Equal(("Andi Pratama", "Semester Genap 2024/2025", false),
                (pengumumanVm.Mahasiswa.Nama, pengumumanVm.PengaturanJadwal.FormatSemesterTA, pengumumanVm.IsBlokir));

            // For a student who is not blocked, LanjutCommand continues to the KRS page.
            Host.Invoke(() => pengumumanVm.LanjutCommand.Execute(null));
            var krs = Shown<KRS>(p => !ViewModelOf<KRSViewModel>(p).IsInitializing);
            var krsVm = ViewModelOf<KRSViewModel>(krs);
            Assert.Equal(new[] { "IF301" }, krsVm.KrsDipilih.Select(k => k.Kode));
            Assert.Equal(new[] { "Senin 07:30-10:00" }, krsVm.Jadwal.Select(j => j.FormatHariJam));

            Host.Invoke(() => krsVm.TambahMkWajibCommand.Execute(null));
            var tambah = Shown<KRSTambahMkWajib>(p => !ViewModelOf<KRSTambahMkViewModel>(p).IsBusy);
            var tambahVm = ViewModelOf<KRSTambahMkViewModel>(tambah);
            // The available list marks IF303 as suggested and IF305 as not. The search below
            // narrows the list by code, ignoring case.
            Assert.Equal(new[] { "IF303 True", "IF305 False" }, tambahVm.MataKuliahTersedia.Select(m => $"{m.Kode} {m.IsDisarankan}"));
            Search(tambah, "if305");
            Assert.Equal(new[] { "IF305" }, tambahVm.MataKuliahTersedia.Select(m => m.Kode));

            // ActionSheetAnswers queues the choice the next action sheet returns, and the text
            // must match one of the offered options exactly.
            Host.ActionSheetAnswers.Enqueue("Kelas A - Rabu 07:30-10:00");
            Host.Invoke(() => Find<ListView>(tambah).NotifyRowTapped(0, null));
            // Class A is full, so the add is refused with an alert, and IsSaving must fall back
            // before the next try.
            AlertAfterActionSheet("Kelas A IF305 Jaringan Komputer Lanjut sudah penuh");
            WaitFor(() => !tambahVm.IsSaving, "refused add still saving");

            Host.ActionSheetAnswers.Enqueue("Kelas B - Kamis 13:00-15:30");
            Host.Invoke(() => Find<ListView>(tambah).NotifyRowTapped(0, null));
            Assert.Equal("Sukses", AlertAfterActionSheet("IF305 - Jaringan Komputer Lanjut sudah ditambahkan ke KRS").Title);
            // Class B is accepted. The static NeedToRefresh flag marks the KRS page for reloading
            // when it shows again.
            WaitFor(() => KRSViewModel.NeedToRefresh, "KRS not marked for reload");

            await Host.RunOnUi(() => krs.Navigation.PopAsync());
            // Popping back to KRS runs that reload, which brings in IF305 with class B.
            WaitFor(() => krsVm.KrsDipilih.Any(k => k.Kode == "IF305" && k.KelasParalel == "B"), "KRS not reloaded with IF305");

            // The rows' context actions: IF305 moves to class A once it has room, IF301 is deleted.
            void Act(string kode, string text) => Host.Invoke(() => ((IMenuItemController)Find<ListView>(krs)
                .TemplatedItems[krsVm.KrsDipilih.FindIndex(k => k.Kode == kode)].ContextActions.Single(m => m.Text == text)).Activate());
            // Act finds the row's index in KrsDipilih and activates that row's context action by
            // its text, so KrsDipilih must stay in the list's item order. The capacity of JadwalId
            // 503 is set to 2 under the store's lock, so the switch below is accepted.
            lock (Server.Store.Lock)
            {
                Server.Store.All("krsKelas").Single(k => (int)k["JadwalId"] == 503)["Kapasitas"] = 2;
            }
            Host.ActionSheetAnswers.Enqueue("Kelas A - Rabu 07:30-10:00");
            Act("IF305", "Ganti Kelas");
            WaitFor(() => krsVm.KrsDipilih.Any(k => k.Kode == "IF305" && k.KelasParalel == "A"), "IF305 not moved to class A");
            Act("IF301", "Hapus");
            WaitFor(() => krsVm.KrsDipilih.All(k => k.Kode != "IF301"), "IF301 not deleted");
            // On the server only IF305 remains for 2201001, stored as KurikulumId 305 in class A.
            Assert.Equal(new[] { "305 A" }, Server.Store.Rows("krsDipilih", "2201001").Select(r => $"{r["KurikulumId"]} {r["KelasParalel"]}"));
        }

        [Fact]
        public async Task BlockedStudentStaysOnTheKrsAnnouncementWithTheBlockShown()
        {
            // This account is blocked on KRS.
            await StartLoggedIn("2201002", "rahasia2");
            await Navigate("KRSPengumuman");
            var page = Shown<KRSPengumuman>(p => !ViewModelOf<KRSPengumumanViewModel>(p).IsBusy);
            var vm = ViewModelOf<KRSPengumumanViewModel>(page);
            Assert.True(vm.IsBlokir);

            // Continuing is refused with an SPP alert, and the announcement stays the top page.
            Host.Invoke(() => vm.LanjutCommand.Execute(null));
            WaitAlert("SPP semester ini belum lunas");
            Host.WaitIdle();
            Assert.Same(page, Host.CurrentPage);
        }

        /// <summary>
        /// Returns the menu only once its activity indicator has stopped, whether the load
        /// succeeded or failed.
        /// </summary>
        private async Task<AkademikMenu> OpenAkademikMenu()
        {
            await Navigate("AkademikMenu");
            return Shown<AkademikMenu>(p => !Find<ActivityIndicator>(p).IsRunning);
        }

        /// <summary>
        /// The buttons are the CollectionView's items rather than visual controls, so pressing one
        /// runs its Command.
        /// </summary>
        private static List<MenuButton> Buttons(AkademikMenu menu) => Host.Invoke(() => ((IEnumerable<MenuButton>)Find<CollectionView>(menu).ItemsSource).ToList());

        private static void Press(List<MenuButton> buttons, string text) => Host.Invoke(() => buttons.Single(b => b.Text == text).Command.Execute(null));

        /// <summary>
        /// SendClicked raises Clicked as a tap would. Find throws when no button has the text.
        /// </summary>
        private static void Click(Element root, string text) => Host.Invoke(() => Find<Button>(root, b => b.Text == text).SendClicked());

        /// <summary>
        /// Sets the text and then presses the search button, as a user would.
        /// </summary>
        private static void Search(Element root, string text) => Host.Invoke(() =>
        {
            var bar = Find<SearchBar>(root);
            bar.Text = text;
            ((ISearchBarController)bar).OnSearchButtonPressed();
        });

        // WaitAlert stumbles on the action sheets' records (no Message), so these alerts are read here.
        private static AlertRecord AlertAfterActionSheet(string messagePart)
        {
            // Returns the first matching record, so the caller can also check its Title.
            Func<AlertRecord, bool> match = a => a.Kind == "alert" && a.Message.Contains(messagePart);
            WaitFor(() => Host.Alerts.Any(match), "no alert with \"" + messagePart + "\"");
            return Host.Alerts.First(match);
        }

        /// <summary>
        /// Formats both ends with the app's own date formatter, counting days from today.
        /// </summary>
        private static string TanggalRentang(int mulai, int selesai) =>
            $"{Constants.TanggalConstant.ToSimpleDateFormat(DateTime.Today.AddDays(mulai))} - {Constants.TanggalConstant.ToSimpleDateFormat(DateTime.Today.AddDays(selesai))}";

        /// <summary>
        /// Walks the logical tree depth first, root before children.
        /// </summary>
        private static IEnumerable<Element> Tree(Element root) =>
            new[] { root }.Concat(((IElementController)root).LogicalChildren.SelectMany(Tree));

        /// <summary>
        /// With a null match, the first element of type T is taken. First throws when none matches.
        /// </summary>
        private static T Find<T>(Element root, Func<T, bool> match = null) where T : Element =>
            Host.Invoke(() => Tree(root).OfType<T>().First(e => match == null || match(e)));
    }
}
