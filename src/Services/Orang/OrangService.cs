/*
 * Fetches a Mahasiswa from the orang/saya path under Rest.RestUrl through the injected provider
 * and returns the deserialized reply. It keeps no state, and errors from the provider pass through
 * unchanged.
 */
using System.Threading.Tasks;
using simaknext.Constants;
using simaknext.Models;
using simaknext.Services.RequestProvider;

namespace simaknext.Services.Orang
{
    public class OrangService : IOrangService
    {
        private readonly IRequestProvider _requestProvider;

        public OrangService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public Task<Mahasiswa> GetProfilSayaAsync()
        {
            return _requestProvider.GetAsync<Mahasiswa>(Rest.RestUrl + "orang/saya");
        }
    }
}
