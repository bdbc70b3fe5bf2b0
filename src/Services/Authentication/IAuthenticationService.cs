/*
 * Async login, login-state check and logout; Login reports success as a bool.
 */
using System.Threading.Tasks;

namespace simaknext.Services.Authentication
{
    public interface IAuthenticationService
    {
      Task<bool> Login(string userName, string password);

        Task<bool> IsLoggedIn();

        Task Logout();
    }
}
