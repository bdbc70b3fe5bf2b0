// Stands in for the campus sign-in (LDAP), push-token registry and mobile app config.
namespace CampusApi
{
    public static partial class Routes
    {
        private static void MapAuth(WebApplication app, Store store)
        {
            app.MapPost("/v1/auth/login", (JsonObject body) =>
            {
                var user = body?["UserName"]?.ToString();
                var mahasiswa = store.Rows("mahasiswa", user).FirstOrDefault();
                if (mahasiswa == null)
                {
                    return Store.Fail("0000208D: NameErr: no distinguished name found for " + user);
                }
                if (mahasiswa["Password"]?.ToString() != body?["Password"]?.ToString())
                {
                    return Store.Fail("80090308: LdapErr: invalid user credentials");
                }
                var hasil = Tanpa(mahasiswa, "Password");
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
                return Store.Answer("Token terdaftar");
            });

            app.MapPost("/v1/fcm/unregister", (JsonObject body) =>
            {
                HapusToken(store, body?["Token"]?.ToString());
                return Store.Answer("Token dihapus");
            });

            app.MapGet("/mobile/config", () => Results.Json(store.Data["config"]?.DeepClone()));
        }

        private static void HapusToken(Store store, string token)
        {
            lock (store.Lock)
            {
                store.Table("tokenPerangkat").RemoveAll(r => r["Token"]?.ToString() == token);
            }
        }
    }
}
