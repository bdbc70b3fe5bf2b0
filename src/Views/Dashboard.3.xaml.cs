namespace simaknext.Views
{
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\Dashboard.xaml")]
    public partial class Dashboard : global::Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Set by InitializeComponent from the XAML x:Name; null until it runs, and the names must
        /// match the markup.
        /// </summary>
        global::Xamarin.Forms.ListView TodayScheduleList;
        global::Plugin.Segmented.Control.SegmentedControl SegmentStatusPresensi;
        
        /// <summary>
        /// IDE0051 flags unused private members; the constructor calls this through the partial
        /// class.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("", "IDE0051")]
        private void InitializeComponent() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(Dashboard));
            TodayScheduleList = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "TodayScheduleList");
            SegmentStatusPresensi = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Plugin.Segmented.Control.SegmentedControl>(this, "SegmentStatusPresensi");
        }
    }
}
