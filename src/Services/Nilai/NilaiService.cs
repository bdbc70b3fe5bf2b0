/*
 * Reads Nilai data through the injected provider. The transcript joins two replies, the grade rows
 * and the per-semester IndeksPrestasiItem rows, through a Helpers extension.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using simaknext.Constants;
using simaknext.Helpers;
using simaknext.Models;
using simaknext.Services.RequestProvider;

namespace simaknext.Services.Nilai
{
    public class NilaiService : INilaiService
    {
        private readonly IRequestProvider _requestProvider;

        public NilaiService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<List<GroupedNilaiItem>> GetTranskripAsync()
        {
            // Models.Nilai is qualified because, inside namespace simaknext.Services.Nilai, the
            // bare name Nilai resolves to that namespace.
            var nilai = await _requestProvider.GetAsync<List<Models.Nilai>>(Rest.RestUrl + "nilai");
            var indeksPrestasi = await _requestProvider.GetAsync<List<IndeksPrestasiItem>>(Rest.RestUrl + "nilai/indeks-prestasi");
            // ToDictionary throws on a repeated TahunSemesterId. The two requests run one after
            // the other, not in parallel.
            return nilai.ToCollectionOfGroupedNilaiItem(indeksPrestasi.ToDictionary(x => x.TahunSemesterId));
        }

        public Task<IndeksPrestasiItem> GetIndeksPrestasiKumulatifAsync()
        {
            return _requestProvider.GetAsync<IndeksPrestasiItem>(Rest.RestUrl + "nilai/kumulatif");
        }
    }
}
