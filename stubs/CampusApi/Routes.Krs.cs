// Stands in for the campus KRS service: announcement, student and block, offers, classes with
// their capacity, and the student's chosen courses.
using System.Text.Json.Nodes;

namespace CampusApi
{
    public static partial class Routes
    {
        static partial void MapKrs(WebApplication app, Store store)
        {
            var krs = store.Data["krs"].AsObject();
            // The caller's KRS row; a student without one has nothing set and no block.
            JsonObject Status(HttpContext context) => store.Rows("krsMahasiswa", store.NimOf(context)).FirstOrDefault() ?? new JsonObject();
            JsonObject Mk(int? kurikulumId) => store.Table("krsPenawaran").OfType<JsonObject>().FirstOrDefault(r => (int)r["KurikulumId"] == kurikulumId);
            IEnumerable<JsonObject> Kelas(int? kurikulumId, string kelasParalel) => store.Table("krsKelas").OfType<JsonObject>()
                .Where(r => (int)r["KurikulumId"] == kurikulumId && (kelasParalel == null || r["KelasParalel"]?.ToString() == kelasParalel));
            // A row with its course's fields added and the keys the app does not read removed.
            JsonNode DenganMk(JsonObject row, params string[] keys)
            {
                var item = (JsonObject)row.DeepClone();
                item.Remove("Nim");
                item.Remove("Jenis");
                item.Remove("Kapasitas");
                foreach (var key in keys)
                {
                    item[key] = Mk((int)row["KurikulumId"])[key]?.DeepClone();
                }
                return item;
            }
            IEnumerable<JsonObject> Dipilih(HttpContext context) => store.Rows("krsDipilih", store.NimOf(context));
            JsonArray Tawaran(HttpContext context, string jenis) => new JsonArray(store.Table("krsPenawaran").OfType<JsonObject>()
                .Where(r => r["Jenis"]?.ToString() == jenis && Dipilih(context).All(d => (int)d["KurikulumId"] != (int)r["KurikulumId"]))
                .Select(r => DenganMk(r)).ToArray());
            // Refuses putting the caller (row id, or null for a new one) in the body's class when
            // blocked, or the class is not offered or full; null when allowed.
            IResult Tolak(HttpContext context, JsonObject body, int? id)
            {
                var kurikulumId = (int?)body["KurikulumId"];
                var kelasParalel = body["KelasParalel"]?.ToString();
                var mk = Mk(kurikulumId);
                var kelas = Kelas(kurikulumId, kelasParalel).FirstOrDefault();
                if (Status(context)["IsBlokir"]?.GetValue<bool>() == true)
                {
                    return Store.Fail("KRS Anda diblokir: " + Status(context)["KeteranganBlokir"]);
                }
                if (mk == null || kelas == null || (id == null && Dipilih(context).Any(d => (int)d["KurikulumId"] == kurikulumId)))
                {
                    return Store.Fail("Kelas tidak dapat dipilih");
                }
                var peserta = store.Table("krsDipilih").OfType<JsonObject>()
                    .Count(r => (int)r["KurikulumId"] == kurikulumId && r["KelasParalel"]?.ToString() == kelasParalel && (int)r["Id"] != id);
                return peserta < (int)kelas["Kapasitas"] ? null : Store.Fail($"Kelas {kelasParalel} {mk["Kode"]} {mk["Nama"]} sudah penuh");
            }
            JsonObject Baris(HttpContext context, JsonObject body, int id)
            {
                var baris = (JsonObject)body.DeepClone();
                baris["Id"] = id;
                baris["Nim"] = store.NimOf(context);
                return baris;
            }

            app.MapGet("/api/pengumuman", () => Results.Json(krs["Pengumuman"]?.ToString()));

            app.MapGet("/api/mahasiswa", (HttpContext context) =>
            {
                var mahasiswa = (JsonObject)store.Rows("mahasiswa", store.NimOf(context)).First().DeepClone();
                foreach (var key in new[] { "Strata", "SemesterMahasiswa", "SksMaksimum" }.Where(Status(context).ContainsKey))
                {
                    mahasiswa[key] = Status(context)[key].DeepClone();
                }
                mahasiswa.Remove("Password");
                return Results.Json(mahasiswa);
            });

            app.MapGet("/api/pengaturan-jadwal", () =>
            {
                var pengaturan = (JsonObject)krs.DeepClone();
                pengaturan["TanggalMulai"] = HariIni.AddDays((int)krs["OffsetMulai"]);
                pengaturan["TanggalSelesai"] = HariIni.AddDays((int)krs["OffsetSelesai"]);
                return Results.Json(pengaturan);
            });

            app.MapGet("/api/blokir", (HttpContext context) => Results.Json(new JsonObject
            {
                ["IsBlokir"] = Status(context)["IsBlokir"]?.GetValue<bool>() == true,
                ["Keterangan"] = Status(context)["KeteranganBlokir"]?.DeepClone()
            }));

            app.MapGet("/api/krs", (HttpContext context) =>
                Results.Json(new JsonArray(Dipilih(context).Select(r => DenganMk(r, "Kode", "Nama", "SksAngka", "StatusMataKuliah")).ToArray())));

            app.MapGet("/api/krs/jadwal", (HttpContext context) => Results.Json(new JsonArray(Dipilih(context)
                .SelectMany(r => Kelas((int)r["KurikulumId"], r["KelasParalel"]?.ToString())).Select(k => DenganMk(k, "Kode", "Nama")).ToArray())));

            app.MapGet("/api/mata-kuliah/wajib", (HttpContext context) => Results.Json(Tawaran(context, "Wajib")));

            app.MapGet("/api/mata-kuliah/sc", (HttpContext context) => Results.Json(Tawaran(context, "Sc")));

            app.MapGet("/api/mata-kuliah/disarankan", (HttpContext context) =>
                Results.Json(new JsonArray(store.Rows("krsDisarankan", store.NimOf(context)).Select(r => DenganMk(r)).ToArray())));

            app.MapGet("/api/kelas", (int kurikulumId) => Results.Json(new JsonObject
            {
                ["KurikulumId"] = kurikulumId,
                ["ListJadwal"] = new JsonArray(Kelas(kurikulumId, null).Select(k => DenganMk(k, "Kode", "Nama")).ToArray())
            }));

            // Body KrsMahasiswaWrite: adds the course in the chosen class.
            app.MapPost("/api/krs", (HttpContext context, JsonObject body) =>
            {
                lock (store.Lock)
                {
                    if (Tolak(context, body, null) is IResult tolak)
                    {
                        return tolak;
                    }
                    store.Table("krsDipilih").Add(Baris(context, body, store.NextId("krsDipilih")));
                }
                return Results.Json(new { message = "Mata kuliah ditambahkan ke KRS" });
            });

            // Body KrsMahasiswaWrite: moves a chosen course to another class.
            app.MapPut("/api/krs/{id:int}", (HttpContext context, int id, JsonObject body) =>
            {
                lock (store.Lock)
                {
                    var baris = Dipilih(context).FirstOrDefault(r => (int)r["Id"] == id);
                    if (baris == null)
                    {
                        return Store.Fail("Mata kuliah tidak ada di KRS Anda", 404);
                    }
                    if (Tolak(context, body, id) is IResult tolak)
                    {
                        return tolak;
                    }
                    baris["KelasParalel"] = body["KelasParalel"]?.ToString();
                }
                return Results.Json(new { message = "Kelas diganti" });
            });

            app.MapDelete("/api/krs/{id:int}", (HttpContext context, int id) =>
            {
                lock (store.Lock)
                {
                    store.Table("krsDipilih").Remove(Dipilih(context).FirstOrDefault(r => (int)r["Id"] == id));
                }
                return Results.Json(new { message = "Mata kuliah dihapus dari KRS" });
            });
        }
    }
}
