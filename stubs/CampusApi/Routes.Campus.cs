// Stands in for the campus card service and the student directory.
namespace CampusApi
{
    public static partial class Routes
    {
        private static void MapCampus(WebApplication app, Store store)
        {
            app.MapGet("/v1/ecard", (HttpContext context) =>
            {
                var kartu = store.Rows("ecard", context).FirstOrDefault();
                return kartu == null
                    ? Store.Fail("E-Card belum tersedia", 404)
                    : Results.Bytes(Convert.FromBase64String(kartu["Gambar"].ToString()), "image/png");
            });

            app.MapGet("/v1/orang/saya", (HttpContext context) =>
            {
                var hasil = Mahasiswa(store, context);
                foreach (var field in store.Rows("orang", context).SelectMany(data => data.Where(f => f.Key != "Nim")))
                {
                    hasil[field.Key] = field.Value?.DeepClone();
                }
                return Results.Json(hasil);
            });
        }
    }
}
