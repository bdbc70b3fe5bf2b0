// Stands in for the campus server: its web host, token check and routes, on 127.0.0.1.
namespace CampusApi
{
    public static class Server
    {
        private static readonly HashSet<string> TanpaToken = new HashSet<string>
        {
            "/v1/auth/login",
            "/mobile/config"
        };

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            {
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            }

            // A fresh state on every Build, so each test starts from the seed.
            var store = new Store(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            builder.Services.AddSingleton(store);

            var app = builder.Build();
            app.Use(async (context, next) =>
            {
                if (!TanpaToken.Contains(context.Request.Path.Value ?? "") && store.NimOf(context) == null)
                {
                    await Store.Fail("Sesi tidak valid, silakan login kembali", 401).ExecuteAsync(context);
                    return;
                }
                await next();
            });
            Routes.MapAll(app, store);
            return app;
        }
    }
}
