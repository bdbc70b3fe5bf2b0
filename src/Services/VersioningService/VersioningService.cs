/*
 * Loads a string-to-string configuration from the server, stores it in SimakConfig, and then
 * compares the installed app version with VersiMinimum. When the app is older, it awaits an alert
 * and then opens the platform's store page. A failed fetch ends the check quietly and leaves
 * SimakConfig unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using simaknext.Constants;
using simaknext.Data;
using simaknext.Services.Alert;
using simaknext.Services.RequestProvider;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace simaknext.Services.VersioningService
{
    public class VersioningService : IVersioningService
    {
        private readonly IRequestProvider _requestProvider;
        private readonly IAlertService _alertService;

        public VersioningService(IRequestProvider requestProvider, IAlertService alertService)
        {
            _requestProvider = requestProvider;
            _alertService = alertService;
        }

        public async Task CheckVersion()
        {
            Dictionary<string, string> config;
            try
            {
                config = await _requestProvider.GetAsync<Dictionary<string, string>>(Rest.SimakUrl + "/mobile/config");
            }
            catch (Exception)
            {
                return;
            }
            SimakConfig.Instance.SetData(config);

            // A missing VersiMinimum skips the check. The comparison is strict, so an equal
            // version passes.
            if (config.TryGetValue("VersiMinimum", out var minimum) && LebihLama(AppInfo.VersionString, minimum))
            {
                await _alertService.ShowAlert("Pembaruan", "Versi aplikasi Anda sudah tidak didukung. Silakan perbarui aplikasi.");
                await Launcher.OpenAsync(Device.RuntimePlatform == Device.iOS ? StoreUrl.AppStoreUrl : StoreUrl.PlayStoreUrl);
            }
        }

        // Compares dotted numbers part by part, a missing part counting as 0 ("1.0" = "1.0.0").
        private static bool LebihLama(string versi, string minimum)
        {
            // Parts that fail int.TryParse count as 0, so 1.2-beta reads as 1.0, and a null string
            // reads as a single 0.
            int[] Angka(string teks) => (teks ?? "").Split('.').Select(bagian => int.TryParse(bagian, out var n) ? n : 0).ToArray();
            var a = Angka(versi);
            var b = Angka(minimum);
            // For example, 1.2.9 against 1.10 gives 2 minus 10 at the second part, so the result
            // is true. 2.0 against 1.9.9 stops at 2 minus 1 and returns false.
            for (var i = 0; i < Math.Max(a.Length, b.Length); i++)
            {
                var selisih = (i < a.Length ? a[i] : 0) - (i < b.Length ? b[i] : 0);
                if (selisih != 0)
                {
                    return selisih < 0;
                }
            }
            return false;
        }
    }
}
