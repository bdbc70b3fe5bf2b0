// Stands in for the campus server's endpoints; each feature maps its own in Routes.<Name>.cs.
namespace CampusApi
{
    public static partial class Routes
    {
        public static void MapAll(WebApplication app, Store store)
        {
            MapAuth(app, store);
            MapJadwal(app, store);
            MapDashboard(app, store);
            MapAkademik(app, store);
            MapPerwalian(app, store);
            MapKrs(app, store);
            MapPembimbingan(app, store);
            MapPengaduan(app, store);
            MapCampus(app, store);
        }

        // Today without a time zone, so dates travel as plain "yyyy-MM-ddT00:00:00".
        private static DateTime HariIni => DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);

        private static DateTime Sekarang => DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);

        // Seed rows keep dates as offsets in days from today, so they stay valid on any date.
        private static DateTime Tanggal(JsonNode row, string offset = "OffsetHari")
        {
            return HariIni.AddDays((int)row[offset]);
        }

        // A copy of the row without the keys given, with its OffsetMulai/OffsetSelesai as TanggalMulai/TanggalSelesai.
        private static JsonObject DenganRentang(JsonObject row, params string[] keys)
        {
            var item = Tanpa(row, keys);
            item["TanggalMulai"] = Tanggal(row, "OffsetMulai");
            item["TanggalSelesai"] = Tanggal(row, "OffsetSelesai");
            return item;
        }

        private static JsonObject Tanpa(JsonObject row, params string[] keys)
        {
            var item = (JsonObject)row.DeepClone();
            foreach (var key in keys)
            {
                item.Remove(key);
            }
            return item;
        }

        private static JsonArray TanpaNim(IEnumerable<JsonObject> rows)
        {
            return Daftar(rows.Select(r => Tanpa(r, "Nim")));
        }

        private static JsonArray Daftar(IEnumerable<JsonNode> items)
        {
            return new JsonArray(items.ToArray());
        }

        private static JsonObject Cari(IEnumerable<JsonObject> rows, string key, int? value)
        {
            return rows.FirstOrDefault(r => (int)r[key] == value);
        }

        // The caller's student row without the password.
        private static JsonObject Mahasiswa(Store store, HttpContext context)
        {
            return Tanpa(store.Rows("mahasiswa", context).First(), "Password");
        }

        // Records the caller's attendance today, with the body's keys given; once a day per schedule item.
        private static IResult CatatPresensi(Store store, HttpContext context, int jadwalId, string jenis, string message,
            JsonObject body, params string[] keys)
        {
            var hariIni = HariIni.ToString("yyyy-MM-dd");
            lock (store.Lock)
            {
                if (store.Rows("presensi", context).Any(p => (int?)p["JadwalId"] == jadwalId && p["Tanggal"]?.ToString() == hariIni))
                {
                    return Store.Fail("Presensi gagal: Anda sudah tercatat hadir hari ini");
                }
                var presensi = new JsonObject
                {
                    ["Nim"] = store.NimOf(context),
                    ["JadwalId"] = jadwalId,
                    ["Tanggal"] = hariIni,
                    ["Status"] = "H",
                    ["Jenis"] = jenis
                };
                foreach (var key in keys)
                {
                    presensi[key] = body[key]?.DeepClone();
                }
                store.Add("presensi", presensi);
            }
            return Store.Answer(message);
        }
    }
}
