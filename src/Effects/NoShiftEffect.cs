/*
 * Xamarin.Forms routing effect that resolves to the platform effect registered as
 * Xamarin.NoShiftEffect.
 */
using Xamarin.Forms;

namespace simaknext.Effects
{
    public class NoShiftEffect : RoutingEffect
    {
        public NoShiftEffect() : base("Xamarin.NoShiftEffect")
        {
        }
    }
}
