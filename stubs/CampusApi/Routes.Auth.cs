// Stands in for the campus sign-in (LDAP), push-token registry and mobile app config.
using System.Text.Json.Nodes;

namespace CampusApi
{
    public static partial class Routes
    {
        static partial void MapAuth(WebApplication app, Store store)
        {
            // Body {UserName, Password}; answers the LoginMahasiswa with a fresh Token.
            app.MapPost("/v1/auth/login", (JsonObject body) =>
            {
                var user = body?["UserName"]?.ToString();
                var mahasiswa = store.Table("mahasiswa").OfType<JsonObject>()
                    .FirstOrDefault(m => m["Nim"]?.ToString() == user);
                if (mahasiswa == null)
                {
                    return Store.Fail("0000208D: NameErr: no distinguished name found for " + user);
                }
                if (mahasiswa["Password"]?.ToString() != body?["Password"]?.ToString())
                {
                    return Store.Fail("80090308: LdapErr: invalid user credentials");
                }

                var hasil = (JsonObject)mahasiswa.DeepClone();
                hasil.Remove("Password");
                hasil["Token"] = store.Login(user);
                return Results.Json(hasil);
            });

            // Body {Token, Application, Platform}: one row per token, owned by the caller.
            app.MapPost("/v1/fcm/register", (HttpContext context, JsonObject body) =>
            {
                var token = body?["Token"]?.ToString();
                if (string.IsNullOrEmpty(token))
                {
                    return Store.Fail("Token kosong");
                }
                lock (store.Lock)
                {
                    HapusToken(store, token);
                    store.Table("tokenPerangkat").Add(new JsonObject
                    {
                        ["Nim"] = store.NimOf(context),
                        ["Token"] = token,
                        ["Application"] = body["Application"]?.ToString(),
                        ["Platform"] = body["Platform"]?.ToString()
                    });
                }
                return Results.Json(new { message = "Token terdaftar" });
            });

            app.MapPost("/v1/fcm/unregister", (JsonObject body) =>
            {
                lock (store.Lock)
                {
                    HapusToken(store, body?["Token"]?.ToString());
                }
                return Results.Json(new { message = "Token dihapus" });
            });

            // Minimum app version and feature flags, readable before sign-in.
            app.MapGet("/mobile/config", () => Results.Json(store.Data["config"]?.DeepClone()));
        }

        private static void HapusToken(Store store, string token)
        {
            var table = store.Table("tokenPerangkat");
            foreach (var row in table.OfType<JsonObject>().Where(r => r["Token"]?.ToString() == token).ToList())
            {
                table.Remove(row);
            }
        }
    }
}
