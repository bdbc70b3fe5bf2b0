/*
 * Fetches BiayaPendidikan from the spp path under Rest.RestUrl through the injected provider and
 * returns the deserialized reply. It keeps no state and lets provider exceptions propagate.
 */
using System.Threading.Tasks;
using simaknext.Constants;
using simaknext.Models.SPP;
using simaknext.Services.RequestProvider;

namespace simaknext.Services.SPP
{
    public class SPPService : ISPPService
    {
        private readonly IRequestProvider _requestProvider;

        public SPPService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public Task<BiayaPendidikan> GetBiayaPendidikanAsync()
        {
            return _requestProvider.GetAsync<BiayaPendidikan>(Rest.RestUrl + "spp");
        }
    }
}
