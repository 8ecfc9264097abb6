/*
 * Placeholder view for the cast button; the platform renderer puts the native cast button in it.
 */
using Xamarin.Forms;

namespace Belberel.Sdk.XF.Controls
{
    public class ChromecastControl : View
    {
    }
}
