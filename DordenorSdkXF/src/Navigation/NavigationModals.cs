/*
 * Opens and closes modal pages on the navigation page held by the pages manager. Every open
 * overload ends in the private type-based OpenModalAsync. That method checks the type's
 * configuration, builds the page through the manager and marks IContentPage instances as modal. It
 * then pushes the page between the beforeNavigation and afterNavigation notifications. Closing
 * pops the top modal, reports it through whenPageClosed and only then hands it to the manager for
 * disposal.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Dordenor.Sdk.Portable.Logging;
using Dordenor.Sdk.XF.Pages;
using Dordenor.Sdk.XF.Services;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Navigation
{
    /// <summary>
    /// Navigation system (pages that open under other pages).
    /// </summary>
    /// <seealso cref="Dordenor.Sdk.XF.Navigation.NavigationBase" />
    /// <seealso cref="Dordenor.Sdk.XF.Services.INavigationModals" />
    /// <seealso cref="Dordenor.Sdk.XF.Services.INavigationEvents" />
    public class NavigationModals
        : NavigationBase, INavigationModals
    {
        #region Inject dependencies

        private readonly IInternalPagesManager pagesManager;

        public NavigationModals(IInternalPagesManager pagesManager)
        {
            this.pagesManager = pagesManager;
        }

        #endregion

        #region Close page

        public async Task CloseModalAsync()
        {
            pagesManager.CheckNavigationPage();
            // When there is no navigation page, the null-conditional chain gives a null count and
            // the comparison is false, so the call does nothing, just as it does with an empty
            // modal stack.
            if (pagesManager.NavigationPage?.Navigation?.ModalStack.Count > 0)
            {
                // The top modal is captured before popping because it leaves ModalStack after
                // PopModalAsync, and it is still needed for the notification and disposal.
                var page = pagesManager.NavigationPage?.Navigation?.ModalStack.LastOrDefault();
                await pagesManager.NavigationPage.Navigation.PopModalAsync();
                // Subscribers get the page before DisposePage runs on it.
                whenPageClosed.OnNext(page);

                pagesManager.DisposePage(page);
            }
        }

        #endregion

        #region Open page

        private async Task OpenModalAsync(Type pageType, object parameter, bool animated)
        {
            pagesManager.CheckPagesConfiguration(pageType);
            var page = await pagesManager.GetInstanceAsync(pageType, parameter);

            if (page is IContentPage contentPage)
            {
                // The flag is set before the before-navigation notification and the push, so
                // listeners and the page already see it as modal.
                contentPage.IsModal = true;
            }

            beforeNavigation.OnNext(page);
            await pagesManager.NavigationPage.Navigation.PushModalAsync(page, animated);
            afterNavigation.OnNext(page);
        }

        public Task OpenModalAsync(string key, object parameter, bool animated)
        {
            // Only this key path calls CheckNavigationPage before opening; the generic overloads
            // go straight to the private method.
            var pageType = pagesManager.Pages[key];
            
            pagesManager.CheckNavigationPage();
            return OpenModalAsync(pageType, parameter, animated);
        }

        public Task OpenModalAsync<T>(object parameter, bool animated)
        {
            return OpenModalAsync(typeof(T), parameter, animated);
        }

        /// <summary>
        /// The shorter overloads default to a null parameter and an animated push.
        /// </summary>
        public Task OpenModalAsync<T>()
        {
            return OpenModalAsync<T>(null, true);
        }

        public Task OpenModalAsync<T>(object parameter)
        {
            return OpenModalAsync<T>(parameter, true);
        }

        public Task OpenModalAsync(string pageKey)
        {
            return OpenModalAsync(pageKey, null, true);
        }

        public Task OpenModalAsync(string pageKey, object parameter)
        {
            return OpenModalAsync(pageKey, parameter, true);
        }


        #endregion
    }
}
