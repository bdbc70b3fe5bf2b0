using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Models;
using simaknext.Services.Nilai;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class NilaiViewModel
    {
        private readonly INilaiService _nilaiService;

        public NilaiViewModel(INilaiService nilaiService)
        {
            _nilaiService = nilaiService;
            IsInitializing = true;
        }

        public List<GroupedNilaiItem> Nilai { get; set; }
        public IndeksPrestasiItem IndeksPrestasiKumulatif { get; set; }

        public bool IsInitializing { get; set; }
        public bool IsBusy { get; set; }
        public bool IsDoneLoadingAndEmpty { get; set; }

        public Command RefreshCommand => new Command(async () => await RefreshList());

        public async Task RefreshList()
        {
            IsBusy = true;

            try
            {
                Nilai = await _nilaiService.GetTranskripAsync();
                IndeksPrestasiKumulatif = await _nilaiService.GetIndeksPrestasiKumulatifAsync();
                IsDoneLoadingAndEmpty = !Nilai.Any();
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
