/*
 * Logs the student in against the server and keeps the answer in the cache under "LOGIN".
 * IsLoggedIn and ECardService read that entry, and Logout removes it after trying to unregister
 * the push token.
 */
using System;
using System.Threading.Tasks;
using simaknext.Constants;
using simaknext.Models;
using simaknext.Services.BlobCache;
using simaknext.Services.CloudMessaging;
using simaknext.Services.RequestProvider;
using Xamarin.Forms;

namespace simaknext.Services.Authentication
{
    // A refusal throws with the server's message ("invalid user", "distinguished name"),
    // which LoginPageViewModel turns into its text.
    public class LoginLDAP : IAuthenticationService
    {
        private readonly IRequestProvider _requestProvider;
        private readonly ICache _cache;
        private readonly ICloudMessagingService _cloudMessagingService;

        public LoginLDAP(IRequestProvider requestProvider, ICache cache, ICloudMessagingService cloudMessagingService)
        {
            _requestProvider = requestProvider;
            _cache = cache;
            _cloudMessagingService = cloudMessagingService;
        }

        /// <summary>
        /// True only once the post has returned and the answer is cached; a refusal throws before
        /// the cache is touched.
        /// </summary>
        public async Task<bool> Login(string userName, string password)
        {
            var login = await _requestProvider.PostAsync<LoginMahasiswa>(Rest.RestUrl + "auth/login",
                new { UserName = userName, Password = password });
            // The whole answer, token included, is stored, so later calls can read the NIM and
            // token from it.
            await _cache.InsertObject("LOGIN", login);
            return true;
        }

        public async Task<bool> IsLoggedIn()
        {
            // Checks only that a cached entry exists; it does not check the token with the server.
            return await _cache.GetObject<LoginMahasiswa>("LOGIN") != null;
        }

        public async Task Logout()
        {
            try
            {
                // The token must be read before the unregister call; an empty or null token makes
                // the unregister a no-op.
                var token = await _cloudMessagingService.GetStoredToken();
                await _cloudMessagingService.UnregisterToken(token, FirebaseApplication.Code, Device.RuntimePlatform);
            }
            catch (Exception)
            {
                // Signing out must also work offline; the server drops stale tokens itself.
            }
            // Outside the try, so the login entry is removed even when the unregister throws.
            await _cache.RemoveObject("LOGIN");
        }
    }
}
