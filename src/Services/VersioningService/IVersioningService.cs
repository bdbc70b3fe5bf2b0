/*
 * Declares CheckVersion, awaited for its effects only, with no value returned.
 */
using System.Threading.Tasks;

namespace simaknext.Services.VersioningService
{
    public interface IVersioningService
    {
        Task CheckVersion();
    }
}
