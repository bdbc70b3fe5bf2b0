/*
 * StoreToken and GetStoredToken save and read back a token; RegisterToken and UnregisterToken send
 * it with an application code and platform name.
 */
using System.Threading.Tasks;

namespace simaknext.Services.CloudMessaging
{
    public interface ICloudMessagingService
    {
        Task StoreToken(string token);

        Task<string> GetStoredToken();

        Task RegisterToken(string token, string application, string platform);

        Task UnregisterToken(string token, string application, string platform);
    }
}
