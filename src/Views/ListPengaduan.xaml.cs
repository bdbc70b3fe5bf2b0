/*
 * Lists complaint tickets: the view model comes from the TinyIoC container, the list reloads on
 * appearing only while a shared static flag is set, and tapping a row passes its ticket to the
 * view model for navigation.
 */
using System;
using simaknext.Models.Complaint;
using System.Threading.Tasks;
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListPengaduan : ContentPage
    {
        public ListPengaduan()
        {
            InitializeComponent();

            // Set before binding so that the first appearance of the page loads the list.
            ListPengaduanViewModel.NeedToRefresh = true;
            BindingContext = TinyIoCContainer.Current.Resolve<ListPengaduanViewModel>();
        }

        protected override void OnAppearing()
        {

            var viewModel = BindingContext as ListPengaduanViewModel;
            if (viewModel != null)
            {
                if(ListPengaduanViewModel.NeedToRefresh)
                {
                    // The refresh runs on a background thread and is not awaited, so the flag is
                    // cleared before loading finishes.
                    Task.Run(async () => {
                        await viewModel.RefreshList();
                    });
                    ListPengaduanViewModel.NeedToRefresh = false;
                }
            }
        }

        async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var viewModel = BindingContext as ListPengaduanViewModel;
            if (viewModel != null)
            {
                // An item that is not a Tiket becomes null here and is still passed on.
                var item = e.Item as Tiket;
                await viewModel.NavigateTiketDetail(item);
            }
        }
    }
}
