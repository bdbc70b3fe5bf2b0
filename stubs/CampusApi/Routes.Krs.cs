// Stands in for the campus KRS service: announcement, student and block, offers, classes with
// their capacity, and the student's chosen courses.
namespace CampusApi
{
    public static partial class Routes
    {
        private static void MapKrs(WebApplication app, Store store)
        {
            var krs = store.Data["krs"].AsObject();
            // The caller's KRS row; a student without one has nothing set and no block.
            JsonObject Status(HttpContext context) => store.Rows("krsMahasiswa", context).FirstOrDefault() ?? new JsonObject();
            bool Diblokir(HttpContext context) => Status(context)["IsBlokir"]?.GetValue<bool>() == true;
            JsonObject Mk(int? kurikulumId) => Cari(store.All("krsPenawaran"), "KurikulumId", kurikulumId);
            IEnumerable<JsonObject> Kelas(int? kurikulumId, string kelasParalel) => store.All("krsKelas")
                .Where(r => (int)r["KurikulumId"] == kurikulumId && (kelasParalel == null || r["KelasParalel"]?.ToString() == kelasParalel));
            // A row with its course's fields added and the keys the app does not read removed.
            JsonObject DenganMk(JsonObject row, params string[] keys)
            {
                var item = Tanpa(row, "Nim", "Jenis", "Kapasitas");
                foreach (var key in keys)
                {
                    item[key] = Mk((int)row["KurikulumId"])[key]?.DeepClone();
                }
                return item;
            }
            List<JsonObject> Dipilih(HttpContext context) => store.Rows("krsDipilih", context);
            JsonArray Tawaran(HttpContext context, string jenis) => Daftar(store.All("krsPenawaran")
                .Where(r => r["Jenis"]?.ToString() == jenis && Cari(Dipilih(context), "KurikulumId", (int)r["KurikulumId"]) == null)
                .Select(r => DenganMk(r)));
            // Refuses putting the caller (row id, or null for a new one) in the body's class when
            // blocked, or the class is not offered or full; null when allowed.
            IResult Tolak(HttpContext context, JsonObject body, int? id)
            {
                var kurikulumId = (int?)body["KurikulumId"];
                var kelasParalel = body["KelasParalel"]?.ToString();
                var mk = Mk(kurikulumId);
                var kelas = Kelas(kurikulumId, kelasParalel).FirstOrDefault();
                if (Diblokir(context))
                {
                    return Store.Fail("KRS Anda diblokir: " + Status(context)["KeteranganBlokir"]);
                }
                if (mk == null || kelas == null || (id == null && Cari(Dipilih(context), "KurikulumId", kurikulumId) != null))
                {
                    return Store.Fail("Kelas tidak dapat dipilih");
                }
                var peserta = store.All("krsDipilih")
                    .Count(r => (int)r["KurikulumId"] == kurikulumId && r["KelasParalel"]?.ToString() == kelasParalel && (int)r["Id"] != id);
                return peserta < (int)kelas["Kapasitas"] ? null : Store.Fail($"Kelas {kelasParalel} {mk["Kode"]} {mk["Nama"]} sudah penuh");
            }

            app.MapGet("/api/pengumuman", () => Results.Json(krs["Pengumuman"]?.ToString()));

            app.MapGet("/api/mahasiswa", (HttpContext context) => Results.Json(Mahasiswa(store, context)));

            app.MapGet("/api/pengaturan-jadwal", () => Results.Json(DenganRentang(krs)));

            app.MapGet("/api/blokir", (HttpContext context) => Results.Json(new JsonObject
            {
                ["IsBlokir"] = Diblokir(context),
                ["Keterangan"] = Status(context)["KeteranganBlokir"]?.DeepClone()
            }));

            app.MapGet("/api/krs", (HttpContext context) =>
                Results.Json(Daftar(Dipilih(context).Select(r => DenganMk(r, "Kode", "Nama", "SksAngka", "StatusMataKuliah")))));

            app.MapGet("/api/krs/jadwal", (HttpContext context) => Results.Json(Daftar(Dipilih(context)
                .SelectMany(r => Kelas((int)r["KurikulumId"], r["KelasParalel"]?.ToString())).Select(k => DenganMk(k, "Kode", "Nama")))));

            app.MapGet("/api/mata-kuliah/wajib", (HttpContext context) => Results.Json(Tawaran(context, "Wajib")));

            app.MapGet("/api/mata-kuliah/sc", (HttpContext context) => Results.Json(Tawaran(context, "Sc")));

            app.MapGet("/api/mata-kuliah/disarankan", (HttpContext context) =>
                Results.Json(Daftar(store.Rows("krsDisarankan", context).Select(r => DenganMk(r)))));

            app.MapGet("/api/kelas", (int kurikulumId) => Results.Json(new JsonObject
            {
                ["KurikulumId"] = kurikulumId,
                ["ListJadwal"] = Daftar(Kelas(kurikulumId, null).Select(k => DenganMk(k, "Kode", "Nama")))
            }));

            app.MapPost("/api/krs", (HttpContext context, JsonObject body) =>
            {
                lock (store.Lock)
                {
                    if (Tolak(context, body, null) is IResult tolak)
                    {
                        return tolak;
                    }
                    var baris = (JsonObject)body.DeepClone();
                    baris["Nim"] = store.NimOf(context);
                    store.Add("krsDipilih", baris);
                }
                return Store.Answer("Mata kuliah ditambahkan ke KRS");
            });

            app.MapPut("/api/krs/{id:int}", (HttpContext context, int id, JsonObject body) =>
            {
                lock (store.Lock)
                {
                    var baris = Cari(Dipilih(context), "Id", id);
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
                return Store.Answer("Kelas diganti");
            });

            app.MapDelete("/api/krs/{id:int}", (HttpContext context, int id) =>
            {
                lock (store.Lock)
                {
                    store.Table("krsDipilih").Remove(Cari(Dipilih(context), "Id", id));
                }
                return Store.Answer("Mata kuliah dihapus dari KRS");
            });
        }
    }
}
