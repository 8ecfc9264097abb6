/*
 * Adds a Chromecast media route button to a navigation page's Android toolbar. OnElementChanged
 * stores the page and its native view group for later use. UpdateToolbar then acts only when the
 * cast feature is available and the current page does not implement IRemoveCastFromNavigation. It
 * finds the first Toolbar child and adds a menu item whose action view is the media route button.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Belberel.Sdk.Lib.Droid.Services;
using Dordenor.Sdk.XF.Droid.Services;
using Dordenor.Sdk.XF.Pages;
using Dordenor.Sdk.XF.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace Belberel.Sdk.XF.Droid.Services.Implementations
{
    public class CastNavigationPageService : INavigationPageService
    {
        private readonly IDroidChromecastService droidChromecastService;
        private readonly IPageTrackerService pageTrackerService;
        private readonly INavigationService navigationService;
        /// <summary>
        /// Set only by OnElementChanged; until then UpdateToolbar does nothing because viewGroup is
        /// null.
        /// </summary>
        private NavigationPage navigationPage;
        private ViewGroup viewGroup;

        public CastNavigationPageService(
            IDroidChromecastService droidChromecastService,
            IPageTrackerService pageTrackerService,
            INavigationService navigationService)
        {
            this.droidChromecastService = droidChromecastService;
            this.pageTrackerService = pageTrackerService;
            this.navigationService = navigationService;
        }

        /// <summary>
        /// Empty: nothing is released here.
        /// </summary>
        public void CleanOnDispose()
        {
        }

        public void OnElementChanged(ElementChangedEventArgs<NavigationPage> e, ViewGroup viewGroup)
        {
            this.navigationPage = e.NewElement;
            this.viewGroup = viewGroup;
        }

        public void UpdateToolbar()
        {
            // A null navigation page makes the type check false, so the button is still added when
            // the other checks pass.
            if (viewGroup != null && droidChromecastService.IsChromecastFeatureAvailable && !(navigationPage?.CurrentPage is IRemoveCastFromNavigation))
            {
                var toolbar = FindToolbar(viewGroup);
                if (toolbar == null)
                {
                    return;
                }

                AddMediaRouteButton(toolbar);
            }
        }

        /// <summary>
        /// Searches only direct children, not nested layouts, and returns the first Toolbar found
        /// or null.
        /// </summary>
        protected Toolbar FindToolbar(ViewGroup viewGroup)
        {
            Toolbar toolbar = null;
            for (var i = 0; i < viewGroup.ChildCount; i++)
            {
                if (viewGroup.GetChildAt(i) is Toolbar t)
                {
                    toolbar = t;
                    break;
                }
            }

            return toolbar;
        }

        protected void AddMediaRouteButton(Toolbar toolbar)
        {
            // Nothing checks for an existing item with this id, so each call adds another entry.
            // Group and order are 0 and the title is empty, since the action view supplies what is
            // shown.
            var mediaButton = toolbar.Menu.Add(0, Lib.Droid.Resource.Id.chromecastMediaRouteButton, 0, string.Empty);
            mediaButton.SetEnabled(true);
            // Always keeps the button in the toolbar itself rather than the overflow menu.
            mediaButton.SetShowAsAction(ShowAsAction.Always);
            mediaButton.SetActionView(droidChromecastService.CreateMediaRouteButton());
        }
    }
}
