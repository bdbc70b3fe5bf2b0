// Stands in for the campus advising (perwalian) service: the period, the adviser's data, the
// course form and the notice to the adviser.
namespace CampusApi
{
    public static partial class Routes
    {
        private static void MapPerwalian(WebApplication app, Store store)
        {
            JsonObject Periode(HttpContext context, int semester) => Cari(store.Rows("perwalian", context), "TahunSemesterId", semester);
            bool Terbuka(JsonObject periode) => Tanggal(periode, "OffsetMulai") <= HariIni && HariIni <= Tanggal(periode, "OffsetSelesai");
            IEnumerable<JsonObject> Diambil(HttpContext context, int semester) =>
                store.Rows("perwalianMkDiambil", context).Where(r => (int)r["TahunSemesterId"] == semester);
            IEnumerable<JsonObject> Tersedia(string jenis) => store.All("perwalianMkTersedia").Where(r => r["Jenis"]?.ToString().ToLower() == jenis);
            JsonObject Salin(JsonObject row, params string[] keys) =>
                new JsonObject(keys.Select(k => KeyValuePair.Create(k, row[k]?.DeepClone())));
            IResult Tolak(JsonObject periode) => periode == null ? Store.Fail("Data perwalian tidak ditemukan", 404)
                : Terbuka(periode) ? null : Store.Fail("Masa pengisian perwalian sudah ditutup");

            // The semester whose form is open today, else null.
            app.MapGet("/v1/perwalian/semester", (HttpContext context) =>
                Results.Json(store.Rows("perwalian", context).Where(Terbuka)
                    .Select(p => Salin(p, "TahunSemesterId", "TahunAkademik", "GanjilGenap")).FirstOrDefault()));

            app.MapGet("/v1/perwalian/{semester:int}/data-akademik", (HttpContext context, int semester) =>
                Results.Json(Salin(Periode(context, semester), "SemesterMahasiswa", "NamaGelarPembimbingAkademik", "SksMaksimum")));

            app.MapGet("/v1/perwalian/{semester:int}/jadwal", (HttpContext context, int semester) =>
                Results.Json(Salin(DenganRentang(Periode(context, semester)), "TanggalMulai", "TanggalSelesai")));

            app.MapGet("/v1/perwalian/{semester:int}/mata-kuliah", (HttpContext context, int semester) =>
                Results.Json(Daftar(Diambil(context, semester).Select(r => Salin(r,
                    "Id", "KurikulumId", "Kode", "Nama", "Sks", "StatusMataKuliah", "Prasyarat", "IsApproved", "KomentarPembimbing")))));

            // jenis: "wajib" or "sc"; the offered courses of that kind not on the form yet.
            app.MapGet("/v1/perwalian/{semester:int}/tersedia/{jenis}", (HttpContext context, int semester, string jenis) =>
            {
                var diambil = Diambil(context, semester).Select(r => (int)r["KurikulumId"]).ToHashSet();
                return Results.Json(Daftar(Tersedia(jenis).Where(r => !diambil.Contains((int)r["KurikulumId"])).Select(r =>
                {
                    var item = Salin(r, "KurikulumId", "Kode", "Nama", "Sks", "StatusMataKuliah");
                    item["TahunSemesterId"] = semester;
                    return item;
                })));
            });

            app.MapPost("/v1/perwalian/{semester:int}/mata-kuliah/{jenis}", (HttpContext context, int semester, string jenis, JsonObject body) =>
            {
                var kurikulumId = (int?)body?["KurikulumId"];
                var mk = Cari(Tersedia(jenis), "KurikulumId", kurikulumId);
                if (Tolak(Periode(context, semester)) is IResult tolak)
                {
                    return tolak;
                }
                lock (store.Lock)
                {
                    if (mk == null || Cari(Diambil(context, semester), "KurikulumId", kurikulumId) != null)
                    {
                        return Store.Fail("Mata kuliah tidak dapat diambil");
                    }
                    var baris = Salin(mk, "KurikulumId", "Kode", "Nama", "Sks", "StatusMataKuliah", "Prasyarat");
                    baris["Nim"] = store.NimOf(context);
                    baris["TahunSemesterId"] = semester;
                    store.Add("perwalianMkDiambil", baris);
                }
                return Store.Answer("Mata kuliah ditambahkan");
            });

            app.MapDelete("/v1/perwalian/mata-kuliah/{id:int}", (HttpContext context, int id) =>
            {
                lock (store.Lock)
                {
                    var baris = Cari(store.Rows("perwalianMkDiambil", context), "Id", id);
                    if (Tolak(baris == null ? null : Periode(context, (int)baris["TahunSemesterId"])) is IResult tolak)
                    {
                        return tolak;
                    }
                    store.Table("perwalianMkDiambil").Remove(baris);
                }
                return Store.Answer("Mata kuliah dihapus");
            });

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
                return Store.Answer("Notifikasi perwalian telah dikirim ke " + periode["NamaGelarPembimbingAkademik"]);
            });
        }
    }
}
