/*
 * Keeps the push token in the cache and registers or unregisters it with the server for an
 * application and platform.
 */
using System.Threading.Tasks;
using simaknext.Constants;
using simaknext.Services.BlobCache;
using simaknext.Services.RequestProvider;

namespace simaknext.Services.CloudMessaging
{
    public class CloudMessagingService : ICloudMessagingService
    {
        /// <summary>
        /// Cache key under which the token is stored as a JSON string.
        /// </summary>
        private const string KunciToken = "FCM_TOKEN";
        private readonly IRequestProvider _requestProvider;
        private readonly ICache _cache;

        public CloudMessagingService(IRequestProvider requestProvider, ICache cache)
        {
            _requestProvider = requestProvider;
            _cache = cache;
        }

        public Task StoreToken(string token)
        {
            return _cache.InsertObject(KunciToken, token);
        }

        public Task<string> GetStoredToken()
        {
            // Null when no token was stored.
            return _cache.GetObject<string>(KunciToken);
        }

        public Task RegisterToken(string token, string application, string platform)
        {
            // A null or empty token sends nothing and completes at once.
            return string.IsNullOrEmpty(token)
                ? Task.CompletedTask
                : _requestProvider.PostAsync(Rest.RestUrl + "fcm/register", new { Token = token, Application = application, Platform = platform });
        }

        public Task UnregisterToken(string token, string application, string platform)
        {
            // Same guard as RegisterToken, so Logout can pass a token that was never stored.
            return string.IsNullOrEmpty(token)
                ? Task.CompletedTask
                : _requestProvider.PostAsync(Rest.RestUrl + "fcm/unregister", new { Token = token, Application = application, Platform = platform });
        }
    }
}
