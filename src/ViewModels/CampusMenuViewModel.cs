using System.Collections.Generic;
using System.Linq;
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
                Tombol("Perpustakaan", "ic_perpustakaan.png", "Perpustakaan", 1),
                Tombol("Klinik", "ic_klinik.png", "Klinik", 2),
                Tombol("Cashless", "ic_cashless.png", "Cashless", 3),
                Tombol("Log Aktivitas", "ic_logaktivitas.png", "LogAktivitas", 4),
                Tombol("Bus Tracking", "ic_bustracking.png", "BusTracking", 5),
                Tombol("E-Card", "ic_ecard.png", "ECard", 6)
            }.OrderBy(x => x.Order).ToList();
        }

        public List<MenuButton> Buttons { get; set; }

        private MenuButton Tombol(string text, string image, string pageKey, int order)
        {
            return new MenuButton
            {
                Text = text,
                Image = image,
                Command = new Command(async () => await _navigationService.NavigateAsync(pageKey, null, true)),
                Order = order
            };
        }
    }
}
