/*
 * Holds string keys for a notification navigation, a new remote message and a theme change.
 */
namespace simaknext.Constants
{
    public class MCKey
    {
        public const string NavigateFromNotification = "NavigateFromNotification";
        public const string NewRemoteMessage = "NewRemoteMessage";
        public const string ThemeChange = "ThemeChange";
    }
}
