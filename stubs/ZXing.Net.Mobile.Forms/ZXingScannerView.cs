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

        public static readonly BindableProperty IsTorchOnProperty =
            BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(ZXingScannerView), false);

        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false,
                propertyChanged: (b, o, n) =>
                {
                    if ((bool)n)
                    {
                        Current = (ZXingScannerView)b;
                    }
                });

        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true);

        private static volatile ZXingScannerView _current;

        public event ScanResultDelegate OnScanResult;

        // Host side: the scanner that last started scanning.
        public static ZXingScannerView Current
        {
            get => _current;
            private set => _current = value;
        }

        public MobileBarcodeScanningOptions Options { get; set; } = new MobileBarcodeScanningOptions();

        public bool IsTorchOn
        {
            get => (bool)GetValue(IsTorchOnProperty);
            set => SetValue(IsTorchOnProperty, value);
        }

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        public bool IsAnalyzing
        {
            get => (bool)GetValue(IsAnalyzingProperty);
            set => SetValue(IsAnalyzingProperty, value);
        }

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
