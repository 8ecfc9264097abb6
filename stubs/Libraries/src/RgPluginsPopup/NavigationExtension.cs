// Stands in for Rg.Plugins.Popup's INavigation extensions: they push and pop through PopupNavigation.Instance.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true)
        {
            return PopupNavigation.Instance.PushAsync(page, animate);
        }

        public static Task PopPopupAsync(this INavigation navigation, bool animate = true)
        {
            return PopupNavigation.Instance.PopAsync(animate);
        }
    }
}
