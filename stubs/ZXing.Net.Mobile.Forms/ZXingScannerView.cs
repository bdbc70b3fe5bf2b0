// Stand-in for the ZXing.Net.Mobile.Forms package (not served here): only the members simaknext calls.
using Xamarin.Forms;
using ZXing;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    // The camera view; the host hands in what the camera reads through HandleScan.
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        private bool _isScanning;

        public event ScanResultDelegate OnScanResult;

        // Host side: the scanner that last started scanning.
        public static ZXingScannerView Current { get; private set; }

        public MobileBarcodeScanningOptions Options { get; set; } = new MobileBarcodeScanningOptions();

        public bool IsTorchOn { get; set; }

        public bool IsScanning
        {
            get => _isScanning;
            set
            {
                if (value && !_isScanning)
                {
                    Current = this;
                }
                _isScanning = value;
            }
        }

        public bool IsAnalyzing { get; set; } = true;

        // Host side: the camera read a code. Returns whether it reached OnScanResult.
        public bool HandleScan(string text, BarcodeFormat format = BarcodeFormat.QR_CODE)
        {
            var formats = Options?.PossibleFormats;
            if (!IsScanning || !IsAnalyzing || (formats != null && formats.Count > 0 && !formats.Contains(format)))
            {
                return false;
            }
            OnScanResult?.Invoke(new Result(text, null, null, format));
            return true;
        }
    }

    public class ZXingDefaultOverlay : Grid
    {
    }
}
