/*
 * Declares the grouped Kehadiran reads for kuliah and ujian, and PresensiKuliah, which submits a
 * code, location and device id and returns text.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using simaknext.Models;
using Xamarin.Essentials;

namespace simaknext.Services.Kehadiran
{
    public interface IKehadiranService
    {
        Task<List<GroupedKehadiranKuliahItem>> GetKehadiranKuliahAsync();
        Task<List<GroupedKehadiranUjianItem>> GetKehadiranUjianAsync();
        Task<string> PresensiKuliah(string kode, Location location, string deviceId);
    }
}
