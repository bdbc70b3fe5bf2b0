/*
 * Declares the Nilai reads: the grouped transcript and the cumulative IndeksPrestasiItem.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using simaknext.Models;

namespace simaknext.Services.Nilai
{
    public interface INilaiService
    {
        Task<List<GroupedNilaiItem>> GetTranskripAsync();
        Task<IndeksPrestasiItem> GetIndeksPrestasiKumulatifAsync();
    }
}
