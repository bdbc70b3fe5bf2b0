/*
 * Loads the grouped exam attendance through ListViewModel's refresh flow, using the base class's
 * default load-error message because none is passed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using simaknext.Models;
using simaknext.Services.Kehadiran;

namespace simaknext.ViewModels
{
    public class KehadiranUjianViewModel : ListViewModel
    {
        private readonly IKehadiranService _kehadiranService;

        public KehadiranUjianViewModel(IKehadiranService kehadiranService)
        {
            _kehadiranService = kehadiranService;
        }

        public List<GroupedKehadiranUjianItem> Kehadiran { get; set; }

        protected override async Task<bool> Load()
        {
            Kehadiran = await _kehadiranService.GetKehadiranUjianAsync();
            // An empty group list switches the page to its empty state.
            return Kehadiran.Any();
        }
    }
}
