/*
 * Shows an alert with one "OK" button on the app's current main page.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace simaknext.Services.Alert
{
    public class AlertService : IAlertService
    {
        public Task ShowAlert(string title, string message)
        {
            // Needs Application.Current and its MainPage to be set when this is called.
            return Application.Current.MainPage.DisplayAlert(title, message, "OK");
        }
    }
}
