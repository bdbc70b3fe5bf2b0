/*
 * Loads the card image for the page: LoadData awaits the service's download step, then reads the
 * cached bytes and wraps them in an image source, or sets IsDoneLoadingAndEmpty when none are
 * cached. IsBusy starts true, so the page shows loading until LoadData first finishes.
 */
using System.IO;
using System.Threading.Tasks;
using PropertyChanged;
using simaknext.Services.ECard;
using Xamarin.Forms;

namespace simaknext.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class ECardViewModel
    {
        private readonly IECardService _eCardService;

        public ECardViewModel(IECardService eCardService)
        {
            _eCardService = eCardService;
            IsBusy = true;
        }

        public ImageSource Gambar { get; set; }

        public bool IsBusy { get; set; }
        public bool IsDoneLoadingAndEmpty { get; set; }

        // Shows the cached card after trying to download a fresh one, so a failed download still
        // shows the last card.
        public async Task LoadData()
        {
            IsBusy = true;

            await _eCardService.DownloadAndCache();
            var gambar = await _eCardService.LoadFromCacheAsByteArray();
            // The lambda builds a new MemoryStream over the same bytes on each call, so the image
            // can be read again without an exhausted stream.
            Gambar = gambar == null ? null : ImageSource.FromStream(() => new MemoryStream(gambar));
            IsDoneLoadingAndEmpty = gambar == null;

            IsBusy = false;
        }
    }
}
