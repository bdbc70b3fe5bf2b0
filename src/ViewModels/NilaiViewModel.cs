/*
 * Loads the grouped transcript and the cumulative index through ListViewModel's refresh flow,
 * using the base class's default load-error message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using simaknext.Models;
using simaknext.Services.Nilai;

namespace simaknext.ViewModels
{
    public class NilaiViewModel : ListViewModel
    {
        private readonly INilaiService _nilaiService;

        public NilaiViewModel(INilaiService nilaiService)
        {
            _nilaiService = nilaiService;
        }

        public List<GroupedNilaiItem> Nilai { get; set; }
        public IndeksPrestasiItem IndeksPrestasiKumulatif { get; set; }

        protected override async Task<bool> Load()
        {
            Nilai = await _nilaiService.GetTranskripAsync();
            // Runs after the transcript call, so it is skipped when that call throws; emptiness
            // depends only on the transcript.
            IndeksPrestasiKumulatif = await _nilaiService.GetIndeksPrestasiKumulatifAsync();
            return Nilai.Any();
        }
    }
}
