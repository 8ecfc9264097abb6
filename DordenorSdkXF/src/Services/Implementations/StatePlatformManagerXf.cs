/*
 * Forwards app resume and sleep to the current page. A binding context implementing
 * IControllerState gets OnResume or OnSleep, and a page that is an IContentPage flagged modal also
 * gets its appearing or disappearing actions. A null page or a non-matching context is skipped
 * through null-conditional calls.
 */
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.XF.Controllers;
using Dordenor.Sdk.XF.Pages;
using Dordenor.Sdk.XF.Utils;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Services.Implementations
{
    public class StatePlatformManagerXf : IStatePlatformManager
    {
        public void OnResume()
        {
            var page = PageUtil.GetCurrentPage();
            GetControllerState(page)?.OnResume();
            // The returned task is not awaited, so OnResume returns before the appearing actions
            // finish.
            GetCurrentModalPage(page)?.PageActions.OnAppearingAsync();
        }

        public void OnSleep()
        {
            var page = PageUtil.GetCurrentPage();
            GetControllerState(page)?.OnSleep();
            GetCurrentModalPage(page)?.PageActions.OnDisappearingAsync();
        }

        private IControllerState GetControllerState(Page page)
        {
            return page?.BindingContext as IControllerState;
        }

        private IBaseControllerInternal GetBaseControllerInternalPage(Page page)
        {
            return page?.BindingContext as IBaseControllerInternal;
        }

        private IContentPage GetCurrentModalPage(Page page)
        {
            return page is IContentPage contentPage && contentPage.IsModal
                ? contentPage
                : null;
        }
    }
}
