// Stands in for the campus complaint desk: a student's tickets, their replies and their status.
using System.Text.Json.Nodes;

namespace CampusApi
{
    public static partial class Routes
    {
        static partial void MapPengaduan(WebApplication app, Store store)
        {
            // The caller's tickets as Tiket JSON, newest first.
            app.MapGet("/v1/pengaduan", (HttpContext context) =>
                Results.Json(new JsonArray(store.Rows("tiket", store.NimOf(context))
                    .OrderByDescending(t => (DateTime)t["Tanggal"]).Select(t => TiketJson(store, t)).ToArray())));

            // One ticket as TiketDetail JSON with its replies, oldest first.
            app.MapGet("/v1/pengaduan/{id:int}", (HttpContext context, int id) =>
            {
                var tiket = TiketMilik(store, context, id);
                if (tiket == null)
                {
                    return Store.Fail("Pengaduan tidak ditemukan", 404);
                }
                var detail = TiketJson(store, tiket);
                detail["ListTanggapan"] = new JsonArray(TanggapanTiket(store, id).OrderBy(t => (DateTime)t["Tanggal"])
                    .Select(t => (JsonNode)t.DeepClone()).ToArray());
                return Results.Json(detail);
            });

            // Body {Subjek, Deskripsi}: a new ticket of the caller, status Baru.
            app.MapPost("/v1/pengaduan", (HttpContext context, JsonObject body) =>
            {
                var subjek = body?["Subjek"]?.ToString();
                var deskripsi = body?["Deskripsi"]?.ToString();
                if (string.IsNullOrWhiteSpace(subjek) || string.IsNullOrWhiteSpace(deskripsi))
                {
                    return Store.Fail("Subjek dan deskripsi pengaduan harus diisi");
                }
                lock (store.Lock)
                {
                    store.Table("tiket").Add(new JsonObject
                    {
                        ["Id"] = store.NextId("tiket"),
                        ["Nim"] = store.NimOf(context),
                        ["Subjek"] = subjek,
                        ["Deskripsi"] = deskripsi,
                        ["Tanggal"] = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified),
                        ["Status"] = "Baru"
                    });
                }
                return Results.Json(new { message = "Pengaduan terkirim" });
            });

            // Body {Isi}: the caller's reply on their open ticket, under their name.
            app.MapPost("/v1/pengaduan/{id:int}/tanggapan", (HttpContext context, int id, JsonObject body) =>
            {
                var tiket = TiketMilik(store, context, id);
                var isi = body?["Isi"]?.ToString();
                if (tiket == null)
                {
                    return Store.Fail("Pengaduan tidak ditemukan", 404);
                }
                if (tiket["Status"]?.ToString() == "Selesai")
                {
                    return Store.Fail("Pengaduan sudah selesai");
                }
                if (string.IsNullOrWhiteSpace(isi))
                {
                    return Store.Fail("Tanggapan kosong");
                }
                var nama = store.Table("mahasiswa").OfType<JsonObject>()
                    .First(m => m["Nim"]?.ToString() == tiket["Nim"]?.ToString())["Nama"]?.ToString();
                lock (store.Lock)
                {
                    store.Table("tanggapan").Add(new JsonObject
                    {
                        ["Id"] = store.NextId("tanggapan"),
                        ["TiketId"] = id,
                        ["Nama"] = nama,
                        ["Isi"] = isi,
                        ["Tanggal"] = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified)
                    });
                }
                return Results.Json(new { message = "Tanggapan terkirim" });
            });

            app.MapPost("/v1/pengaduan/{id:int}/selesai", (HttpContext context, int id) =>
            {
                var tiket = TiketMilik(store, context, id);
                if (tiket == null)
                {
                    return Store.Fail("Pengaduan tidak ditemukan", 404);
                }
                lock (store.Lock)
                {
                    tiket["Status"] = "Selesai";
                }
                return Results.Json(new { message = "Pengaduan selesai" });
            });
        }

        private static JsonObject TiketMilik(Store store, HttpContext context, int id)
        {
            return store.Rows("tiket", store.NimOf(context)).FirstOrDefault(t => (int)t["Id"] == id);
        }

        private static List<JsonObject> TanggapanTiket(Store store, int tiketId)
        {
            lock (store.Lock)
            {
                return store.Table("tanggapan").OfType<JsonObject>().Where(t => (int)t["TiketId"] == tiketId).ToList();
            }
        }

        // A ticket row as Tiket JSON: without Nim, with JumlahTanggapan.
        private static JsonObject TiketJson(Store store, JsonObject row)
        {
            var tiket = (JsonObject)row.DeepClone();
            tiket.Remove("Nim");
            tiket["JumlahTanggapan"] = TanggapanTiket(store, (int)row["Id"]).Count;
            return tiket;
        }
    }
}
