// Stands in for the campus schedule service (lectures, exams, semester) and self-attendance.
using System.Text.Json.Nodes;

namespace CampusApi
{
    public static partial class Routes
    {
        static partial void MapJadwal(WebApplication app, Store store)
        {
            // ?tanggal=yyyy-MM-dd: that day's lectures and exams as one Jadwal.
            app.MapGet("/v1/jadwal", (HttpContext context, DateTime? tanggal) =>
            {
                var nim = store.NimOf(context);
                var hari = (tanggal ?? HariIni).Date;
                var nomorHari = hari.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)hari.DayOfWeek;
                var rows = store.Rows("jadwalKuliah", nim).Where(r => (int)r["Hari"] == nomorHari)
                    .Concat(store.Rows("jadwalUjian", nim).Where(r => TanggalUjian(r) == hari));
                return Results.Json(new JsonObject
                {
                    ["Hari"] = nomorHari,
                    ["Tanggal"] = hari,
                    ["ListJadwal"] = DaftarJadwal(rows, hari)
                });
            });

            // This semester's lectures, one Jadwal per weekday (Hari, no Tanggal).
            app.MapGet("/v1/jadwal/kuliah", (HttpContext context) =>
                Results.Json(new JsonArray(store.Rows("jadwalKuliah", store.NimOf(context))
                    .GroupBy(r => (int)r["Hari"]).OrderBy(g => g.Key)
                    .Select(g => (JsonNode)new JsonObject { ["Hari"] = g.Key, ["ListJadwal"] = DaftarJadwal(g, null) })
                    .ToArray())));

            // Exams from today on, one Jadwal per date.
            app.MapGet("/v1/jadwal/ujian", (HttpContext context) =>
                Results.Json(new JsonArray(store.Rows("jadwalUjian", store.NimOf(context))
                    .Where(r => TanggalUjian(r) >= HariIni)
                    .GroupBy(TanggalUjian).OrderBy(g => g.Key)
                    .Select(g => (JsonNode)new JsonObject { ["Tanggal"] = g.Key, ["ListJadwal"] = DaftarJadwal(g, g.Key) })
                    .ToArray())));

            app.MapGet("/v1/jadwal/kalender-ujian", () =>
            {
                var kalender = store.Data["kalenderUjian"];
                return Results.Json(new JsonObject
                {
                    ["Kegiatan"] = kalender?["Kegiatan"]?.ToString(),
                    ["TanggalMulai"] = HariIni.AddDays((int)kalender["OffsetMulai"]),
                    ["TanggalSelesai"] = HariIni.AddDays((int)kalender["OffsetSelesai"])
                });
            });

            app.MapGet("/v1/semester/aktif", () => Results.Json(store.Data["semester"]?.DeepClone()));

            // Body {JadwalId}: records today's self-attendance for the caller's schedule item.
            app.MapPost("/presensi/mandiri", (HttpContext context, JsonObject body) =>
            {
                var nim = store.NimOf(context);
                var jadwalId = (int?)body?["JadwalId"] ?? 0;
                var kuliah = store.Rows("jadwalKuliah", nim).FirstOrDefault(r => (int)r["JadwalId"] == jadwalId);
                var jadwal = kuliah ?? store.Rows("jadwalUjian", nim).FirstOrDefault(r => (int)r["JadwalId"] == jadwalId);
                if (jadwal == null)
                {
                    return Store.Fail("Presensi gagal: jadwal tidak terdaftar untuk Anda");
                }
                if (jadwal["IsPresensiMandiri"]?.GetValue<bool>() != true)
                {
                    return Store.Fail("Presensi gagal: jadwal ini tidak membuka presensi mandiri");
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
                        ["Jenis"] = kuliah != null ? "Kuliah" : "Ujian"
                    });
                }
                return Results.Json(new { message = "Presensi berhasil dicatat" });
            });
        }

        // Today without a time zone, so dates travel as plain "yyyy-MM-ddT00:00:00".
        private static DateTime HariIni => DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);

        // Exam rows keep OffsetHari (days from today), so the seed stays valid on any date.
        private static DateTime TanggalUjian(JsonObject row)
        {
            return HariIni.AddDays((int)row["OffsetHari"]);
        }

        // Schedule rows as JadwalItem JSON, by start time.
        private static JsonArray DaftarJadwal(IEnumerable<JsonObject> rows, DateTime? tanggal)
        {
            return new JsonArray(rows.OrderBy(r => r["JamMulai"]?.ToString()).Select(r =>
            {
                var item = (JsonObject)r.DeepClone();
                item.Remove("Nim");
                item.Remove("Hari");
                item.Remove("OffsetHari");
                if (tanggal.HasValue)
                {
                    item["Tanggal"] = tanggal.Value;
                }
                return (JsonNode)item;
            }).ToArray());
        }
    }
}
