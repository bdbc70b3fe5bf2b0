/*
 * Drives the login screen. The constructor restores the last saved username from the application's
 * persisted properties. Initialize skips the form when the authentication service already reports
 * a session. LoginCommand checks the input, saves the username, calls the service and turns
 * exception messages into alerts. Both successful paths go through LoginSuccess, which navigates
 * to the dashboard, sends a messaging-center notice and then drops the login page from the back
 * stack. IsLoading is the shared busy flag the view binds to.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PropertyChanged;
using simaknext.Constants;
using simaknext.Services.Authentication;
using simaknext.Services.Navigation;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class LoginPageViewModel
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly INavigationService _navigationService;

        public LoginPageViewModel(IAuthenticationService authenticationService, INavigationService navigationService)
        {
            this._authenticationService = authenticationService;
            this._navigationService = navigationService;
            // Starts true so the page shows loading before any session check has run; only
            // Initialize or Login set it back to false.
            this.IsLoading = true;

            if (Application.Current.Properties.ContainsKey("LastUsername"))
            {
                this.UserName = Application.Current.Properties["LastUsername"]?.ToString();
            }
        }

        public string UserName { get; set; }
        public string Password { get; set; }
        public bool IsLoading { get; set; }

        public async Task Initialize()
        {
            this.IsLoading = true;

            // When a session exists, IsLoading stays true until the queued navigation finishes, so
            // the form stays hidden in between.
            if (await _authenticationService.IsLoggedIn())
            {
                // Navigation is queued on the UI thread after a 500 ms delay and is not awaited,
                // so Initialize returns before the navigation happens.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(500);
                    await LoginSuccess();
                    IsLoading = false;
                });
            }
            else
            {
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// Each read of this property creates a new Command wrapping Login.
        /// </summary>
        public ICommand LoginCommand => new Command(async () => await Login());


        private async Task LoginSuccess()
        {
            // The login page is removed only after the dashboard is on the stack and the
            // notification message has been sent.
            await _navigationService.NavigateAsync("MainDashboard", true);
            await Task.Delay(100);
            // for notification. It will prevent navigation error.
            MessagingCenter.Send<Application>(App.Current, MCKey.NavigateFromNotification);
            await _navigationService.RemovePageFromBackStackAsync("Login");

        }

        private async Task Login()
        {
            this.IsLoading = true;

            // Whitespace-only input counts as empty; it only shows an alert, makes no service
            // call, and IsLoading is reset at the end.
            if (string.IsNullOrWhiteSpace(this.UserName) || string.IsNullOrWhiteSpace(this.Password))
            {
                await Application.Current.MainPage.DisplayAlert("Kesalahan", "Isikan username dan password", "OK");
            }
            else
            {
                // The username is persisted before the attempt, so it is restored on the next
                // launch even if login fails.
                Application.Current.Properties["LastUsername"] = this.UserName;
                await Application.Current.SavePropertiesAsync();

                try
                {
                    var success = await _authenticationService.Login(this.UserName, this.Password);
                    // A false result without an exception falls through with no alert, and
                    // IsLoading is then cleared.
                    if (success)
                    {
                        await LoginSuccess();
                        // Returning here skips the reset below, leaving IsLoading true while the
                        // app moves to the dashboard.
                        return;
                    }
                }
                catch (Exception e)
                {
                    string msg = "";
                    // Messages are matched by substring, lowercased except for the
                    // NameResolutionFailure check, which is case-sensitive. For example, "Invalid
                    // User" lowercases to "invalid user" and takes the second branch. Any
                    // unmatched message is shown as it is after the "Login gagal. " prefix.
                    if (e.Message.ToLower().Contains("distinguished name"))
                    {
                        msg = "ID RALVERO Anda tidak terdaftar";
                    }
                    else if (e.Message.ToLower().Contains("invalid user"))
                    {
                        msg = "Kesalahan username atau password";
                    }
                    else if (e.Message.Contains("NameResolutionFailure"))
                    {
                        msg = "Kesalahan jaringan atau provider internet";
                    }
                    else if (e.Message.ToLower().Contains("unexpected character encountered"))
                    {
                        msg = "Server sedang bermasalah. Silakan coba beberapa saat lagi.";
                    }
                    else
                    {
                        msg = e.Message;
                    }

                    await Application.Current.MainPage.DisplayAlert("Kesalahan", "Login gagal. " + msg, "OK");
                }
            }

            this.IsLoading = false;
        }
    }
}
