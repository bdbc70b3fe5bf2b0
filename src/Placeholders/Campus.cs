// Placeholder so App.xaml.cs compiles before this feature lands; the feature deletes this file.
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace simaknext.Views
{
    public class CampusMenu : ContentPage { }
    public class Perpustakaan : ContentPage { }
    public class Klinik : ContentPage { }
    public class Cashless : ContentPage { }
    public class LogAktivitas : ContentPage { }
    public class BusTracking : ContentPage { }
    public class ECard : ContentPage { }
    public class Profil : ContentPage { }
}

namespace simaknext.ViewModels
{
    public class CampusMenuViewModel { }
    public class ECardViewModel { }
    public class ProfilViewModel { }
}

namespace simaknext.Services.Orang
{
    public interface IOrangService { }
    public class OrangService : IOrangService { }
}

namespace simaknext.Services.ECard
{
    public class ECardService : IECardService
    {
        public Task<bool> DownloadAndCache() => throw new NotImplementedException();
        public Task<byte[]> LoadFromCacheAsByteArray() => throw new NotImplementedException();
        public Task<Stream> LoadFromCacheAsStream() => throw new NotImplementedException();
    }
}
