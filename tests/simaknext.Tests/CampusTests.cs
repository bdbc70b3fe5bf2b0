/*
 * Covers the campus pages: the E-Card image from the server and from the cache, the campus menu's
 * buttons, and the profile with logout. Tests compare the card bytes with the server row and the
 * web pages' URLs with the Rest constants. After logout they check both the server's device tokens
 * and the cached login.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FormsHost;
using simaknext.Constants;
using simaknext.Models;
using simaknext.Services.BlobCache;
using simaknext.Services.CloudMessaging;
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xunit;

namespace simaknext.Tests
{
    public class CampusTests : AppTest
    {
        [Fact]
        public async Task ECardShowsTheServerCardThenTheCachedOneWithoutNetwork()
        {
            await StartLoggedIn();
            // The seeded card is stored as base64 in the server row; decoded, it gives the bytes
            // the page must show.
            var kartu = Convert.FromBase64String(Server.Store.Rows("ecard", "2201001").Single()["Gambar"].ToString());

            await Navigate("ECard");
            Assert.Equal(kartu, BytesOf(Shown<Views.ECard>(p => ViewModelOf<ECardViewModel>(p).Gambar != null)));

            // Pointing the app at port 1 on localhost makes the request fail, so the second visit
            // can only show the card cached by the first.
            Environment.SetEnvironmentVariable("SIMAK_SERVER", "http://127.0.0.1:1");
            await Navigate("ECard");
            var offline = Shown<Views.ECard>(p => !ViewModelOf<ECardViewModel>(p).IsBusy);
            Assert.Equal(kartu, BytesOf(offline));
        }

        [Fact]
        public async Task ECardWithNoCardOnTheServerAndNoneCachedShowsTheEmptyState()
        {
            await StartLoggedIn("2301003", "rahasia3");

            await Navigate("ECard");
            // Waiting until IsBusy drops lets the empty state settle before it is checked.
            var ecard = ViewModelOf<ECardViewModel>(Shown<Views.ECard>(p => !ViewModelOf<ECardViewModel>(p).IsBusy));

            Assert.True(ecard.IsDoneLoadingAndEmpty);
            Assert.Null(ecard.Gambar);
        }

        [Fact]
        public async Task CampusMenuOpensItsWebPagesAndECard()
        {
            await StartLoggedIn();
            await Navigate("CampusMenu");
            var menu = ViewModelOf<CampusMenuViewModel>(Shown<Views.CampusMenu>());

            Assert.Equal(new[] { "Perpustakaan", "Klinik", "Cashless", "Log Aktivitas", "Bus Tracking", "E-Card" },
                menu.Buttons.Select(b => b.Text));
            Tap(menu, "Klinik");
            Assert.Equal(Rest.KlinikWebViewUrl, UrlOf(Shown<Views.Klinik>()));
            Tap(menu, "Bus Tracking");
            Assert.Equal(Rest.BusTrackingWebViewUrl, UrlOf(Shown<Views.BusTracking>()));
            Tap(menu, "E-Card");
            Shown<Views.ECard>();
        }

        [Fact]
        public async Task ProfilShowsTheStudentAndLogoutLeavesOnlyLogin()
        {
            await StartLoggedIn();
            var cloudMessaging = TinyIoCContainer.Current.Resolve<ICloudMessagingService>();
            // A token is stored and registered first so that logout has one to remove from the
            // server.
            await cloudMessaging.StoreToken("token-profil");
            await cloudMessaging.RegisterToken("token-profil", FirebaseApplication.Code, Device.Android);
            Assert.Contains(Server.Store.Rows("tokenPerangkat", "2201001"), r => r["Token"].ToString() == "token-profil");

            await Navigate("Profil");
            var profil = ViewModelOf<ProfilViewModel>(Shown<Views.Profil>(p => ViewModelOf<ProfilViewModel>(p).Mahasiswa != null));
            Assert.Equal("Andi Pratama", profil.Mahasiswa.Nama);
            Assert.Equal("2201001", profil.Mahasiswa.Nim);

            // Logout must leave Login as the only page, delete the token on the server and clear
            // the cached LOGIN entry.
            Host.Invoke(() => profil.LogoutCommand.Execute(null));
            Shown<Views.Login>();
            Assert.Equal(1, Host.Invoke(() => App.MainPage.Navigation.NavigationStack.Count));
            Assert.DoesNotContain(Server.Store.Rows("tokenPerangkat", "2201001"), r => r["Token"].ToString() == "token-profil");
            Assert.Null(await new Cache().GetObject<LoginMahasiswa>("LOGIN"));
        }

        /// <summary>
        /// Reads the ECard image stream to its end and returns its bytes, blocking on the stream
        /// task.
        /// </summary>
        private static byte[] BytesOf(Views.ECard page)
        {
            var source = (StreamImageSource)ViewModelOf<ECardViewModel>(page).Gambar;
            using var gambar = source.Stream(CancellationToken.None).Result;
            using var salinan = new MemoryStream();
            gambar.CopyTo(salinan);
            return salinan.ToArray();
        }

        private static void Tap(CampusMenuViewModel menu, string text) =>
            Host.Invoke(() => menu.Buttons.Single(b => b.Text == text).Command.Execute(null));

        /// <summary>
        /// Expects the page's content to be a WebView with a URL source.
        /// </summary>
        private static string UrlOf(ContentPage page) =>
            Host.Invoke(() => ((UrlWebViewSource)((WebView)page.Content).Source).Url);
    }
}
