/*
 * Builds a tabbed page whose tabs come entirely from its XAML markup; the code behind adds
 * nothing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabbedPageKehadiran : TabbedPage
    {
        public TabbedPageKehadiran()
        {
            InitializeComponent();
        }
    }
}
