/*
 * Downloads the student's card image, stores its bytes in the cache under a key that holds the
 * logged-in NIM, and reads it back as bytes or as a stream.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using simaknext.Constants;
using simaknext.Models;
using simaknext.Services.BlobCache;
using simaknext.Services.RequestProvider;

namespace simaknext.Services.ECard
{
    public class ECardService : IECardService
    {
        private readonly IRequestProvider _requestProvider;
        private readonly ICache _cache;

        public ECardService(IRequestProvider requestProvider, ICache cache)
        {
            _requestProvider = requestProvider;
            _cache = cache;
        }

        public async Task<bool> DownloadAndCache()
        {
            try
            {
                var gambar = await _requestProvider.GetBytesAsync(Rest.RestUrl + "ecard");
                // The key is built after the download, from the login cached at that moment.
                await _cache.InsertRaw(await KunciECard(), gambar);
                return true;
            }
            catch (Exception)
            {
                // Any failure, network or cache, gives false, and the card stored earlier is left
                // as it was.
                return false;
            }
        }

        public async Task<byte[]> LoadFromCacheAsByteArray()
        {
            return await _cache.GetRaw(await KunciECard());
        }

        // One card per student, so another student on this device never sees it.
        private async Task<string> KunciECard()
        {
            // With no cached login, the NIM part is null and the key is just "ECARD_".
            return "ECARD_" + (await _cache.GetObject<LoginMahasiswa>("LOGIN"))?.Nim;
        }

        public async Task<Stream> LoadFromCacheAsStream()
        {
            var gambar = await LoadFromCacheAsByteArray();
            // Null when no card is cached for this key; otherwise a new stream over the stored
            // bytes.
            return gambar == null ? null : new MemoryStream(gambar);
        }
    }
}
