/*
 * Wraps the Pembimbingan endpoints under Rest.RestUrl: one list read that a Helpers extension
 * regroups, and a message thread addressed by the pegawaiId in the path.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using simaknext.Constants;
using simaknext.Helpers;
using simaknext.Models.Pembimbingan;
using simaknext.Services.RequestProvider;

namespace simaknext.Services.Pembimbingan
{
    public class PembimbinganService : IPembimbinganService
    {
        private readonly IRequestProvider _requestProvider;

        public PembimbinganService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<List<GroupedPembimbingItem>> GetAllPembimbingSayaAsync()
        {
            var pembimbing = await _requestProvider.GetAsync<List<PembimbingItem>>(Rest.RestUrl + "pembimbingan");
            return pembimbing.ToCollectionOfGroupedPembimbingItem();
        }

        public Task<List<PesanPembimbingan>> GetPesanAsync(int pegawaiId)
        {
            return _requestProvider.GetAsync<List<PesanPembimbingan>>(Rest.RestUrl + $"pembimbingan/{pegawaiId}/pesan");
        }

        public Task<PesanPembimbingan> KirimPesanAsync(int pegawaiId, string isi)
        {
            // The body has a single property, Isi. The PesanPembimbingan deserialized from the
            // reply is returned, and ChatPembimbinganViewModel appends that object to its list.
            return _requestProvider.PostAsync<PesanPembimbingan>(Rest.RestUrl + $"pembimbingan/{pegawaiId}/pesan", new { Isi = isi });
        }
    }
}
