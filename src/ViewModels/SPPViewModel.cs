/*
 * Loads the education-fee data once and builds both views from that one response: a per-semester
 * summary and grouped bill details, using helper extension methods.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using simaknext.Helpers;
using simaknext.Models.SPP;
using simaknext.Services.SPP;

namespace simaknext.ViewModels
{
    public class SPPViewModel : ListViewModel
    {
        private readonly ISPPService _sppService;

        public SPPViewModel(ISPPService sppService)
        {
            _sppService = sppService;
        }

        // One row per semester: billed, paid (old payments included), difference and L/BL.
        public List<ListTagihan> Summary { get; set; }
        public List<GroupedSPPItem> Detail { get; set; }

        protected override async Task<bool> Load()
        {
            var biaya = await _sppService.GetBiayaPendidikanAsync();
            Summary = biaya.ToSummarySPPItem();
            Detail = biaya.ListTagihan.GroupSPPDetail().ToCollectionOfGroupedSPPItem();
            // Emptiness follows the summary, not the detail groups.
            return Summary.Any();
        }
    }
}
