// Stands in for the campus complaint desk: a student's tickets, their replies and their status.
namespace CampusApi
{
    public static partial class Routes
    {
        private static void MapPengaduan(WebApplication app, Store store)
        {
            app.MapGet("/v1/pengaduan", (HttpContext context) =>
                Results.Json(Daftar(store.Rows("tiket", context).OrderByDescending(t => (DateTime)t["Tanggal"]).Select(t => Tiket(store, t)))));

            app.MapGet("/v1/pengaduan/{id:int}", (HttpContext context, int id) =>
            {
                var tiket = Cari(store.Rows("tiket", context), "Id", id);
                if (tiket == null)
                {
                    return Store.Fail("Pengaduan tidak ditemukan", 404);
                }
                var detail = Tiket(store, tiket);
                detail["ListTanggapan"] = Daftar(Tanggapan(store, id).OrderBy(t => (DateTime)t["Tanggal"]).Select(t => t.DeepClone()));
                return Results.Json(detail);
            });

            app.MapPost("/v1/pengaduan", (HttpContext context, JsonObject body) =>
            {
                var subjek = body?["Subjek"]?.ToString();
                var deskripsi = body?["Deskripsi"]?.ToString();
                if (string.IsNullOrWhiteSpace(subjek) || string.IsNullOrWhiteSpace(deskripsi))
                {
                    return Store.Fail("Subjek dan deskripsi pengaduan harus diisi");
                }
                store.Add("tiket", new JsonObject
                {
                    ["Nim"] = store.NimOf(context),
                    ["Subjek"] = subjek,
                    ["Deskripsi"] = deskripsi,
                    ["Tanggal"] = Sekarang,
                    ["Status"] = "Baru"
                });
                return Store.Answer("Pengaduan terkirim");
            });

            app.MapPost("/v1/pengaduan/{id:int}/tanggapan", (HttpContext context, int id, JsonObject body) =>
            {
                var tiket = Cari(store.Rows("tiket", context), "Id", id);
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
                store.Add("tanggapan", new JsonObject
                {
                    ["TiketId"] = id,
                    ["Nama"] = Mahasiswa(store, context)["Nama"]?.ToString(),
                    ["Isi"] = isi,
                    ["Tanggal"] = Sekarang
                });
                return Store.Answer("Tanggapan terkirim");
            });

            app.MapPost("/v1/pengaduan/{id:int}/selesai", (HttpContext context, int id) =>
            {
                var tiket = Cari(store.Rows("tiket", context), "Id", id);
                if (tiket == null)
                {
                    return Store.Fail("Pengaduan tidak ditemukan", 404);
                }
                lock (store.Lock)
                {
                    tiket["Status"] = "Selesai";
                }
                return Store.Answer("Pengaduan selesai");
            });
        }

        private static IEnumerable<JsonObject> Tanggapan(Store store, int tiketId)
        {
            return store.All("tanggapan").Where(t => (int)t["TiketId"] == tiketId);
        }

        private static JsonObject Tiket(Store store, JsonObject row)
        {
            var tiket = Tanpa(row, "Nim");
            tiket["JumlahTanggapan"] = Tanggapan(store, (int)row["Id"]).Count();
            return tiket;
        }
    }
}
