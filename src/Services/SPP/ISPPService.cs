using System.Threading.Tasks;
using simaknext.Models.SPP;

namespace simaknext.Services.SPP
{
    public interface ISPPService
    {
        /// <summary>
        /// Every bill line of the student and the payments recorded in the old system.
        /// </summary>
        Task<BiayaPendidikan> GetBiayaPendidikanAsync();
    }
}
