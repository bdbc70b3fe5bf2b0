/*
 * Lists supervisors through a container-resolved view model. The list loads on a background thread
 * started in the constructor. A tapped supervisor item is passed to the view model's NavigateChat.
 */
using System.Threading.Tasks;
using simaknext.Models.Pembimbingan;
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Pembimbingan : ContentPage
    {
        public Pembimbingan()
        {
            InitializeComponent();
            var viewModel = TinyIoCContainer.Current.Resolve<PembimbinganViewModel>();
            BindingContext = viewModel;
            Task.Run(async () => await viewModel.RefreshList());
        }

        async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped item is cast to PembimbingItem, so the list must hold that type.
            await ((PembimbinganViewModel)BindingContext).NavigateChat((PembimbingItem)e.Item);
        }
    }
}
