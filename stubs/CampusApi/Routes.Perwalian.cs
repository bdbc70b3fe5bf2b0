// Stands in for the campus advising (perwalian) service: the period, the adviser's data, the
// course form and the notice to the adviser.
using System.Text.Json.Nodes;

namespace CampusApi
{
    public static partial class Routes
    {
        static partial void MapPerwalian(WebApplication app, Store store)
        {
            // The caller's row of that semester; its filling period is kept as offsets from today.
            JsonObject Periode(HttpContext context, int semester) =>
                store.Rows("perwalian", store.NimOf(context)).FirstOrDefault(r => (int)r["TahunSemesterId"] == semester);
            DateTime Tanggal(JsonObject periode, string offset) => HariIni.AddDays((int)periode[offset]);
            bool Terbuka(JsonObject periode) => Tanggal(periode, "OffsetMulai") <= HariIni && HariIni <= Tanggal(periode, "OffsetSelesai");
            IEnumerable<JsonObject> Diambil(HttpContext context, int semester) =>
                store.Rows("perwalianMkDiambil", store.NimOf(context)).Where(r => (int)r["TahunSemesterId"] == semester);
            JsonObject Salin(JsonObject row, params string[] keys) =>
                new JsonObject(keys.Select(k => KeyValuePair.Create(k, row[k]?.DeepClone())));
            // Writes are refused outside the caller's filling period.
            IResult Tolak(JsonObject periode) => periode == null ? Store.Fail("Data perwalian tidak ditemukan", 404)
                : Terbuka(periode) ? null : Store.Fail("Masa pengisian perwalian sudah ditutup");

            // The semester whose form is open today, else null.
            app.MapGet("/v1/perwalian/semester", (HttpContext context) =>
                Results.Json(store.Rows("perwalian", store.NimOf(context)).Where(Terbuka)
                    .Select(p => Salin(p, "TahunSemesterId", "TahunAkademik", "GanjilGenap")).FirstOrDefault()));

            app.MapGet("/v1/perwalian/{semester:int}/data-akademik", (HttpContext context, int semester) =>
                Results.Json(Salin(Periode(context, semester), "SemesterMahasiswa", "NamaGelarPembimbingAkademik", "SksMaksimum")));

            app.MapGet("/v1/perwalian/{semester:int}/jadwal", (HttpContext context, int semester) => Results.Json(new JsonObject
            {
                ["TanggalMulai"] = Tanggal(Periode(context, semester), "OffsetMulai"),
                ["TanggalSelesai"] = Tanggal(Periode(context, semester), "OffsetSelesai")
            }));

            app.MapGet("/v1/perwalian/{semester:int}/mata-kuliah", (HttpContext context, int semester) =>
                Results.Json(new JsonArray(Diambil(context, semester).Select(r => (JsonNode)Salin(r,
                    "Id", "KurikulumId", "Kode", "Nama", "Sks", "StatusMataKuliah", "Prasyarat", "IsApproved", "KomentarPembimbing")).ToArray())));

            // jenis: "wajib" or "sc"; the offered courses of that kind not on the form yet.
            app.MapGet("/v1/perwalian/{semester:int}/tersedia/{jenis}", (HttpContext context, int semester, string jenis) =>
            {
                var diambil = Diambil(context, semester).Select(r => (int)r["KurikulumId"]).ToHashSet();
                return Results.Json(new JsonArray(store.Table("perwalianMkTersedia").OfType<JsonObject>()
                    .Where(r => r["Jenis"]?.ToString().ToLower() == jenis && !diambil.Contains((int)r["KurikulumId"]))
                    .Select(r =>
                    {
                        var item = Salin(r, "KurikulumId", "Kode", "Nama", "Sks", "StatusMataKuliah");
                        item["TahunSemesterId"] = semester;
                        return (JsonNode)item;
                    }).ToArray()));
            });

            // Body {KurikulumId}: puts an offered course of that kind on the form.
            app.MapPost("/v1/perwalian/{semester:int}/mata-kuliah/{jenis}", (HttpContext context, int semester, string jenis, JsonObject body) =>
            {
                var kurikulumId = (int?)body?["KurikulumId"];
                var mk = store.Table("perwalianMkTersedia").OfType<JsonObject>()
                    .FirstOrDefault(r => (int)r["KurikulumId"] == kurikulumId && r["Jenis"]?.ToString().ToLower() == jenis);
                if (Tolak(Periode(context, semester)) is IResult tolak)
                {
                    return tolak;
                }
                lock (store.Lock)
                {
                    if (mk == null || Diambil(context, semester).Any(r => (int)r["KurikulumId"] == kurikulumId))
                    {
                        return Store.Fail("Mata kuliah tidak dapat diambil");
                    }
                    var baris = Salin(mk, "KurikulumId", "Kode", "Nama", "Sks", "StatusMataKuliah", "Prasyarat");
                    baris["Id"] = store.NextId("perwalianMkDiambil");
                    baris["Nim"] = store.NimOf(context);
                    baris["TahunSemesterId"] = semester;
                    store.Table("perwalianMkDiambil").Add(baris);
                }
                return Results.Json(new { message = "Mata kuliah ditambahkan" });
            });

            app.MapDelete("/v1/perwalian/mata-kuliah/{id:int}", (HttpContext context, int id) =>
            {
                lock (store.Lock)
                {
                    var baris = store.Rows("perwalianMkDiambil", store.NimOf(context)).FirstOrDefault(r => (int)r["Id"] == id);
                    if (Tolak(baris == null ? null : Periode(context, (int)baris["TahunSemesterId"])) is IResult tolak)
                    {
                        return tolak;
                    }
                    store.Table("perwalianMkDiambil").Remove(baris);
                }
                return Results.Json(new { message = "Mata kuliah dihapus" });
            });

            // Records the notice to the adviser that the form is ready to be checked.
            app.MapPost("/v1/perwalian/{semester:int}/notifikasi", (HttpContext context, int semester) =>
            {
                var periode = Periode(context, semester);
                if (Tolak(periode) is IResult tolak)
                {
                    return tolak;
                }
                lock (store.Lock)
                {
                    store.Table("perwalianNotifikasi").Add(new JsonObject { ["Nim"] = store.NimOf(context), ["TahunSemesterId"] = semester });
                }
                return Results.Json(new { message = "Notifikasi perwalian telah dikirim ke " + periode["NamaGelarPembimbingAkademik"] });
            });
        }
    }
}
