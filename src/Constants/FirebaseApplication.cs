/*
 * Holds the application code as a single compile-time string constant.
 */
namespace simaknext.Constants
{
    public static class FirebaseApplication
    {
        public const string Code = "RALVEROMobileStudent";
    }
}
