/*
 * Code-behind for a Xamarin.Forms page whose entire content comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace simaknext.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NoInternet : ContentPage
	{
		public NoInternet()
		{
			InitializeComponent();
		}
	}
}
