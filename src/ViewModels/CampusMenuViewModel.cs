/*
 * Builds a fixed list of six MenuButton entries, each pairing a label and an icon file with a
 * command that navigates to a page key.
 */
using System.Collections.Generic;
using PropertyChanged;
using simaknext.Models;
using simaknext.Services.Navigation;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class CampusMenuViewModel
    {
        private readonly INavigationService _navigationService;

        public CampusMenuViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Buttons = new List<MenuButton>
            {
                Tombol("Perpustakaan", "ic_perpustakaan.png", "Perpustakaan"),
                Tombol("Klinik", "ic_klinik.png", "Klinik"),
                Tombol("Cashless", "ic_cashless.png", "Cashless"),
                Tombol("Log Aktivitas", "ic_logaktivitas.png", "LogAktivitas"),
                Tombol("Bus Tracking", "ic_bustracking.png", "BusTracking"),
                Tombol("E-Card", "ic_ecard.png", "ECard")
            };
        }

        public List<MenuButton> Buttons { get; set; }

        /// <summary>
        /// Each command captures its own pageKey and passes a null parameter with animation. The
        /// key must be registered with the navigation service; with ViewNavigationService, an
        /// unregistered key throws KeyNotFoundException.
        /// </summary>
        private MenuButton Tombol(string text, string image, string pageKey)
        {
            return new MenuButton
            {
                Text = text,
                Image = image,
                Command = new Command(async () => await _navigationService.NavigateAsync(pageKey, null, true))
            };
        }
    }
}
