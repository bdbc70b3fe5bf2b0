/*
 * Shows the sign-in form. Each time the page appears, it first awaits the version check from
 * IVersioningService and then awaits the view model's Initialize.
 */
using simaknext.Services.VersioningService;
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        public Login()
        {
            InitializeComponent();
            BindingContext = TinyIoCContainer.Current.Resolve<LoginPageViewModel>();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await TinyIoCContainer.Current.Resolve<IVersioningService>().CheckVersion();
            // Initialize starts only after CheckVersion has completed, because the two calls are
            // awaited one after the other.
            await ((LoginPageViewModel)BindingContext).Initialize();
        }
    }
}
