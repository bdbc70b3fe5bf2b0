using System;
using System.IO;
using System.Threading.Tasks;
using simaknext.Constants;
using simaknext.Services.BlobCache;
using simaknext.Services.RequestProvider;

namespace simaknext.Services.ECard
{
    public class ECardService : IECardService
    {
        private const string KunciECard = "ECARD";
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
                await _cache.InsertRaw(KunciECard, gambar);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public Task<byte[]> LoadFromCacheAsByteArray()
        {
            return _cache.GetRaw(KunciECard);
        }

        public async Task<Stream> LoadFromCacheAsStream()
        {
            var gambar = await LoadFromCacheAsByteArray();
            return gambar == null ? null : new MemoryStream(gambar);
        }
    }
}
