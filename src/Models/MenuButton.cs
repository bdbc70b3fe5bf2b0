/*
 * One tile of a menu: label, image, command and its sort position.
 */
using Xamarin.Forms;

namespace simaknext.Models
{
    public class MenuButton
    {
        public string Text { get; set; }
        public string Image { get; set; }
        public Command Command { get; set; }
        public int Order { get; set; }
    }
}
