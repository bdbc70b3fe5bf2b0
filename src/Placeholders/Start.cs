// Placeholder so App.xaml.cs compiles before this feature lands; the feature deletes this file.
using Xamarin.Forms;

namespace simaknext.Views
{
    public class Login : ContentPage { }
    public class MainDashboard : TabbedPage { }
}
