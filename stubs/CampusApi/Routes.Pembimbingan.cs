// Stands in for the campus adviser service: a student's advisers and the messages with each.
namespace CampusApi
{
    public static partial class Routes
    {
        /// <summary>
        /// In this stub the service's replies and errors follow only what is written here.
        /// </summary>
        private static void MapPembimbingan(WebApplication app, Store store)
        {
            app.MapGet("/v1/pembimbingan", (HttpContext context) => Results.Json(TanpaNim(store.Rows("pembimbing", context))));

            app.MapGet("/v1/pembimbingan/{pegawaiId:int}/pesan", (HttpContext context, int pegawaiId) =>
                Results.Json(TanpaNim(store.Rows("pesan", context).Where(p => (int)p["PegawaiId"] == pegawaiId).OrderBy(p => (DateTime)p["Waktu"]))));

            app.MapPost("/v1/pembimbingan/{pegawaiId:int}/pesan", (HttpContext context, int pegawaiId, JsonObject body) =>
            {
                var isi = body?["Isi"]?.ToString();
                if (string.IsNullOrWhiteSpace(isi))
                {
                    return Store.Fail("Pesan kosong");
                }
                if (Cari(store.Rows("pembimbing", context), "PegawaiId", pegawaiId) == null)
                {
                    return Store.Fail("Dosen ini bukan pembimbing Anda");
                }
                var pesan = new JsonObject
                {
                    ["Nim"] = store.NimOf(context),
                    ["PegawaiId"] = pegawaiId,
                    ["Isi"] = isi,
                    ["Waktu"] = Sekarang,
                    ["IsDariMahasiswa"] = true
                };
                store.Add("pesan", pesan);
                return Results.Json(Tanpa(pesan, "Nim"));
            });
        }
    }
}
