// Starts the campus server stand-in (stubs/CampusApi) in-process on a free loopback port, points
// SIMAK_SERVER at it and SIMAK_CACHE_DIR at a fresh folder. Use as IClassFixture<TestServer>, or
// call InitializeAsync/DisposeAsync around a test for a fresh state.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace simaknext.Tests
{
    public sealed class TestServer : IAsyncLifetime
    {
        private WebApplication _app;

        public string Url { get; private set; }
        public string CacheDir { get; private set; }

        // The server's state, for arranging or checking data.
        public CampusApi.Store Store => _app.Services.GetRequiredService<CampusApi.Store>();

        public async Task InitializeAsync()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            CacheDir = Path.Combine(Path.GetTempPath(), "simaknext-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("SIMAK_SERVER", Url);
            Environment.SetEnvironmentVariable("SIMAK_CACHE_DIR", CacheDir);

            _app = CampusApi.Server.Build(new[] { "--urls", Url });
            await _app.StartAsync();
        }

        public async Task DisposeAsync()
        {
            await _app.StopAsync();
            await _app.DisposeAsync();
            try
            {
                Directory.Delete(CacheDir, true);
            }
            catch (IOException)
            {
                // The app of the test may still be writing its cache or Properties there.
            }
        }
    }
}
