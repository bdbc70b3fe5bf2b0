/*
 * Shows exam attendance, with the container-resolved view model as the binding context.
 */
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KehadiranUjian : ContentPage
    {
        public KehadiranUjian()
        {
            InitializeComponent();

            var viewModel = TinyIoCContainer.Current.Resolve<KehadiranUjianViewModel>();
            BindingContext = viewModel;
            // The refresh is started and discarded rather than awaited, so the constructor returns
            // before the data arrives.
            _ = viewModel.RefreshList();
        }
    }
}
