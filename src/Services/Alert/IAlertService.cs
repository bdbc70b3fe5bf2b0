/*
 * Async contract for showing a titled message to the user.
 */
using System.Threading.Tasks;

namespace simaknext.Services.Alert
{
    public interface IAlertService
    {
        Task ShowAlert(string title, string message);
    }
}
