/*
 * Reads class and exam schedules from the server and turns the per-day lists into list groups with
 * headers. It also records self check-in through a separate attendance address.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using simaknext.Constants;
using simaknext.Helpers;
using simaknext.Models;
using simaknext.Services.RequestProvider;

namespace simaknext.Services.JadwalKuliahUjian
{
    public class JadwalKuliahUjianService : IJadwalKuliahUjianService
    {
        private readonly IRequestProvider _requestProvider;

        public JadwalKuliahUjianService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public Task<Jadwal> GetJadwalKuliahUjianAsync(DateTime tanggal)
        {
            // One day's schedule; the date is sent as yyyy-MM-dd in the invariant culture.
            return _requestProvider.GetAsync<Jadwal>(Rest.RestUrl + "jadwal?tanggal=" + tanggal.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        public async Task<List<GroupedJadwalItem>> GetJadwalKuliahSesemesterAsync()
        {
            var perHari = await _requestProvider.GetAsync<List<Jadwal>>(Rest.RestUrl + "jadwal/kuliah");
            // Each weekday of the semester becomes one group; these days have no Tanggal, so their
            // header is the day name.
            return perHari.ToCollectionOfGroupedJadwalItem();
        }

        public Task<SemesterInfo> GetSemesterAktifAsync()
        {
            // The active semester, with the parts that SemesterInfo formats.
            return _requestProvider.GetAsync<SemesterInfo>(Rest.RestUrl + "semester/aktif");
        }

        // One group per exam date; an exam held in several rooms becomes one item.
        public async Task<List<GroupedJadwalItem>> GetJadwalUjianTerdekatAsync()
        {
            var perTanggal = await _requestProvider.GetAsync<List<Jadwal>>(Rest.RestUrl + "jadwal/ujian");
            return perTanggal.GroupMataKuliahUjian().ToCollectionOfGroupedJadwalItem();
        }

        public Task<KalenderJadwalUjian> GetKalenderUjianTerdekatAsync()
        {
            // A single period: the nearest exam calendar entry.
            return _requestProvider.GetAsync<KalenderJadwalUjian>(Rest.RestUrl + "jadwal/kalender-ujian");
        }

        public async Task<string> PresensiMandiri(JadwalItem jadwal)
        {
            // Posts to Rest.PresensiKuliahUrl, not Rest.RestUrl; the body holds only JadwalId,
            // named after the property.
            var jawaban = await _requestProvider.PostAsync<JObject>(Rest.PresensiKuliahUrl + "/presensi/mandiri", new { jadwal.JadwalId });
            // Null when the answer is null or has no "message" field.
            return jawaban?["message"]?.ToString();
        }
    }
}
