/*
 * Shows lecture attendance, with the container-resolved view model as the binding context.
 */
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KehadiranKuliah : ContentPage
    {
        public KehadiranKuliah()
        {
            InitializeComponent();

            var viewModel = TinyIoCContainer.Current.Resolve<KehadiranKuliahViewModel>();
            BindingContext = viewModel;
            // The refresh is started and discarded rather than awaited. It runs on this thread
            // until its first await, unlike the Task.Run used by other pages.
            _ = viewModel.RefreshList();
        }
    }
}
