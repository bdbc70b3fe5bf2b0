/*
 * Code-behind that builds the page from XAML, binds a CampusMenuViewModel resolved from the
 * TinyIoC container, and keeps the page's content inside the iOS safe area.
 */
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampusMenu : ContentPage
    {
        public CampusMenu()
        {
            InitializeComponent();
            BindingContext = TinyIoCContainer.Current.Resolve<CampusMenuViewModel>();
            // This setting only affects iOS; other platforms ignore it.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
    }
}
