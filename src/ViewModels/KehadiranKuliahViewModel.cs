/*
 * Loads the grouped class attendance through ListViewModel's refresh flow, using the base class's
 * default load-error message because none is passed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using simaknext.Models;
using simaknext.Services.Kehadiran;

namespace simaknext.ViewModels
{
    public class KehadiranKuliahViewModel : ListViewModel
    {
        private readonly IKehadiranService _kehadiranService;

        public KehadiranKuliahViewModel(IKehadiranService kehadiranService)
        {
            _kehadiranService = kehadiranService;
        }

        public List<GroupedKehadiranKuliahItem> Kehadiran { get; set; }

        protected override async Task<bool> Load()
        {
            Kehadiran = await _kehadiranService.GetKehadiranKuliahAsync();
            // An empty group list switches the page to its empty state.
            return Kehadiran.Any();
        }
    }
}
