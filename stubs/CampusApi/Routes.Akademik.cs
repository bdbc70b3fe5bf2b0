// Stands in for the campus academic service: grades, attendance, fees and scanned attendance.
using System.Text.Json.Nodes;

namespace CampusApi
{
    public static partial class Routes
    {
        static partial void MapAkademik(WebApplication app, Store store)
        {
            // One Nilai per semester, oldest first.
            app.MapGet("/v1/nilai", (HttpContext context) =>
                Results.Json(TanpaNim(store.Rows("nilai", store.NimOf(context)).OrderBy(r => (int)r["TahunSemesterId"]))));

            app.MapGet("/v1/nilai/indeks-prestasi", (HttpContext context) =>
                Results.Json(TanpaNim(store.Rows("indeksPrestasi", store.NimOf(context)))));

            // The transcript totals: the latest semester's IPK and the SKS of every semester.
            app.MapGet("/v1/nilai/kumulatif", (HttpContext context) =>
            {
                var ip = store.Rows("indeksPrestasi", store.NimOf(context)).OrderBy(r => (int)r["TahunSemesterId"]).ToList();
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
                var nim = store.NimOf(context);
                var pertemuan = store.Rows("kehadiran", nim)
                    .Select(k => (JadwalId: (int)k["JadwalId"], Tanggal: k["Tanggal"].ToString(), Kehadiran: k["Kehadiran"].ToString()))
                    .Concat(Presensi(store, nim, "Kuliah").Select(p => (JadwalId: (int)p["JadwalId"], Tanggal: p["Tanggal"].ToString(), Kehadiran: p["Status"].ToString())))
                    .ToList();
                var kelas = store.Rows("jadwalKuliah", nim).Select(j => new JsonObject
                {
                    ["KodeMk"] = j["KodeMK"]?.ToString(),
                    ["NamaMk"] = j["NamaMK"]?.ToString(),
                    ["JenisKelas"] = j["TipeKelas"]?.ToString(),
                    ["KelasParalel"] = j["KelasParalel"]?.ToString(),
                    ["ListKehadiran"] = new JsonArray(pertemuan.Where(p => p.JadwalId == (int)j["JadwalId"]).OrderBy(p => p.Tanggal)
                        .Select((p, i) => (JsonNode)new JsonObject { ["Pertemuan"] = i + 1, ["Tanggal"] = p.Tanggal, ["Kehadiran"] = p.Kehadiran })
                        .ToArray())
                });
                return Results.Json(new JsonArray(kelas.Where(k => k["ListKehadiran"].AsArray().Count > 0).ToArray<JsonNode>()));
            });

            // Exam attendance: the recorded exams and those taken by self-attendance.
            app.MapGet("/v1/kehadiran/ujian", (HttpContext context) =>
            {
                var nim = store.NimOf(context);
                var ujian = store.Rows("jadwalUjian", nim);
                var presensi = Presensi(store, nim, "Ujian").Select(p =>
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
                return Results.Json(TanpaNim(store.Rows("kehadiranUjian", nim).Concat(presensi).OrderBy(r => r["Tanggal"]?.ToString())));
            });

            // The BiayaPendidikan of the student: bill lines and old payments.
            app.MapGet("/v1/spp", (HttpContext context) =>
                Results.Json(store.Data["spp"]?[store.NimOf(context)]?.DeepClone()
                    ?? new JsonObject { ["ListTagihan"] = new JsonArray(), ["ListPembayaranLama"] = new JsonArray() }));

            // Body {Kode, Latitude, Longitude, DeviceId}: the code shown in class names its
            // schedule item; records the caller's attendance for today.
            app.MapPost("/presensi/scan", (HttpContext context, JsonObject body) =>
            {
                var nim = store.NimOf(context);
                var kode = store.Table("presensiKode").OfType<JsonObject>()
                    .FirstOrDefault(k => k["Kode"]?.ToString() == body?["Kode"]?.ToString());
                if (kode == null)
                {
                    return Store.Fail("Presensi gagal: kode presensi tidak dikenali");
                }
                var jadwalId = (int)kode["JadwalId"];
                var kelas = store.Rows("jadwalKuliah", nim).FirstOrDefault(r => (int)r["JadwalId"] == jadwalId);
                if (kelas == null)
                {
                    return Store.Fail("Presensi gagal: Anda tidak terdaftar di kelas ini");
                }

                var hariIni = HariIni.ToString("yyyy-MM-dd");
                lock (store.Lock)
                {
                    if (store.Rows("presensi", nim).Any(p => (int?)p["JadwalId"] == jadwalId && p["Tanggal"]?.ToString() == hariIni))
                    {
                        return Store.Fail("Presensi gagal: Anda sudah tercatat hadir hari ini");
                    }
                    store.Table("presensi").Add(new JsonObject
                    {
                        ["Id"] = store.NextId("presensi"),
                        ["Nim"] = nim,
                        ["JadwalId"] = jadwalId,
                        ["Tanggal"] = hariIni,
                        ["Status"] = "H",
                        ["Jenis"] = "Kuliah",
                        ["Latitude"] = body["Latitude"]?.DeepClone(),
                        ["Longitude"] = body["Longitude"]?.DeepClone(),
                        ["DeviceId"] = body["DeviceId"]?.ToString()
                    });
                }
                return Results.Json(new { message = $"Presensi {kelas["NamaMK"]} berhasil dicatat" });
            });
        }

        private static IEnumerable<JsonObject> Presensi(Store store, string nim, string jenis)
        {
            return store.Rows("presensi", nim).Where(p => p["Jenis"]?.ToString() == jenis);
        }

        // Rows as the app gets them, without the owner column.
        private static JsonArray TanpaNim(IEnumerable<JsonObject> rows)
        {
            return new JsonArray(rows.Select(r =>
            {
                var item = (JsonObject)r.DeepClone();
                item.Remove("Nim");
                return (JsonNode)item;
            }).ToArray());
        }
    }
}
