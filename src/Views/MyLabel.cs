using Xamarin.Forms;

namespace simaknext.Views
{
    // A label that shows an image beside its text; drawing the image is the platform
    // renderer's part.
    public class MyLabel : Label
    {
        public Image Image { get; set; }
    }
}
