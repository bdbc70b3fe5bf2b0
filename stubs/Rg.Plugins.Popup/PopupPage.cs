// Stand-in for the Rg.Plugins.Popup package (not served here): only the members simaknext calls.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        // Called once the popup is shown (there is no animation here).
        protected virtual Task OnAppearingAnimationEndAsync()
        {
            return Task.CompletedTask;
        }

        internal Task SendAppearingAnimationEnd()
        {
            return OnAppearingAnimationEndAsync();
        }
    }
}
