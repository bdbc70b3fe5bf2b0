// Stands in for the campus announcements and the e-learning (Moodle) assignments and quizzes.
namespace CampusApi
{
    public static partial class Routes
    {
        private static void MapDashboard(WebApplication app, Store store)
        {
            app.MapGet("/v1/pengumuman", (int? top) =>
                Results.Json(Daftar(store.All("pengumuman").OrderByDescending(r => (int)r["OffsetHari"]).Take(top ?? int.MaxValue)
                    .Select(r => Pengumuman(r, "Isi")))));

            app.MapGet("/v1/pengumuman/{id:int}", (int id) =>
            {
                var row = Cari(store.All("pengumuman"), "Id", id);
                return row == null ? Store.Fail("Pengumuman tidak ditemukan", 404) : Results.Json(Pengumuman(row));
            });

            MapCourseItems(app, store, "tugas");
            MapCourseItems(app, store, "quiz");
        }

        // ?tanggal=yyyy-MM-dd: the caller's items due that day; ?mulai=yyyy-MM-dd: due that day or later.
        private static void MapCourseItems(WebApplication app, Store store, string table)
        {
            app.MapGet("/v1/elearning/" + table, (HttpContext context, DateTime? tanggal, DateTime? mulai) =>
                Results.Json(Daftar(store.Rows(table, context)
                    .Select(r => (Row: r, Deadline: Tanggal(r).Add(TimeSpan.Parse(r["Jam"].ToString()))))
                    .Where(x => tanggal.HasValue ? x.Deadline.Date == tanggal.Value.Date : x.Deadline.Date >= (mulai ?? HariIni).Date)
                    .OrderBy(x => x.Deadline)
                    .Select(x =>
                    {
                        var item = Tanpa(x.Row, "Nim", "OffsetHari", "Jam");
                        item["Deadline"] = x.Deadline;
                        return item;
                    }))));
        }

        private static JsonObject Pengumuman(JsonObject row, params string[] keys)
        {
            var item = Tanpa(row, [.. keys, "OffsetHari"]);
            item["Tanggal"] = Tanggal(row);
            return item;
        }
    }
}
