using System.Threading.Tasks;
using simaknext.Models;

namespace simaknext.Services.Orang
{
    public interface IOrangService
    {
        /// <summary>
        /// The signed-in student's data.
        /// </summary>
        Task<Mahasiswa> GetProfilSayaAsync();
    }
}
