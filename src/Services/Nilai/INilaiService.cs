using System.Collections.Generic;
using System.Threading.Tasks;
using simaknext.Models;

namespace simaknext.Services.Nilai
{
    public interface INilaiService
    {
        /// <summary>
        /// The grades grouped per semester, each group with that semester's IP.
        /// </summary>
        Task<List<GroupedNilaiItem>> GetTranskripAsync();
        /// <summary>
        /// The totals of the transcript: Ipk and JumlahSks over every semester.
        /// </summary>
        Task<IndeksPrestasiItem> GetIndeksPrestasiKumulatifAsync();
    }
}
