/*
 * Shows tuition fees, with the container-resolved view model as the binding context.
 */
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SPP : ContentPage
    {
        public SPP()
        {
            InitializeComponent();

            var viewModel = TinyIoCContainer.Current.Resolve<SPPViewModel>();
            BindingContext = viewModel;
            // The refresh is started and discarded rather than awaited, so the constructor returns
            // before the fee data arrives.
            _ = viewModel.RefreshList();
        }
    }
}
