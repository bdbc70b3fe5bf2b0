using System.Collections.Generic;
using System.Threading.Tasks;
using simaknext.Models;

namespace simaknext.Services.Pengumuman
{
    // The lists carry no Isi; GetPengumuman gives the full text.
    public interface IPengumumanService
    {
        Task<List<PengumumanItem>> GetTopNPengumuman(int n);
        Task<List<PengumumanItem>> GetAllPengumuman();
        Task<PengumumanItem> GetPengumuman(int id);
    }
}
