/*
 * Opens and closes popup pages through the Rg.Plugins.Popup navigation extensions on the pages
 * manager's navigation page. Opening builds the page through the manager, requires it to be a
 * PopupPage, and pushes it between the beforeNavigation and afterNavigation notifications. Closing
 * removes the top entry of PopupNavigation.PopupStack, reports it through whenPageClosed and then
 * hands it to the manager for disposal. The parameterless overloads default to a null parameter
 * and animation.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Dordenor.Sdk.Portable.Logging;
using Dordenor.Sdk.XF.Services;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Navigation
{
    /// <summary>
    /// Navigation system (popup pages).
    /// </summary>
    /// <seealso cref="Dordenor.Sdk.XF.Navigation.NavigationBase" />
    /// <seealso cref="Dordenor.Sdk.XF.Services.INavigationPopups" />
    /// <seealso cref="Dordenor.Sdk.XF.Services.INavigationEvents" />
    public class NavigationPopups : NavigationBase, INavigationPopups
    {
        #region Inject dependencies

        private IInternalPagesManager pagesManager;

        public NavigationPopups(IInternalPagesManager pagesManager)
        {
            this.pagesManager = pagesManager;
        }

        #endregion

        #region Close page

        public async Task ClosePopupAsync() { await ClosePopupAsync(true); }

        /// <summary>
        /// Closes the top popup page.
        /// </summary>
        public async Task ClosePopupAsync(bool animated)
        {
            // An empty popup stack makes the call do nothing, and CheckNavigationPage is not
            // called in that case.
            if (PopupNavigation.PopupStack.Count == 0)
            {
                return;
            }

            pagesManager.CheckNavigationPage();
            // The top popup is captured before PopPopupAsync removes it, because it is still
            // needed for the notification and disposal.
            var page = PopupNavigation.PopupStack.LastOrDefault();
            await pagesManager.NavigationPage.Navigation.PopPopupAsync(animated);
            // Subscribers get the popup before DisposePage runs on it.
            whenPageClosed.OnNext(page);

            pagesManager.DisposePage(page);
        }

        #endregion

        #region Open page

        /// <summary>
        /// Opens the popup asynchronous.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="animated">if set to <c>true</c> [animated].</param>
        public async Task OpenPopupAsync(string key, object parameter, bool animated)
        {
            // An unknown key returns a completed task with nothing opened or notified.
            if (!pagesManager.Pages.TryGetValue(key, out var pageType))
	            return;
	        
	        pagesManager.CheckNavigationPage();
	        pagesManager.CheckPagesConfiguration(pageType);

			// The as cast turns an instance that is not a PopupPage into null, which the contract
			// check then rejects, so no notification fires for it.
			var page = (await pagesManager.GetInstanceAsync(pageType, parameter)) as PopupPage;
			Contract.Requires<ArgumentNullException>(page != null, "Can't create a proper instance of a popup with given name: " + key);

			beforeNavigation.OnNext(page);
			await pagesManager.NavigationPage.Navigation.PushPopupAsync(page, animated);
			afterNavigation.OnNext(page);
		}

		/// <summary>
		/// Opens the popup asynchronous.
		/// </summary>
		/// <typeparam name="T">The type of popup.</typeparam>
		/// <param name="parameter">The parameter.</param>
		/// <param name="animated">if set to <c>true</c> [animated].</param>
		public async Task OpenPopupAsync<T>(object parameter, bool animated)
        {
            // The generic path checks the navigation page but does not call
            // CheckPagesConfiguration, which the key path does.
            pagesManager.CheckNavigationPage();
            var page = await pagesManager.GetInstanceAsync(typeof(T), parameter) as PopupPage;
            Contract.Requires<ArgumentNullException>(page != null, "Can't create a proper instance of a popup with given type: T");

            beforeNavigation.OnNext(page);
            await pagesManager.NavigationPage.Navigation.PushPopupAsync(page, animated);
            afterNavigation.OnNext(page);
        }

        /// <summary>
        /// These overloads pass a null parameter and animated true to the full versions.
        /// </summary>
        public Task OpenPopupAsync<T>() { return this.OpenPopupAsync<T>(null, true); }

        public Task OpenPopupAsync<T>(object parameter) { return this.OpenPopupAsync<T>(parameter, true); }

        public Task OpenPopupAsync(string pageKey) { return OpenPopupAsync(pageKey, null, true); }

        public Task OpenPopupAsync(string pageKey, object parameter) { return OpenPopupAsync(pageKey, parameter, true); }
        
        #endregion
    }
}
