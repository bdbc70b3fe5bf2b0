/*
 * Hex colour strings for ticket statuses: new, in progress and finished, plus a default that
 * matches new.
 */
namespace simaknext.Constants
{
    public class WarnaStatusTiket
    {
        public const string Baru = "#AAAAAA"; //abu
        public const string Diproses = "#00BDB9"; // biru
        public const string Selesai = "#00D0A2"; // hijau
        public const string Default = "#AAAAAA"; //abu

    }
}
