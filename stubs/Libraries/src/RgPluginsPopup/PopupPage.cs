// Stands in for Rg.Plugins.Popup's PopupPage: a content page shown above the others through PopupNavigation.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}
