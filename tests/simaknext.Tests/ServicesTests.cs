/*
 * Tests the login service, the request provider and the cache directly against the shared
 * TestServer fixture, without starting the app. The fixture sets the server URL and cache folder
 * through environment variables, which is where these services find them.
 */
using System;
using System.Threading.Tasks;
using simaknext.Models;
using simaknext.Services.Authentication;
using simaknext.Services.BlobCache;
using simaknext.Services.JadwalKuliahUjian;
using simaknext.Services.RequestProvider;
using Xunit;

namespace simaknext.Tests
{
    public class ServicesTests : IClassFixture<TestServer>
    {
        [Fact]
        public async Task RefusedLoginThrowsTheServerMessage()
        {
            var cache = new Cache();
            var login = new LoginLDAP(new RequestProvider(cache), cache, null);

            // A wrong password makes Login throw a plain Exception that carries the server's
            // message.
            var e = await Assert.ThrowsAsync<Exception>(() => login.Login("2201001", "salah"));

            Assert.Contains("invalid user", e.Message);
        }

        [Fact]
        public async Task RequestsGoToSimakServerWithTheCachedToken()
        {
            var cache = new Cache();
            var provider = new RequestProvider(cache);

            // The token saved by the login goes into the same cache the provider reads for the
            // next request.
            Assert.True(await new LoginLDAP(provider, cache, null).Login("2201001", "rahasia1"));
            var semester = await new JadwalKuliahUjianService(provider).GetSemesterAktifAsync();

            Assert.Equal("2024/2025", semester.TahunAkademik);
        }

        [Fact]
        public async Task CacheKeepsEntriesAcrossInstancesAndMissesGiveNothing()
        {
            // Every call uses a new Cache, so the values must come from storage shared across
            // instances.
            await new Cache().InsertObject("UJI", new LoginMahasiswa { Nim = "2201001" });
            await new Cache().InsertRaw("UJI_RAW", new byte[] { 1, 2, 3 });

            Assert.Equal("2201001", (await new Cache().GetObject<LoginMahasiswa>("UJI")).Nim);
            Assert.Equal(new byte[] { 1, 2, 3 }, await new Cache().GetRaw("UJI_RAW"));
            // A missing key gives null, for both objects and raw bytes, rather than an exception.
            Assert.Null(await new Cache().GetObject<LoginMahasiswa>("TIDAK_ADA"));
            Assert.Null(await new Cache().GetRaw("TIDAK_ADA"));
        }
    }
}
