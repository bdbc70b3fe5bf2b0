// Stand-in for the ZXing.Net.Mobile package (not served here): only the members simaknext calls.
using System.Collections.Generic;
using ZXing;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public int DelayBetweenAnalyzingFrames { get; set; }

        public int DelayBetweenContinuousScans { get; set; }

        // Empty means every format.
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();

        public bool? UseFrontCameraIfAvailable { get; set; }
    }
}
