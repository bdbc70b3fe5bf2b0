// Stand-in for the Iconize Forms controls packages (not served here): only the members simaknext calls.
using Xamarin.Forms;

namespace FormsPlugin.Iconize
{
    // Text is an icon key (e.g. "ion-location"), drawn with the device's icon font.
    public class IconLabel : Label
    {
    }

    public class IconButton : Button
    {
    }
}

namespace Plugin.Iconize
{
    public class IconImage : Image
    {
    }

    // An icon key as an image; Size and Color come from FontImageSource.
    public class IconImageSource : FontImageSource
    {
        public string Icon
        {
            get => Glyph;
            set => Glyph = value;
        }
    }
}
