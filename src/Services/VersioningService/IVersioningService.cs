using System.Threading.Tasks;

namespace simaknext.Services.VersioningService
{
    public interface IVersioningService
    {
        // Loads the server's config into SimakConfig; an app older than the minimum version
        // alerts and opens its store page. Without a server answer nothing changes.
        Task CheckVersion();
    }
}
