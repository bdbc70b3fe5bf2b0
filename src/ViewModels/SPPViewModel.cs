using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Helpers;
using simaknext.Models.SPP;
using simaknext.Services.SPP;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class SPPViewModel
    {
        private readonly ISPPService _sppService;

        public SPPViewModel(ISPPService sppService)
        {
            _sppService = sppService;
            IsInitializing = true;
        }

        // One row per semester: billed, paid (old payments included), difference and L/BL.
        public List<ListTagihan> Summary { get; set; }
        public List<GroupedSPPItem> Detail { get; set; }

        public bool IsInitializing { get; set; }
        public bool IsBusy { get; set; }
        public bool IsDoneLoadingAndEmpty { get; set; }

        public Command RefreshCommand => new Command(async () => await RefreshList());

        public async Task RefreshList()
        {
            IsBusy = true;

            try
            {
                var biaya = await _sppService.GetBiayaPendidikanAsync();
                Summary = biaya.ToSummarySPPItem();
                Detail = biaya.ListTagihan.GroupSPPDetail().ToCollectionOfGroupedSPPItem();
                IsDoneLoadingAndEmpty = !Summary.Any();
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Error saat memuat data", "OK");
                });
            }

            IsBusy = false;
            IsInitializing = false;
        }
    }
}
