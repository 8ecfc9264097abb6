/*
 * Grid subclass with only a default constructor; it adds no behavior.
 */
using Xamarin.Forms;

namespace Belberel.Sdk.XF.Views
{
    public class TransparentGrid : Grid
    {
        public TransparentGrid() : base()
        {
        }
    }
}
