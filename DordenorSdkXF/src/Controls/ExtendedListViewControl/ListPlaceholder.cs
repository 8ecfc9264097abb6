/*
 * Empty view marking a slot whose real cell RenderOnScroll swaps in later.
 */
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls.ExtendedListViewControl
{
    public class ListPlaceholder : View
    {
        public ListPlaceholder() { }
    }
}
