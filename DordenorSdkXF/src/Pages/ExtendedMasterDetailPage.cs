/*
 * Master-detail page whose detail is built as an ExtendedNavigationPage around NavigationDetailPage when it is navigated to.
 */
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Pages
{
    public class ExtendedMasterDetailPage : MasterDetailPage
    {
        public Page NavigationDetailPage { get; set; }

        public void HideMenu()
        {
            IsPresented = false;
        }
    }
}
