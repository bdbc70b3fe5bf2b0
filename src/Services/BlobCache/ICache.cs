/*
 * Keyed async cache holding both typed objects and raw byte arrays, with removal by key.
 */
using System.Threading.Tasks;

namespace simaknext.Services.BlobCache
{
    public interface ICache
    {
        Task<T> GetObject<T>(string key);
        Task InsertObject<T>(string key, T value);

        Task RemoveObject(string key);

        Task<byte[]> GetRaw(string key);
        Task InsertRaw(string key, byte[] value);
    }
}
