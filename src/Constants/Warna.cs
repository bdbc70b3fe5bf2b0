/*
 * Colour strings for status states and grade letters, most as #RRGGBB hex.
 */
namespace simaknext.Constants
{
    public static class Warna
    {
        public const string Success = "#4CAF50";
        public const string Warning = "#FFC107";
        public const string Danger = "#F44336";
        /// <summary>
        /// A named colour rather than hex, so whatever parses these strings must accept names too.
        /// </summary>
        public const string Default = "Transparent";
    }

    /// <summary>
    /// One colour per grade letter, including AB and BC; BL is grey.
    /// </summary>
    public static class WarnaHurufMutu
    {
        public const string A = "#00D0A2";
        public const string AB = "#00BDB9";
        public const string B = "#F9A825";
        public const string BC = "#F57F17";
        public const string C = "#FFD600";
        public const string D = "#FF7043";
        public const string E = "#C62828";
        public const string BL = "#BDBDBD";
    }
}
