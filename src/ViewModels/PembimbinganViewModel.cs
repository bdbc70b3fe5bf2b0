/*
 * Loads the user's supervisor list for the guidance screen and opens a chat with a chosen
 * supervisor. RefreshList fills Pembimbing from the service and sets three flags the view binds
 * to. IsBusy is set during each load, IsInitializing stays true until the first load ends, and
 * IsDoneLoadingAndEmpty is set when a load returns no items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Models.Pembimbingan;
using simaknext.Services.Navigation;
using simaknext.Services.Pembimbingan;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class PembimbinganViewModel
    {
        private readonly IPembimbinganService _pembimbinganService;
        private readonly INavigationService _navigationService;

        public PembimbinganViewModel(IPembimbinganService pembimbinganService, INavigationService navigationService)
        {
            this._pembimbinganService = pembimbinganService;
            this._navigationService = navigationService;
            this.IsInitializing = true;
            this.IsDoneLoadingAndEmpty = false;
        }

        public List<GroupedPembimbingItem> Pembimbing { get; set; }

        public bool IsInitializing { get; set; }
        public bool IsBusy { get; set; }
        public bool IsDoneLoadingAndEmpty { get; set; }

        public Command RefreshCommand => new Command(async () => await RefreshList());

        public async Task RefreshList()
        {
            this.IsBusy = true;

            try
            {
                // The list is replaced as a whole. A null result makes Any throw, which lands in
                // the catch and shows the error alert.
                Pembimbing = await _pembimbinganService.GetAllPembimbingSayaAsync();

                if (!Pembimbing.Any())
                {
                    IsDoneLoadingAndEmpty = true;
                }
                else
                {
                    IsDoneLoadingAndEmpty = false;
                }
            }
            catch (Exception)
            {
                // On failure, the previous list and empty flag are kept, and only an alert is
                // shown, queued on the UI thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Error saat memuat data", "OK");
                });
            }


            // Both flags are cleared after success or failure, so the first-load indicator ends
            // even when loading failed.
            this.IsBusy = false;
            this.IsInitializing = false;
        }

        public async Task NavigateChat(PembimbingItem pembimbing)
        {
            await this._navigationService.NavigateAsync("ChatPembimbingan", pembimbing, true);
        }
    }
}
