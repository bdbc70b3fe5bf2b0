using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    // A page that loads one list. Fody weaves the auto-properties here and in derived classes,
    // as BaseViewModel implements INotifyPropertyChanged.
    public abstract class ListViewModel : BaseViewModel
    {
        private readonly string _loadErrorMessage;

        protected ListViewModel(string loadErrorMessage = "Error saat memuat data")
        {
            _loadErrorMessage = loadErrorMessage;
            IsInitializing = true;
        }

        public bool IsInitializing { get; set; }
        public bool IsDoneLoadingAndEmpty { get; set; }

        public Command RefreshCommand => new Command(async () => await RefreshList());

        public async Task RefreshList()
        {
            IsBusy = true;

            try
            {
                IsDoneLoadingAndEmpty = !await Load();
            }
            catch (Exception e)
            {
                Device.BeginInvokeOnMainThread(async () => await ShowLoadError(e));
            }

            IsBusy = false;
            IsInitializing = false;
        }

        // Returns whether anything was loaded.
        protected abstract Task<bool> Load();

        // Called on the main thread when Load throws.
        protected virtual Task ShowLoadError(Exception e)
        {
            return Application.Current.MainPage.DisplayAlert("Error", _loadErrorMessage, "OK");
        }
    }
}
