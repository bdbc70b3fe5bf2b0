/*
 * Fetches an e-card into a cache, reporting success, and reads the cached copy as bytes or a
 * stream.
 */
using System.IO;
using System.Threading.Tasks;

namespace simaknext.Services.ECard
{
    public interface IECardService
    {
        Task<bool> DownloadAndCache();
        Task<byte[]> LoadFromCacheAsByteArray();
        Task<Stream> LoadFromCacheAsStream();
    }
}
