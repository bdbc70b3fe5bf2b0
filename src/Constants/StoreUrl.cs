/*
 * Store page addresses by name; the App Store entry points at the campus site.
 */
namespace simaknext.Constants
{
    public static class StoreUrl
    {
        public const string PlayStoreUrl = "https://play.google.com/store/apps/details?id=example.campus.mobile.student";
        public const string AppStoreUrl = "https://simak.campus.example";
    }
}
