// Placeholder so App.xaml.cs compiles before this feature lands; the feature deletes this file.
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace simaknext.Views
{
    public class Nilai : ContentPage { }
    public class TabbedPageKehadiran : TabbedPage { }
    public class KehadiranKuliah : ContentPage { }
    public class KehadiranUjian : ContentPage { }
    public class SPP : ContentPage { }
}

namespace simaknext.ViewModels
{
    public class JadwalKuliahViewModel { public Task RefreshList() => Task.CompletedTask; }
    public class JadwalUjianViewModel { public Task RefreshList() => Task.CompletedTask; }
    public class NilaiViewModel { }
    public class KehadiranKuliahViewModel { }
    public class KehadiranUjianViewModel { }
    public class SPPViewModel { }
    public class ScanPresensiKuliahViewModel
    {
        public static bool UseFrontCamera { get; set; }
        public Location Location { get; set; }
        public Task GetLocation() => Task.CompletedTask;
    }
}

namespace simaknext.Services.Nilai
{
    public interface INilaiService { }
    public class NilaiService : INilaiService { }
}

namespace simaknext.Services.Kehadiran
{
    public interface IKehadiranService { }
    public class KehadiranService : IKehadiranService { }
}

namespace simaknext.Services.SPP
{
    public interface ISPPService { }
    public class SPPService : ISPPService { }
}
