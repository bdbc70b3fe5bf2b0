using System;
using simaknext.Models;
using simaknext.Services.Pengumuman;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailPengumuman : ContentPage
    {
        private readonly PengumumanItem _pengumuman;

        public DetailPengumuman(PengumumanItem pengumuman)
        {
            InitializeComponent();
            _pengumuman = pengumuman;
            BindingContext = pengumuman;
        }

        // The lists and a notification hand in no Isi (a notification only the Id), so the full
        // announcement is loaded by Id.
        protected override async void OnAppearing()
        {
            IsBusy = true;
            try
            {
                BindingContext = await TinyIoCContainer.Current.Resolve<IPengumumanService>().GetPengumuman(_pengumuman.Id);
            }
            catch (Exception e)
            {
                await DisplayAlert("Error", e.Message, "OK");
            }
            IsBusy = false;
        }
    }
}
