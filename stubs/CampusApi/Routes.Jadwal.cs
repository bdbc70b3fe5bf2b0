// Stands in for the campus schedule service (lectures, exams, semester) and self-attendance.
namespace CampusApi
{
    public static partial class Routes
    {
        private static void MapJadwal(WebApplication app, Store store)
        {
            // ?tanggal=yyyy-MM-dd: that day's lectures and exams as one Jadwal.
            app.MapGet("/v1/jadwal", (HttpContext context, DateTime? tanggal) =>
            {
                var hari = (tanggal ?? HariIni).Date;
                var nomorHari = hari.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)hari.DayOfWeek;
                var rows = store.Rows("jadwalKuliah", context).Where(r => (int)r["Hari"] == nomorHari)
                    .Concat(store.Rows("jadwalUjian", context).Where(r => Tanggal(r) == hari));
                return Results.Json(new JsonObject
                {
                    ["Hari"] = nomorHari,
                    ["Tanggal"] = hari,
                    ["ListJadwal"] = DaftarJadwal(rows, hari)
                });
            });

            app.MapGet("/v1/jadwal/kuliah", (HttpContext context) =>
                Results.Json(Daftar(store.Rows("jadwalKuliah", context).GroupBy(r => (int)r["Hari"]).OrderBy(g => g.Key)
                    .Select(g => new JsonObject { ["Hari"] = g.Key, ["ListJadwal"] = DaftarJadwal(g, null) }))));

            app.MapGet("/v1/jadwal/ujian", (HttpContext context) =>
                Results.Json(Daftar(store.Rows("jadwalUjian", context).Where(r => Tanggal(r) >= HariIni).GroupBy(r => Tanggal(r)).OrderBy(g => g.Key)
                    .Select(g => new JsonObject { ["Tanggal"] = g.Key, ["ListJadwal"] = DaftarJadwal(g, g.Key) }))));

            app.MapGet("/v1/jadwal/kalender-ujian", () =>
                Results.Json(DenganRentang(store.Data["kalenderUjian"].AsObject(), "OffsetMulai", "OffsetSelesai")));

            app.MapGet("/v1/semester/aktif", () => Results.Json(store.Data["semester"]?.DeepClone()));

            app.MapPost("/presensi/mandiri", (HttpContext context, JsonObject body) =>
            {
                var jadwalId = (int?)body?["JadwalId"] ?? 0;
                var kuliah = Cari(store.Rows("jadwalKuliah", context), "JadwalId", jadwalId);
                var jadwal = kuliah ?? Cari(store.Rows("jadwalUjian", context), "JadwalId", jadwalId);
                if (jadwal == null)
                {
                    return Store.Fail("Presensi gagal: jadwal tidak terdaftar untuk Anda");
                }
                if (jadwal["IsPresensiMandiri"]?.GetValue<bool>() != true)
                {
                    return Store.Fail("Presensi gagal: jadwal ini tidak membuka presensi mandiri");
                }
                return CatatPresensi(store, context, jadwalId, kuliah != null ? "Kuliah" : "Ujian", "Presensi berhasil dicatat", body);
            });
        }

        private static JsonArray DaftarJadwal(IEnumerable<JsonObject> rows, DateTime? tanggal)
        {
            return Daftar(rows.OrderBy(r => r["JamMulai"]?.ToString()).Select(r =>
            {
                var item = Tanpa(r, "Nim", "Hari", "OffsetHari");
                if (tanggal.HasValue)
                {
                    item["Tanggal"] = tanggal.Value;
                }
                return item;
            }));
        }
    }
}
