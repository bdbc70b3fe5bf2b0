// Stands in for the campus card service and the student directory.
using System.Text.Json.Nodes;

namespace CampusApi
{
    public static partial class Routes
    {
        static partial void MapCampus(WebApplication app, Store store)
        {
            // The caller's e-card as a PNG image.
            app.MapGet("/v1/ecard", (HttpContext context) =>
            {
                var kartu = store.Rows("ecard", store.NimOf(context)).FirstOrDefault();
                return kartu == null
                    ? Store.Fail("E-Card belum tersedia", 404)
                    : Results.Bytes(Convert.FromBase64String(kartu["Gambar"].ToString()), "image/png");
            });

            // The caller's student row without the password, with the personal data of "orang".
            app.MapGet("/v1/orang/saya", (HttpContext context) =>
            {
                var nim = store.NimOf(context);
                JsonObject hasil;
                lock (store.Lock)
                {
                    hasil = (JsonObject)store.Table("mahasiswa").OfType<JsonObject>().First(m => m["Nim"]?.ToString() == nim).DeepClone();
                    foreach (var data in store.Rows("orang", nim))
                    {
                        foreach (var field in data.Where(f => f.Key != "Nim"))
                        {
                            hasil[field.Key] = field.Value?.DeepClone();
                        }
                    }
                }
                hasil.Remove("Password");
                return Results.Json(hasil);
            });
        }
    }
}
