/*
 * Maps the one-letter attendance codes H, I, S and A to their full words.
 */
using System.Collections.Generic;

namespace simaknext.Constants
{
    public class StatusAbsensi
    {
        public static readonly Dictionary<string, string> Kepanjangan = new Dictionary<string, string>()
        {
            {"H","Hadir"},
            {"I","Izin"},
            {"S","Sakit"},
            {"A","Alpa"}
        };
    }
}
