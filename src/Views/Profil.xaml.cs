/*
 * Shows the student profile through a container-resolved view model.
 */
using System.Threading.Tasks;
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Profil : ContentPage
    {
        public Profil()
        {
            InitializeComponent();
            BindingContext = TinyIoCContainer.Current.Resolve<ProfilViewModel>();
            // On iOS, lays the content inside the safe area so the notch and home indicator do not
            // cover it; other platforms ignore this setting.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override void OnAppearing()
        {
            var viewModel = (ProfilViewModel)BindingContext;
            // Loads only while Mahasiswa is still null, so a profile that has already loaded is
            // kept across appearances.
            if (viewModel.Mahasiswa == null)
            {
                Task.Run(async () => await viewModel.LoadData());
            }
        }
    }
}
