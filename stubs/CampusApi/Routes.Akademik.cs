// Stands in for the campus academic service: grades, attendance, fees and scanned attendance.
namespace CampusApi
{
    public static partial class Routes
    {
        private static void MapAkademik(WebApplication app, Store store)
        {
            app.MapGet("/v1/nilai", (HttpContext context) =>
                Results.Json(TanpaNim(store.Rows("nilai", context).OrderBy(r => (int)r["TahunSemesterId"]))));

            app.MapGet("/v1/nilai/indeks-prestasi", (HttpContext context) => Results.Json(TanpaNim(store.Rows("indeksPrestasi", context))));

            app.MapGet("/v1/nilai/kumulatif", (HttpContext context) =>
            {
                var ip = store.Rows("indeksPrestasi", context).OrderBy(r => (int)r["TahunSemesterId"]).ToList();
                return Results.Json(new JsonObject
                {
                    ["Ipk"] = (double?)ip.LastOrDefault()?["Ipk"] ?? 0,
                    ["JumlahSks"] = ip.Sum(r => (int)r["JumlahSks"])
                });
            });

            // One KehadiranKuliah per class of this semester that has meetings: those recorded by
            // the lecturer and those taken by scan or self-attendance.
            app.MapGet("/v1/kehadiran", (HttpContext context) =>
            {
                var pertemuan = store.Rows("kehadiran", context)
                    .Select(k => (JadwalId: (int)k["JadwalId"], Tanggal: k["Tanggal"].ToString(), Kehadiran: k["Kehadiran"].ToString()))
                    .Concat(Presensi(store, context, "Kuliah").Select(p => (JadwalId: (int)p["JadwalId"], Tanggal: p["Tanggal"].ToString(), Kehadiran: p["Status"].ToString())))
                    .ToList();
                var kelas = store.Rows("jadwalKuliah", context).Select(j => new JsonObject
                {
                    ["KodeMk"] = j["KodeMK"]?.ToString(),
                    ["NamaMk"] = j["NamaMK"]?.ToString(),
                    ["JenisKelas"] = j["TipeKelas"]?.ToString(),
                    ["KelasParalel"] = j["KelasParalel"]?.ToString(),
                    ["ListKehadiran"] = Daftar(pertemuan.Where(p => p.JadwalId == (int)j["JadwalId"]).OrderBy(p => p.Tanggal)
                        .Select(p => new JsonObject { ["Tanggal"] = p.Tanggal, ["Kehadiran"] = p.Kehadiran }))
                });
                return Results.Json(Daftar(kelas.Where(k => k["ListKehadiran"].AsArray().Count > 0)));
            });

            app.MapGet("/v1/kehadiran/ujian", (HttpContext context) =>
            {
                var ujian = store.Rows("jadwalUjian", context);
                var presensi = Presensi(store, context, "Ujian").Select(p =>
                {
                    var u = ujian.First(u => (int)u["JadwalId"] == (int)p["JadwalId"]);
                    return new JsonObject
                    {
                        ["KodeMk"] = u["KodeMK"]?.ToString(),
                        ["NamaMk"] = u["NamaMK"]?.ToString(),
                        ["TipeUjian"] = u["TipeKelas"]?.ToString(),
                        ["Tanggal"] = p["Tanggal"]?.ToString(),
                        ["Kehadiran"] = p["Status"]?.ToString()
                    };
                });
                return Results.Json(TanpaNim(store.Rows("kehadiranUjian", context).Concat(presensi).OrderBy(r => r["Tanggal"]?.ToString())));
            });

            app.MapGet("/v1/spp", (HttpContext context) =>
                Results.Json(store.Data["spp"]?[store.NimOf(context)]?.DeepClone()
                    ?? new JsonObject { ["ListTagihan"] = new JsonArray(), ["ListPembayaranLama"] = new JsonArray() }));

            // The code shown in class names its schedule item.
            app.MapPost("/presensi/scan", (HttpContext context, JsonObject body) =>
            {
                var kode = store.All("presensiKode").FirstOrDefault(k => k["Kode"]?.ToString() == body?["Kode"]?.ToString());
                if (kode == null)
                {
                    return Store.Fail("Presensi gagal: kode presensi tidak dikenali");
                }
                var jadwalId = (int)kode["JadwalId"];
                var kelas = Cari(store.Rows("jadwalKuliah", context), "JadwalId", jadwalId);
                if (kelas == null)
                {
                    return Store.Fail("Presensi gagal: Anda tidak terdaftar di kelas ini");
                }
                return CatatPresensi(store, context, jadwalId, "Kuliah", $"Presensi {kelas["NamaMK"]} berhasil dicatat",
                    body, "Latitude", "Longitude", "DeviceId");
            });
        }

        private static IEnumerable<JsonObject> Presensi(Store store, HttpContext context, string jenis)
        {
            return store.Rows("presensi", context).Where(p => p["Jenis"]?.ToString() == jenis);
        }
    }
}
