/*
 * Checks the adviser and complaint features against the test server. On the adviser side it covers
 * the list and the chat, including messages that arrive by push notification. On the complaint
 * side it follows a ticket from the list through creation, reply and closing. Each test logs in a
 * seeded student, waits for view model flags or list counts, and compares what is shown with rows
 * in the server store; Push feeds a new adviser message into the push plugin the way a
 * notification would.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FormsHost;
using Plugin.FirebasePushNotification;
using simaknext.Constants;
using simaknext.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace simaknext.Tests
{
    public class BimbinganTests : AppTest
    {
        [Fact]
        public async Task PembimbinganGroupsAdvisersAndChatSendsAndReceivesMessages()
        {
            await StartLoggedIn();
            await Navigate("Pembimbingan");
            var daftar = ViewModelOf<PembimbinganViewModel>(Shown<Views.Pembimbingan>());
            WaitFor(() => daftar.Pembimbing != null, "advisers not loaded");
            // Advisers are grouped by kind, Akademik before TugasAkhir, and the second group holds
            // two advisers.
            Assert.Equal(new[] { JenisPembimbing.Akademik, JenisPembimbing.TugasAkhir }, daftar.Pembimbing.Select(g => g.JenisPembimbing));
            Assert.Equal(2, daftar.Pembimbing[1].Count);

            // The first academic adviser is the one with id 501, as the server rows checked below
            // show.
            await Host.RunOnUi(() => daftar.NavigateChat(daftar.Pembimbing[0][0]));
            var page = Shown<Views.ChatPembimbingan>();
            var chat = ViewModelOf<ChatPembimbinganViewModel>(page);
            WaitFor(() => chat.ListPesan.Count == 2, "messages not loaded");
            Assert.Equal("Dr. Rina Wulandari, M.Kom.", Host.Invoke(() => page.Title));
            Assert.Equal(new[] { true, false }, chat.ListPesan.Select(p => p.IsDariMahasiswa));

            // A blank message must be dropped without an alert. Only the real one is sent: it is
            // appended as the third entry and the input is cleared to null.
            Host.Invoke(() => { chat.Pesan = "  "; chat.KirimCommand.Execute(null); });
            Host.Invoke(() => { chat.Pesan = "Baik Bu, saya datang Rabu."; chat.KirimCommand.Execute(null); });
            WaitFor(() => chat.ListPesan.Count == 3 && chat.Pesan == null, "message not sent");
            Assert.True(chat.ListPesan[2].IsDariMahasiswa);
            Assert.Empty(Host.Alerts);
            // Both student messages to adviser 501 end up on the server: the seeded one and the
            // one just sent.
            Assert.Equal(new[] { "Selamat pagi Bu, saya ingin konsultasi rencana studi semester ini.", "Baik Bu, saya datang Rabu." },
                Server.Store.Rows("pesan", "2201001").Where(p => (int)p["PegawaiId"] == 501 && (bool)p["IsDariMahasiswa"]).Select(p => p["Isi"].ToString()));

            // A push for another adviser must not reach this chat. Only the push for 501 takes the
            // count from 3 to 4, which is why it sits at index 3.
            Push(502, "Untuk pembimbing lain");
            Push(501, "Jangan lupa bawa KRS.");
            WaitFor(() => chat.ListPesan.Count == 4, "pushed message not shown");
            Assert.Equal("Jangan lupa bawa KRS.", chat.ListPesan[3].Isi);
            Assert.False(chat.ListPesan[3].IsDariMahasiswa);
        }

        [Fact]
        public async Task PengaduanListsCreatesRepliesAndClosesTickets()
        {
            await StartLoggedIn();
            await Navigate("ListPengaduan");
            var list = ViewModelOf<ListPengaduanViewModel>(Shown<Views.ListPengaduan>());
            WaitFor(() => !list.IsInitializing, "tickets not loaded");
            // Ticket statuses are shown in upper case, each with its own color.
            Assert.Equal(new[] { "BARU", "DIPROSES" }, list.ListTiket.Select(t => t.FormatStatus));
            Assert.Equal(Color.FromHex(WarnaStatusTiket.Diproses), list.ListTiket[1].WarnaStatus);
            Assert.Equal(2, list.ListTiket[1].JumlahTanggapan);

            Host.Invoke(() => list.NavigateNewComplaintCommand.Execute(null));
            var buat = ViewModelOf<BuatPengaduanViewModel>(Shown<Views.BuatPengaduan>());
            // Sending with only a subject must raise the validation alert and keep the form open.
            Host.Invoke(() => { buat.Subjek = "Wifi perpustakaan mati"; buat.KirimCommand.Execute(null); });
            WaitAlert("Isikan subjek dan deskripsi");
            Host.Invoke(() => { buat.Deskripsi = "Sejak pagi wifi tidak bisa dipakai."; buat.KirimCommand.Execute(null); });
            // A complete ticket returns to the list, which reloads with the new ticket first. The
            // single alert still recorded is the earlier validation one.
            Shown<Views.ListPengaduan>();
            WaitFor(() => list.ListTiket.Count == 3 && list.ListTiket[0].Subjek == "Wifi perpustakaan mati", "list not reloaded");
            Assert.Single(Host.Alerts);

            await Host.RunOnUi(() => list.NavigateTiketDetail(list.ListTiket.Single(t => t.Id == 1)));
            var detail = ViewModelOf<DetailPengaduanViewModel>(Shown<Views.DetailPengaduan>());
            WaitFor(() => detail.Detail?.ListTanggapan.Count == 2, "detail not loaded");
            // The reply is appended under the logged-in student's name, and closing the ticket
            // sets IsSelesai.
            Host.Invoke(() => { detail.Tanggapan = "Nilainya sudah keluar, terima kasih."; detail.KirimTanggapanCommand.Execute(null); });
            WaitFor(() => detail.Detail.ListTanggapan.Count == 3, "reply not shown");
            Assert.Equal("Andi Pratama", detail.Detail.ListTanggapan[2].Nama);
            Host.Invoke(() => detail.SelesaiCommand.Execute(null));
            WaitFor(() => detail.Detail.IsSelesai, "ticket not done");

            // Popping back must reload the list, so ticket 1 then shows SELESAI and three replies.
            await Host.RunOnUi(() => App.MainPage.Navigation.PopAsync());
            WaitFor(() => list.ListTiket.Single(t => t.Id == 1) is { FormatStatus: "SELESAI", JumlahTanggapan: 3 }, "list not reloaded");
        }

        [Fact]
        public async Task StudentWithoutAdvisersOrTicketsSeesEmptyLists()
        {
            // Student 2301003 has neither advisers nor tickets, so both lists must reach their
            // empty state.
            await StartLoggedIn("2301003", "rahasia3");
            await Navigate("Pembimbingan");
            var daftar = ViewModelOf<PembimbinganViewModel>(Shown<Views.Pembimbingan>());
            WaitFor(() => daftar.IsDoneLoadingAndEmpty, "no empty adviser list");
            await Navigate("ListPengaduan");
            var list = ViewModelOf<ListPengaduanViewModel>(Shown<Views.ListPengaduan>());
            WaitFor(() => list.IsDoneLoadingAndEmpty, "no empty ticket list");
        }

        /// <summary>
        /// Sends a new-message notification for adviser pegawaiId. The isi text goes into the JSON
        /// as is, so it must not hold quotes or backslashes.
        /// </summary>
        private static void Push(int pegawaiId, string isi)
        {
            CrossFirebasePushNotification.Current.ReceiveNotification(new Dictionary<string, object>
            {
                [NotificationType.Key] = NotificationType.NewPembimbingMessage,
                ["newMessage"] = $"{{\"Id\":90,\"PegawaiId\":{pegawaiId},\"Isi\":\"{isi}\",\"Waktu\":\"2024-09-04T10:00:00\",\"IsDariMahasiswa\":false}}"
            });
        }
    }
}
