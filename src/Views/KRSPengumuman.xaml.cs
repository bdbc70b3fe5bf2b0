/*
 * Shows the study-plan announcements through a container-resolved view model. The data is loaded
 * only once, on the first appearance; _firstTime keeps later appearances from reloading, so
 * returning to the page shows what was already loaded.
 */
using System.Threading.Tasks;
using simaknext.ViewModels.KRS;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KRSPengumuman : ContentPage
    {
        private bool _firstTime = true;

        public KRSPengumuman()
        {
            InitializeComponent();
            BindingContext = TinyIoCContainer.Current.Resolve<KRSPengumumanViewModel>();
        }

        protected override void OnAppearing()
        {
            if (_firstTime && BindingContext is KRSPengumumanViewModel viewModel)
            {
                // The flag is cleared before the load starts, so each page instance begins the
                // load only once.
                _firstTime = false;
                Task.Run(async () => await viewModel.LoadData());
            }
        }
    }
}
