using System.Threading.Tasks;
using simaknext.Models;

namespace simaknext.Services.Orang
{
    public interface IOrangService
    {
        // The signed-in student's data.
        Task<Mahasiswa> GetProfilSayaAsync();
    }
}
