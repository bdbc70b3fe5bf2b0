// Stands in for the campus adviser service: a student's advisers and the messages with each.
using System.Text.Json.Nodes;

namespace CampusApi
{
    public static partial class Routes
    {
        static partial void MapPembimbingan(WebApplication app, Store store)
        {
            // The caller's advisers as PembimbingItem JSON.
            app.MapGet("/v1/pembimbingan", (HttpContext context) =>
                Results.Json(new JsonArray(store.Rows("pembimbing", store.NimOf(context)).Select(BarisBimbingan).ToArray())));

            // The messages between the caller and one of their advisers, oldest first.
            app.MapGet("/v1/pembimbingan/{pegawaiId:int}/pesan", (HttpContext context, int pegawaiId) =>
                Results.Json(new JsonArray(store.Rows("pesan", store.NimOf(context)).Where(p => (int)p["PegawaiId"] == pegawaiId)
                    .OrderBy(p => (DateTime)p["Waktu"]).Select(BarisBimbingan).ToArray())));

            // Body {Isi}: a message from the caller to the adviser; answers the stored message.
            app.MapPost("/v1/pembimbingan/{pegawaiId:int}/pesan", (HttpContext context, int pegawaiId, JsonObject body) =>
            {
                var nim = store.NimOf(context);
                var isi = body?["Isi"]?.ToString();
                if (string.IsNullOrWhiteSpace(isi))
                {
                    return Store.Fail("Pesan kosong");
                }
                if (!store.Rows("pembimbing", nim).Any(p => (int)p["PegawaiId"] == pegawaiId))
                {
                    return Store.Fail("Dosen ini bukan pembimbing Anda");
                }

                var pesan = new JsonObject
                {
                    ["Nim"] = nim,
                    ["PegawaiId"] = pegawaiId,
                    ["Isi"] = isi,
                    ["Waktu"] = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified),
                    ["IsDariMahasiswa"] = true
                };
                lock (store.Lock)
                {
                    pesan["Id"] = store.NextId("pesan");
                    store.Table("pesan").Add(pesan);
                }
                return Results.Json(BarisBimbingan(pesan));
            });
        }

        private static JsonNode BarisBimbingan(JsonObject row)
        {
            var item = (JsonObject)row.DeepClone();
            item.Remove("Nim");
            return item;
        }
    }
}
