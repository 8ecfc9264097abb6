/*
 * Empty ContentView subclass that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace Belberel.Sdk.XF.Views
{
    public class PlayerView : ContentView
    {
        public PlayerView() : base()
        {
        }
    }
}
