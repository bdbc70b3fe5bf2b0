/*
 * Shows one of two schedule views below a segmented control; each selection empties the content
 * container and adds the view for the chosen index, creating it only the first time and reusing it
 * after.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Plugin.Segmented.Event;

namespace simaknext.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Jadwal : ContentPage {
        /// <summary>
        /// Built on first selection and kept by this page, so switching back shows the loaded
        /// list again.
        /// </summary>
        private JadwalKuliah _pageJadwalKuliah;
        private JadwalUjian _pageJadwalUjian;
        public Jadwal() {
            InitializeComponent();
            // Keeps page content inside the iOS safe-area insets.
            On<iOS>().SetUseSafeArea(true);
        }

        private void SegmentedControl_OnOnSegmentSelected(object sender, SegmentSelectEventArgs e)
        {
            // Clearing first leaves exactly one view shown; otherwise each selection would stack
            // another child.
            SelectedPageContent.Children.Clear();

            // Any index other than 0 or 1 leaves the container empty.
            switch (e.NewValue)
            {
                case 0:
                    if (_pageJadwalKuliah == null)
                    {
                        _pageJadwalKuliah = new JadwalKuliah();
                    }
                    SelectedPageContent.Children.Add(_pageJadwalKuliah);
                    break;
                case 1:
                    if (_pageJadwalUjian == null)
                    {
                        _pageJadwalUjian = new JadwalUjian();
                    }
                    SelectedPageContent.Children.Add(_pageJadwalUjian);
                    break;
            }

        }
    }
}
