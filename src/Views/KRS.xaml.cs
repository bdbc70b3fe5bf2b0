/*
 * Shows the study plan through a container-resolved view model. The page loads the plan on
 * appearance only while the static KRSViewModel.NeedToRefresh flag is set, and that flag is shared
 * by every KRS page.
 */
using System.Threading.Tasks;
using simaknext.ViewModels.KRS;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KRS : ContentPage
    {
        public KRS()
        {
            InitializeComponent();
            // The first appearance loads; later ones only after a change made elsewhere.
            KRSViewModel.NeedToRefresh = true;
            BindingContext = TinyIoCContainer.Current.Resolve<KRSViewModel>();
        }

        protected override void OnAppearing()
        {
            if (KRSViewModel.NeedToRefresh && BindingContext is KRSViewModel viewModel)
            {
                // The flag is cleared before the load begins, so a second appearance arriving soon
                // after does not start a second load.
                KRSViewModel.NeedToRefresh = false;
                Task.Run(async () => await viewModel.LoadData());
            }
        }
    }
}
