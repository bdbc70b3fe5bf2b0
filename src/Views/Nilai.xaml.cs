/*
 * Shows grades, with the container-resolved view model as the binding context.
 */
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Nilai : ContentPage
    {
        public Nilai()
        {
            InitializeComponent();

            var viewModel = TinyIoCContainer.Current.Resolve<NilaiViewModel>();
            BindingContext = viewModel;
            // The refresh is started and discarded rather than awaited, so the constructor returns
            // before the grades arrive.
            _ = viewModel.RefreshList();
        }
    }
}
