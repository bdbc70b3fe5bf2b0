using System.Collections.Generic;
using System.Threading.Tasks;
using simaknext.Models;

namespace simaknext.Services.Nilai
{
    public interface INilaiService
    {
        // The grades grouped per semester, each group with that semester's IP.
        Task<List<GroupedNilaiItem>> GetTranskripAsync();
        // The totals of the transcript: Ipk and JumlahSks over every semester.
        Task<IndeksPrestasiItem> GetIndeksPrestasiKumulatifAsync();
    }
}
