/*
 * Shows the e-card through a container-resolved view model.
 */
using System.Threading.Tasks;
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ECard : ContentPage
    {
        public ECard()
        {
            InitializeComponent();
            BindingContext = TinyIoCContainer.Current.Resolve<ECardViewModel>();
        }

        protected override void OnAppearing()
        {
            var viewModel = (ECardViewModel)BindingContext;
            // Runs on every appearance, not only the first, so the card data is fetched again each
            // time the page comes back into view.
            Task.Run(async () => await viewModel.LoadData());
        }
    }
}
