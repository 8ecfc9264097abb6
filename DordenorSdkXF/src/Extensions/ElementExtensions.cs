/*
 * Returns true when the element is null or is the Xamarin.Forms Application.
 */
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Extensions
{
    public static class ElementExtensions
    {
        public static bool IsApplicationOrNull(this Element element)
        {
           return element == null || element is Xamarin.Forms.Application;
        }
    }
}
