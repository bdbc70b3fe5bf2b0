/*
 * Sends requests over one static HttpClient, adding the cached LOGIN token as a Bearer header and
 * any data as a JSON body. Every public method goes through KirimAsync, which returns the raw
 * reply bytes. The typed methods decode those bytes as UTF-8 JSON into T, and a failing status
 * becomes an Exception carrying the server's message.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using simaknext.Models;
using simaknext.Services.BlobCache;

namespace simaknext.Services.RequestProvider
{
    public class RequestProvider : IRequestProvider
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly ICache _cache;

        public RequestProvider(ICache cache)
        {
            _cache = cache;
        }

        public async Task<T> GetAsync<T>(string uri)
        {
            return Baca<T>(await KirimAsync(HttpMethod.Get, uri, null));
        }

        public async Task<T> PostAsync<T>(string uri, object data)
        {
            return Baca<T>(await KirimAsync(HttpMethod.Post, uri, data));
        }

        public Task PostAsync(string uri, object data)
        {
            return KirimAsync(HttpMethod.Post, uri, data);
        }

        public async Task<T> PutAsync<T>(string uri, object data)
        {
            return Baca<T>(await KirimAsync(HttpMethod.Put, uri, data));
        }

        public Task DeleteAsync(string uri)
        {
            return KirimAsync(HttpMethod.Delete, uri, null);
        }

        public Task<byte[]> GetBytesAsync(string uri)
        {
            return KirimAsync(HttpMethod.Get, uri, null);
        }

        private static T Baca<T>(byte[] isi)
        {
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(isi));
        }

        private async Task<byte[]> KirimAsync(HttpMethod method, string uri, object data)
        {
            using (var request = new HttpRequestMessage(method, Alamat(uri)))
            {
                // The login is read on every call, so a changed token applies to the next request.
                // With no entry or an empty token, the request goes out without an Authorization
                // header.
                var login = await _cache.GetObject<LoginMahasiswa>("LOGIN");
                if (!string.IsNullOrEmpty(login?.Token))
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", login.Token);
                }
                if (data != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
                }

                using (var response = await Client.SendAsync(request))
                {
                    // The body is read before the status check so that an error reply's text can
                    // go into the exception.
                    var isi = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new Exception(PesanServer(isi) ?? response.ReasonPhrase);
                    }
                    return isi;
                }
            }
        }

        // With SIMAK_SERVER set (e.g. http://127.0.0.1:5080), keeps the path and query and
        // sends them to that origin instead.
        private static Uri Alamat(string uri)
        {
            var server = Environment.GetEnvironmentVariable("SIMAK_SERVER");
            var asli = new Uri(uri);
            // Any path in SIMAK_SERVER is dropped, because PathAndQuery starts with a slash and
            // replaces it. A relative uri makes new Uri throw.
            return string.IsNullOrEmpty(server) ? asli : new Uri(new Uri(server), asli.PathAndQuery);
        }

        private static string PesanServer(byte[] isi)
        {
            var teks = Encoding.UTF8.GetString(isi);
            // An empty or whitespace body gives null, so KirimAsync falls back to the response's
            // ReasonPhrase.
            if (string.IsNullOrWhiteSpace(teks))
            {
                return null;
            }
            try
            {
                // A JSON object yields its message field, so {"message":"x"} gives x. An object
                // without that field, or a JSON array, yields the whole text, and text that fails
                // to parse is caught below and also returned whole.
                return (JToken.Parse(teks) as JObject)?["message"]?.ToString() ?? teks;
            }
            catch (JsonException)
            {
                return teks;
            }
        }
    }
}
