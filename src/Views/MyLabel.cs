using Xamarin.Forms;

namespace simaknext.Views
{
    /// <summary>
    /// A label that shows an image beside its text; drawing the image is the platform
    /// renderer's part.
    /// </summary>
    public class MyLabel : Label
    {
        public Image Image { get; set; }
    }
}
