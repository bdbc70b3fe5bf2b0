/*
 * Lists all announcements through ListViewModel's refresh flow and opens a selected one on the
 * detail page, passing the item as the navigation parameter. Load failures show the exception's
 * own message through the alert service, not the base class's fixed text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using simaknext.Models;
using simaknext.Services.Alert;
using simaknext.Services.Navigation;
using simaknext.Services.Pengumuman;

namespace simaknext.ViewModels
{
    public class ListPengumumanViewModel : ListViewModel
    {
        private readonly IPengumumanService _pengumumanService;
        private readonly INavigationService _navigationService;
        private readonly IAlertService _alertService;

        public ListPengumumanViewModel(IPengumumanService pengumumanService, INavigationService navigationService, IAlertService alertService)
        {
            _pengumumanService = pengumumanService;
            _navigationService = navigationService;
            _alertService = alertService;
        }

        public List<PengumumanItem> Pengumuman { get; set; }

        protected override async Task<bool> Load()
        {
            Pengumuman = await _pengumumanService.GetAllPengumuman();
            // An empty announcement list puts the page in its empty state.
            return Pengumuman.Any();
        }

        protected override Task ShowLoadError(Exception e)
        {
            return _alertService.ShowAlert("Error", e.Message);
        }

        public async Task NavigateDetail(PengumumanItem pengumuman)
        {
            await _navigationService.NavigateAsync("DetailPengumuman", pengumuman, true);
        }
    }
}
