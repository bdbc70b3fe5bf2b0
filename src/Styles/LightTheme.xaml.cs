/*
 * Resource dictionary whose entries are declared in paired XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightTheme : ResourceDictionary
    {
        public LightTheme()
        {
            // Populates this dictionary from that XAML when the dictionary is constructed.
            InitializeComponent();
        }
    }
}
