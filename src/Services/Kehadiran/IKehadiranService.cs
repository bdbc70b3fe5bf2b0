using System.Collections.Generic;
using System.Threading.Tasks;
using simaknext.Models;
using Xamarin.Essentials;

namespace simaknext.Services.Kehadiran
{
    public interface IKehadiranService
    {
        // One group per course, one item per class type with its present and absent counts.
        Task<List<GroupedKehadiranKuliahItem>> GetKehadiranKuliahAsync();
        Task<List<GroupedKehadiranUjianItem>> GetKehadiranUjianAsync();
        // Sends a scanned attendance code; returns the server's answer, and a refusal throws
        // with the server's text.
        Task<string> PresensiKuliah(string kode, Location location, string deviceId);
    }
}
