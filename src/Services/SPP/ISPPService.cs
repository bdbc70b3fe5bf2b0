using System.Threading.Tasks;
using simaknext.Models.SPP;

namespace simaknext.Services.SPP
{
    public interface ISPPService
    {
        // Every bill line of the student and the payments recorded in the old system.
        Task<BiayaPendidikan> GetBiayaPendidikanAsync();
    }
}
