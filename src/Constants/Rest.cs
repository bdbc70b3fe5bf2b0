/*
 * Base addresses for the REST API and the campus web services and web views, plus an access token,
 * all as compile-time constants, which C# copies into every assembly that reads them at build
 * time.
 */
namespace simaknext.Constants
{
    public static class Rest
    {
        /// <summary>
        /// Ends with a slash, as KRSUrl does; when combined through System.Uri, a base without it
        /// loses its last segment.
        /// </summary>
        public const string RestUrl = "https://api.campus.example/v1/";
        public const string AccessToken = "YOUR_ACCESS_TOKEN";
        public const string SimakUrl = "https://simak.campus.example";
        public const string PresensiKuliahUrl = "https://presensikuliah.campus.example";
        public const string KRSUrl = "https://krs.campus.example/api/";
        /// <summary>
        /// Web view addresses carry no trailing slash.
        /// </summary>
        public const string PerpustakaanWebViewUrl = "https://perpustakaan-mobile.campus.example";
        public const string KlinikWebViewUrl = "https://klinik-mobile.campus.example";
        public const string CashlessWebViewUrl = "https://cashless.campus.example";
        public const string LogAktivitasWebViewUrl = "https://laporaktivitas.campus.example";
        public const string BusTrackingWebViewUrl = "https://bustracking.campus.example";
    }
}
