/*
 * Degree-level groups; zero is Unknown, so default(KelompokStrata) is Unknown.
 */
namespace Models.KRS
{
    public enum KelompokStrata
    {
        Unknown = 0,
        Diploma = 1,
        Sarjana = 2,
        Pascasarjana = 3
    }
}
