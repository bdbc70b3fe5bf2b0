/*
 * Declares a single read returning the BiayaPendidikan data.
 */
using System.Threading.Tasks;
using simaknext.Models.SPP;

namespace simaknext.Services.SPP
{
    public interface ISPPService
    {
        Task<BiayaPendidikan> GetBiayaPendidikanAsync();
    }
}
