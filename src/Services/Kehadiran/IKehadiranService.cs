using System.Collections.Generic;
using System.Threading.Tasks;
using simaknext.Models;
using Xamarin.Essentials;

namespace simaknext.Services.Kehadiran
{
    public interface IKehadiranService
    {
        /// <summary>
        /// One group per course, one item per class type with its present and absent counts.
        /// </summary>
        Task<List<GroupedKehadiranKuliahItem>> GetKehadiranKuliahAsync();
        Task<List<GroupedKehadiranUjianItem>> GetKehadiranUjianAsync();
        /// <summary>
        /// Sends a scanned attendance code; returns the server's answer, and a refusal throws
        /// with the server's text.
        /// </summary>
        Task<string> PresensiKuliah(string kode, Location location, string deviceId);
    }
}
