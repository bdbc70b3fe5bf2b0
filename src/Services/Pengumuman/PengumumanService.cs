/*
 * Reads Pengumuman items from Rest.RestUrl through the injected provider: the latest n, all of
 * them, or one by id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using simaknext.Constants;
using simaknext.Models;
using simaknext.Services.RequestProvider;

namespace simaknext.Services.Pengumuman
{
    public class PengumumanService : IPengumumanService
    {
        private readonly IRequestProvider _requestProvider;

        public PengumumanService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public Task<List<PengumumanItem>> GetTopNPengumuman(int n)
        {
            // n goes into the query unchecked: 5 gives pengumuman?top=5, and zero or negative
            // values are passed to the server as they are.
            return _requestProvider.GetAsync<List<PengumumanItem>>(Rest.RestUrl + "pengumuman?top=" + n);
        }

        public Task<List<PengumumanItem>> GetAllPengumuman()
        {
            return _requestProvider.GetAsync<List<PengumumanItem>>(Rest.RestUrl + "pengumuman");
        }

        public Task<PengumumanItem> GetPengumuman(int id)
        {
            // The id is appended as a path segment, so 42 gives pengumuman/42.
            return _requestProvider.GetAsync<PengumumanItem>(Rest.RestUrl + "pengumuman/" + id);
        }
    }
}
