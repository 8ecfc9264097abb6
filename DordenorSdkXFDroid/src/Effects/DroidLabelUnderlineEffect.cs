/*
 * The Android side of LabelUnderlineEffect: underlines the text of the label it is attached to.
 */
using Android.Graphics;
using Android.Widget;
using Dordenor.Sdk.XF.Droid.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ResolutionGroupName("Dordenor.Sdk.XF")]
[assembly: ExportEffect(typeof(DroidLabelUnderlineEffect), "LabelUnderlineEffect")]

namespace Dordenor.Sdk.XF.Droid.Effects
{
    public class DroidLabelUnderlineEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            if (this.Control is TextView textView)
            {
                textView.PaintFlags |= PaintFlags.UnderlineText;
            }
        }

        protected override void OnDetached()
        {
            if (this.Control is TextView textView)
            {
                textView.PaintFlags &= ~PaintFlags.UnderlineText;
            }
        }
    }
}
