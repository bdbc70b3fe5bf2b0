/*
 * Declares a single call, GetProfilSayaAsync, that returns a Mahasiswa.
 */
using System.Threading.Tasks;
using simaknext.Models;

namespace simaknext.Services.Orang
{
    public interface IOrangService
    {
        Task<Mahasiswa> GetProfilSayaAsync();
    }
}
