/*
 * Xamarin.Forms routing effect that resolves to the platform effect registered as
 * Xamarin.ShowHidePassEffect. It carries an EntryText property for that effect.
 */
using Xamarin.Forms;

namespace simaknext.Effects
{
    public class ShowHidePassEffect : RoutingEffect
    {
        public string EntryText { get; set; }
        public ShowHidePassEffect() : base("Xamarin.ShowHidePassEffect")
        {
        }
    }
}
