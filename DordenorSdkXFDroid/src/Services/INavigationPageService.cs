/*
 * Platform work on the navigation page renderer: element changes, toolbar updates and clean-up.
 */
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Dordenor.Sdk.XF.Droid.Services
{
    public interface INavigationPageService
    {
        void CleanOnDispose();

        void OnElementChanged(ElementChangedEventArgs<NavigationPage> e, ViewGroup viewGroup);

        void UpdateToolbar();
    }
}
