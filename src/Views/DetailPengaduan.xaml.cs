/*
 * Shows one complaint ticket. The ticket is passed to a container-resolved view model under the
 * parameter name "tiket", and that view model becomes the binding context. Its data loads on a
 * background thread after the constructor returns.
 */
using System.Threading.Tasks;
using simaknext.Models.Complaint;
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailPengaduan : ContentPage
    {
        public DetailPengaduan(Tiket tiket)
        {
            InitializeComponent();
            var viewModel = TinyIoCContainer.Current.Resolve<DetailPengaduanViewModel>(new NamedParameterOverloads
            {
                {"tiket", tiket}
            });
            BindingContext = viewModel;
            Task.Run(async () => await viewModel.LoadData());
        }
    }
}
