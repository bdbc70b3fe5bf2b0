/*
 * Code-behind that builds the page from XAML and binds it to a BuatPengaduanViewModel resolved
 * from the TinyIoC container.
 */
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BuatPengaduan : ContentPage
    {
        public BuatPengaduan()
        {
            InitializeComponent();
            BindingContext = TinyIoCContainer.Current.Resolve<BuatPengaduanViewModel>();
        }
    }
}
