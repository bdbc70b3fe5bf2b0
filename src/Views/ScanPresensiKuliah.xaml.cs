/*
 * Scans QR codes with the camera and hands each code's text to the view model's KirimPresensi. The
 * constructor configures the scanner and resolves the view model from TinyIoC. OnAppearing starts
 * scanning, then fetches a location and shows it. OnDisappearing stops scanning.
 */
using simaknext.ViewModels;
using TinyIoC;
using Xamarin.Forms;
using ZXing;

namespace simaknext.Views
{
    public partial class ScanPresensiKuliah : ContentPage
    {
        public ScanPresensiKuliah()
        {
            InitializeComponent();

            // Both delays are in milliseconds: frames are analysed at most every 500 ms, and
            // results come at least 2000 ms apart.
            ScanView.Options.DelayBetweenAnalyzingFrames = 500;
            ScanView.Options.DelayBetweenContinuousScans = 2000;
            ScanView.IsTorchOn = false;
            ScanView.Options.PossibleFormats.Add(BarcodeFormat.QR_CODE);

            BindingContext = TinyIoCContainer.Current.Resolve<ScanPresensiKuliahViewModel>();

            // Read from a static property of the view model class, not from the resolved instance.
            ScanView.Options.UseFrontCameraIfAvailable = ScanPresensiKuliahViewModel.UseFrontCamera;
        }

        protected override async void OnAppearing()
        {
            // Scanning starts before the location is fetched, so codes can be read while
            // GetLocation is still awaited.
            ScanView.IsScanning = true;
            var viewModel = BindingContext as ScanPresensiKuliahViewModel;
            if (viewModel != null)
            {
                await viewModel.GetLocation();
                if (viewModel.Location != null)
                {
                    // F3 rounds to three decimals, so -6.20884 shows as -6.209.
                    Location.Text = string.Format("{0:F3}, {1:F3}", viewModel.Location.Latitude, viewModel.Location.Longitude);
                }
            }
        }

        protected override void OnDisappearing()
        {
            ScanView.IsScanning = false;
        }

        /// <summary>
        /// The camera reports on its own thread. Analysing pauses until the answer to this code
        /// has been shown, so one code is not sent again meanwhile.
        /// </summary>
        private void ScanView_OnScanResult(Result result)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                ScanView.IsAnalyzing = false;
                await ((ScanPresensiKuliahViewModel)BindingContext).KirimPresensi(result.Text);
                ScanView.IsAnalyzing = true;
            });
        }
    }
}
