/*
 * Lists announcements through a container-resolved view model. A background refresh starts on
 * appearance only while the view model reports IsInitializing. A tapped announcement is handed to
 * the view model's NavigateDetail.
 */
using System.Threading.Tasks;
using simaknext.Models;
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListPengumuman : ContentPage
    {
        public ListPengumuman()
        {
            InitializeComponent();
            BindingContext = TinyIoCContainer.Current.Resolve<ListPengumumanViewModel>();
        }

        protected override void OnAppearing()
        {
            var viewModel = (ListPengumumanViewModel)BindingContext;
            // Later appearances start no load unless IsInitializing is still true, so a list that
            // has already loaded is kept.
            if (viewModel.IsInitializing)
            {
                Task.Run(async () => await viewModel.RefreshList());
            }
        }

        private async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped item is cast to PengumumanItem, so the list must hold that type.
            await ((ListPengumumanViewModel)BindingContext).NavigateDetail((PengumumanItem)e.Item);
        }
    }
}
