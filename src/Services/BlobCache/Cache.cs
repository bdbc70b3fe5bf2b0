/*
 * A key-value store on disk: each key is one file in a folder, and objects are kept as UTF-8 JSON.
 * All reads and writes take one lock.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace simaknext.Services.BlobCache
{
    public class Cache : ICache
    {
        /// <summary>
        /// Static, so every Cache instance in the process shares the lock and does not touch the
        /// same file at the same time.
        /// </summary>
        private static readonly object Kunci = new object();

        private static string Folder
        {
            get
            {
                // SIMAK_CACHE_DIR, when set and not empty, replaces the default folder under the
                // user's local application data.
                var folder = Environment.GetEnvironmentVariable("SIMAK_CACHE_DIR");
                return string.IsNullOrEmpty(folder)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "simaknext", "cache")
                    : folder;
            }
        }

        public async Task<T> GetObject<T>(string key)
        {
            var isi = await GetRaw(key);
            // A missing key gives default(T), which is null for reference types, instead of
            // throwing.
            return isi == null ? default : JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(isi));
        }

        public Task InsertObject<T>(string key, T value)
        {
            return InsertRaw(key, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)));
        }

        public Task RemoveObject(string key)
        {
            lock (Kunci)
            {
                // Removing a key that was never stored does nothing.
                if (File.Exists(NamaFile(key)))
                {
                    File.Delete(NamaFile(key));
                }
            }
            return Task.CompletedTask;
        }

        public Task<byte[]> GetRaw(string key)
        {
            lock (Kunci)
            {
                var file = NamaFile(key);
                return Task.FromResult(File.Exists(file) ? File.ReadAllBytes(file) : null);
            }
        }

        public Task InsertRaw(string key, byte[] value)
        {
            lock (Kunci)
            {
                // The folder is created before the first write, so a fresh install can write.
                Directory.CreateDirectory(Folder);
                File.WriteAllBytes(NamaFile(key), value);
            }
            return Task.CompletedTask;
        }

        private static string NamaFile(string key)
        {
            // Escaping keeps a key to one file name: "a/b" becomes "a%2Fb" rather than a
            // subfolder.
            return Path.Combine(Folder, Uri.EscapeDataString(key));
        }
    }
}
