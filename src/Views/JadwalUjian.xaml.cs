/*
 * Resolves the view model from the TinyIoC container, binds to it, and starts filling its list on
 * a background task.
 */
using simaknext.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JadwalUjian : ContentView
    {
        public JadwalUjian()
        {
            InitializeComponent();

            BindingContext = TinyIoC.TinyIoCContainer.Current.Resolve<JadwalUjianViewModel>();

            var viewModel = BindingContext as JadwalUjianViewModel;
            if (viewModel != null)
            {
                // The returned task is discarded, so the constructor returns before RefreshList
                // finishes.
                _ = Task.Run(async () =>
                {
                    await viewModel.RefreshList();
                });
            }
        }
    }
}
