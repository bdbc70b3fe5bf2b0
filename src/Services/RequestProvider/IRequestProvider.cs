using System.Threading.Tasks;

namespace simaknext.Services.RequestProvider
{
    // JSON over HTTP with the signed-in student's token. A refused request throws an Exception
    // carrying the server's message.
    public interface IRequestProvider
    {
        Task<T> GetAsync<T>(string uri);
        Task<T> PostAsync<T>(string uri, object data);
        Task PostAsync(string uri, object data);
        Task<T> PutAsync<T>(string uri, object data);
        Task DeleteAsync(string uri);
        Task<byte[]> GetBytesAsync(string uri);
    }
}
