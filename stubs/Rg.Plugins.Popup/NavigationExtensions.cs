// Stand-in for the Rg.Plugins.Popup package (not served here): only the members simaknext calls.
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
        // Shown over the current page on the modal stack; the platform sends Appearing.
        public static async Task PushPopupAsync(this INavigation navigation, PopupPage page)
        {
            await navigation.PushModalAsync(page, false);
            await page.SendAppearingAnimationEnd();
        }

        public static async Task PopPopupAsync(this INavigation navigation)
        {
            if (navigation.ModalStack.LastOrDefault() is PopupPage)
            {
                await navigation.PopModalAsync(false);
            }
        }
    }
}
