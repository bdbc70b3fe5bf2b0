// Stands in for the campus server's endpoints; each feature maps its own in Routes.<Name>.cs.
namespace CampusApi
{
    public static partial class Routes
    {
        public static void MapAll(WebApplication app, Store store)
        {
            MapAuth(app, store);
            MapJadwal(app, store);
            MapDashboard(app, store);
            MapAkademik(app, store);
            MapPerwalian(app, store);
            MapKrs(app, store);
            MapPembimbingan(app, store);
            MapPengaduan(app, store);
            MapCampus(app, store);
        }

        static partial void MapAuth(WebApplication app, Store store);
        static partial void MapJadwal(WebApplication app, Store store);
        static partial void MapDashboard(WebApplication app, Store store);
        static partial void MapAkademik(WebApplication app, Store store);
        static partial void MapPerwalian(WebApplication app, Store store);
        static partial void MapKrs(WebApplication app, Store store);
        static partial void MapPembimbingan(WebApplication app, Store store);
        static partial void MapPengaduan(WebApplication app, Store store);
        static partial void MapCampus(WebApplication app, Store store);
    }
}
