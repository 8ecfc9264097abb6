/*
 * At run time this resolves to the platform effect registered under the name passed to the base
 * constructor.
 */
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Effects
{
    public class LabelUnderlineEffect : RoutingEffect
    {
        public LabelUnderlineEffect() : base("Dordenor.Sdk.XF.LabelUnderlineEffect")
        {
        }
    }
}
