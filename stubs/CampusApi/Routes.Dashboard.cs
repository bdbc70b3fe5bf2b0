// Stands in for the campus announcements and the e-learning (Moodle) assignments and quizzes.
using System.Text.Json.Nodes;

namespace CampusApi
{
    public static partial class Routes
    {
        static partial void MapDashboard(WebApplication app, Store store)
        {
            // Newest first, without Isi; ?top=n keeps the n newest.
            app.MapGet("/v1/pengumuman", (int? top) =>
            {
                var rows = Semua(store, "pengumuman").OrderByDescending(r => (int)r["OffsetHari"]).Take(top ?? int.MaxValue);
                return Results.Json(new JsonArray(rows.Select(r => (JsonNode)Pengumuman(r, false)).ToArray()));
            });

            app.MapGet("/v1/pengumuman/{id:int}", (int id) =>
            {
                var row = Semua(store, "pengumuman").FirstOrDefault(r => (int)r["Id"] == id);
                return row == null ? Store.Fail("Pengumuman tidak ditemukan", 404) : Results.Json(Pengumuman(row, true));
            });

            MapCourseItems(app, store, "tugas");
            MapCourseItems(app, store, "quiz");
        }

        // ?tanggal=yyyy-MM-dd: the caller's items due that day; ?mulai=yyyy-MM-dd: due that day or later.
        private static void MapCourseItems(WebApplication app, Store store, string table)
        {
            app.MapGet("/v1/elearning/" + table, (HttpContext context, DateTime? tanggal, DateTime? mulai) =>
            {
                var rows = store.Rows(table, store.NimOf(context))
                    .Select(r => (Row: r, Deadline: HariIni.AddDays((int)r["OffsetHari"]).Add(TimeSpan.Parse(r["Jam"].ToString()))))
                    .Where(x => tanggal.HasValue ? x.Deadline.Date == tanggal.Value.Date : x.Deadline.Date >= (mulai ?? HariIni).Date)
                    .OrderBy(x => x.Deadline)
                    .Select(x =>
                    {
                        var item = (JsonObject)x.Row.DeepClone();
                        item.Remove("Nim");
                        item.Remove("OffsetHari");
                        item.Remove("Jam");
                        item["Deadline"] = x.Deadline;
                        return (JsonNode)item;
                    });
                return Results.Json(new JsonArray(rows.ToArray()));
            });
        }

        private static List<JsonObject> Semua(Store store, string table)
        {
            lock (store.Lock)
            {
                return store.Table(table).OfType<JsonObject>().ToList();
            }
        }

        // Announcement rows keep OffsetHari (days from today), so they stay recent on any date.
        private static JsonObject Pengumuman(JsonObject row, bool lengkap)
        {
            var item = new JsonObject
            {
                ["Id"] = (int)row["Id"],
                ["Judul"] = row["Judul"]?.ToString(),
                ["Tanggal"] = HariIni.AddDays((int)row["OffsetHari"])
            };
            if (lengkap)
            {
                item["Isi"] = row["Isi"]?.ToString();
            }
            return item;
        }
    }
}
