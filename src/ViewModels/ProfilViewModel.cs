/*
 * Loads the signed-in student's profile and handles logout. LoadData sets Mahasiswa and tracks
 * IsBusy, and on failure it queues an alert on the main thread. The logout command signs out
 * through the authentication service, then replaces the application's main page with a new Login
 * root.
 */
using System;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Models;
using simaknext.Services.Authentication;
using simaknext.Services.Navigation;
using simaknext.Services.Orang;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class ProfilViewModel
    {
        private readonly IOrangService _orangService;
        private readonly IAuthenticationService _authenticationService;

        public ProfilViewModel(IOrangService orangService, IAuthenticationService authenticationService)
        {
            _orangService = orangService;
            _authenticationService = authenticationService;
        }

        public Mahasiswa Mahasiswa { get; set; }

        public bool IsBusy { get; set; }

        public async Task LoadData()
        {
            IsBusy = true;

            try
            {
                Mahasiswa = await _orangService.GetProfilSayaAsync();
            }
            catch (Exception)
            {
                // On failure Mahasiswa keeps its previous value.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Error saat memuat data", "OK");
                });
            }

            IsBusy = false;
        }

        // Login becomes the root of a new navigation stack, so no page of the signed-in student
        // stays under it.
        public Command LogoutCommand =>
            new Command(async () =>
            {
                // If Logout throws, the lines after it do not run and the current pages stay in
                // place.
                await _authenticationService.Logout();
                // The new root keeps the bar colours the theme gave the old one.
                var lama = (NavigationPage)Application.Current.MainPage;
                // The two casts require the main page to be a NavigationPage and
                // App.NavigationService to be a ViewNavigationService.
                var baru = (NavigationPage)((ViewNavigationService)App.NavigationService).SetRootPage("Login");
                baru.BarBackgroundColor = lama.BarBackgroundColor;
                baru.BarTextColor = lama.BarTextColor;
                Application.Current.MainPage = baru;
            });
    }
}
