/*
 * Navigates the main page stack. Each navigation builds a page through the pages manager, then
 * either moves a matching page already on the stack to the top or shows the new page. Showing a
 * new page can mean replacing Application.Current.MainPage or pushing onto the navigation page. A
 * busy flag drops navigation requests that arrive while one is in progress and for a short time
 * after it. The class also clears or trims the stack and disposes every page it removes.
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
    /// Navigation system (pages navigation page).
    /// </summary>
    /// <seealso cref="Dordenor.Sdk.XF.Navigation.NavigationBase" />
    /// <seealso cref="Dordenor.Sdk.XF.Services.INavigationPages" />
    /// <seealso cref="Dordenor.Sdk.XF.Services.INavigationEvents" />
    public class NavigationPages
        : NavigationBase, INavigationPages
    {
        #region Inject dependencies

        /// <summary>
        /// The lock object is static, so every instance of this class takes the same lock, while
        /// the flag it guards belongs to each instance.
        /// </summary>
        private static readonly object isNavigatingPadlock = new object();

        private bool isNavigating;
        private readonly IInternalPagesManager pagesManager;

        public NavigationPages(IInternalPagesManager pagesManager)
        {
            this.pagesManager = pagesManager;
        }

        #endregion

        #region Public Properties
        
        /// <summary>
        /// Gets the value that indicates if we are currently navigating.
        /// </summary>
        /// <value><c>true</c> if [is currently in navigation proccess]; otherwise, <c>false</c>.</value>
        private bool IsNavigating
        {
            get
            {
                lock (isNavigatingPadlock)
                {
                    return isNavigating;
                }
            }
            set
            {
                lock (isNavigatingPadlock)
                {
	                isNavigating = value;
                }
            }
        }

		/// <summary>
		/// Gets the count of the pages currently in the NavigationStack
		/// </summary>
		public int NavigationStackCount => pagesManager.NavigationPage?.Navigation.NavigationStack.Count ?? 0;

        #endregion

        #region Navigate to

        /// <summary>
        /// A request made while IsNavigating is true returns at once with nothing done. For
        /// example, if a push starts at 0 ms and finishes at 300 ms, the flag clears at about 800
        /// ms, and calls made before then are dropped.
        /// </summary>
        private async Task NavigateToAsync(Type type, object parameter, bool animated)
        {
            if (IsNavigating)
            {
                return;
            }

            IsNavigating = true;

            try
            {
                // beforeNavigation always fires with the freshly built instance, even when
                // PushPageAsync later reuses an equal page from the stack instead.
                var page = await pagesManager.GetInstanceAsync(type, parameter);
                beforeNavigation.OnNext(page);
                await PushPageAsync(page, animated);
            }
            catch
            {
                IsNavigating = false;
                throw;
            }

            // The flag is cleared 500 ms after the push on a background task that is not awaited,
            // so this method returns before the flag is cleared.
            Task.Run(async () =>
            {
	            await Task.Delay(500);
	            IsNavigating = false;
            });
        }

        public Task NavigateToAsync(string pageKey, object parameter, bool animated)
        {
            // An unregistered key fails the contract check with an ArgumentException message,
            // unlike the popup service, which returns silently.
            Contract.Requires<ArgumentException>(pagesManager.Pages.ContainsKey(pageKey),
                $"Page with key {pageKey} is not registred in NavigationService. Check module and page names.");
            var type = pagesManager.Pages[pageKey];
            pagesManager.CheckPagesConfiguration(type);

            return NavigateToAsync(type, parameter, animated);
        }

        public Task NavigateToAsync<T>(object parameter, bool animated) where T : Page
        {
            return NavigateToAsync(typeof(T), parameter, animated);
        }

        public Task NavigateToAsync<T>() where T : Page
        {
            return NavigateToAsync<T>(null, true);
        }

        public Task NavigateToAsync<T>(object parameter) where T : Page
        {
            return NavigateToAsync<T>(parameter, true);
        }

        public Task NavigateToAsync(string pageKey)
        {
            return NavigateToAsync(pageKey, null, true);
        }

        public Task NavigateToAsync(string pageKey, object parameter)
        {
            return NavigateToAsync(pageKey, parameter, true);
        }

        #endregion

        #region Navigation handling

        /// <summary>
        /// Clears the navigation stack.
        /// </summary>
        public void ClearNavigationStack(bool removeActivePage)
        {
	        pagesManager.CheckNavigationPage();
	        // min is how many pages remain. false keeps the top (active) page and true empties the
	        // stack. Pages are always taken from index 0, so with four pages and false the three
	        // lowest are removed one by one.
	        var min = removeActivePage ? 0 : 1;

            while (this.NavigationStackCount > min)
            {
                var page = pagesManager.NavigationPage.Navigation.NavigationStack.ElementAt(0);
                if (page != null)
                {
                    pagesManager.NavigationPage.Navigation.RemovePage(page);
                    pagesManager.DisposePage(page);
                }
            }
        }

        #endregion

        #region Push

        private async Task PushPageAsync(Page page, bool animated)
        {
            // The choice between reusing and pushing comes from CanMoveInNavigationStack.
            Page shownPage = page;
            if (CanMoveInNavigationStack(page))
            {
                await PushPageFromStackAsync(page, animated);
                shownPage = page is ExtendedMasterDetailPage && Application.Current.MainPage is ExtendedMasterDetailPage
                    ? Application.Current.MainPage
                    : pagesManager.NavigationPage.CurrentPage;
            }
            else
            {
                await PushNewPageAsync(page, animated);
            }

            // A page that asks for RemoveOtherPages clears everything below itself once it is on
            // screen. afterNavigation fires only after that clearing.
            if (page is IPageExtension extensionPage && extensionPage.RemoveOtherPages)
            {
                this.ClearNavigationStack(false);
            }

            afterNavigation.OnNext(shownPage);
        }

        private async Task PushPageFromStackAsync(Page pageToFind, bool animated)
        {
            pagesManager.CheckNavigationPage();

            var cacheablePage = pageToFind as ICacheablePage;

            // This branch is taken when CanMoveInNavigationStack matched the new page's type to a
            // master-detail MainPage. For example, a stack of five is trimmed by removing index 1
            // three times down to two pages, and the non-animated pop leaves only the root.
            if (pageToFind is ExtendedMasterDetailPage
                && Application.Current.MainPage is ExtendedMasterDetailPage)
            {
                while (pagesManager.NavigationPage.Navigation.NavigationStack.Count > 2)
                {
                    this.RemoveFromNavigationStack(1);
                }

                await pagesManager.NavigationPage.Navigation.PopAsync(false);
            }
            else
            {
                Page page = null;
                var pageFoundIndex = -1;

                // The search runs from the top down and stops above index 0, so the root page is
                // never moved. Cacheable pages match through Equals and other pages match by exact
                // runtime type.
                for (var i = pagesManager.NavigationPage.Navigation.NavigationStack.Count - 1; i >= 1; i--)
                {
                    var p = pagesManager.NavigationPage.Navigation.NavigationStack.ElementAt(i);
                    if (cacheablePage != null && cacheablePage.Equals(p as ICacheablePage) ||
                        cacheablePage == null && p.GetType() == pageToFind.GetType())
                    {
                        page = p;
                        pageFoundIndex = i;
                        break;
                    }
                }

                // A match already on top is left as it is. Otherwise it is removed and pushed
                // again so that it becomes the top page.
                if (page != null && pageFoundIndex != pagesManager.NavigationPage.Navigation.NavigationStack.Count - 1)
                {
                    var bindingContext = page.BindingContext;
                    pagesManager.NavigationPage.Navigation.RemovePage(page);
                    // The binding context captured before RemovePage is put back, so the page is
                    // re-pushed with the same context.
                    page.BindingContext = bindingContext;
                    await pagesManager.NavigationPage.Navigation.PushAsync(page);
                }
            }

            // The freshly built instance is disposed when it is not a cached ICacheablePage,
            // because a page already on the stack took its place. A cached instance is not
            // disposed here.
            if (cacheablePage?.IsCached != true)
            {
                pagesManager.DisposePage(pageToFind);
            }
        }

        /// <summary>
        /// Pushes the new page.
        /// </summary>
        /// <param name="page">The page.</param>
        private async Task PushNewPageAsync(Page page, bool animated)
        {
            // A master-detail page becomes the new MainPage. If it has NavigationDetailPage, its
            // Detail is first replaced with a new ExtendedNavigationPage around that page, and any
            // previous Detail is disposed.
            if (page is ExtendedMasterDetailPage masterPage)
            {
                // Kiedy używamy ExtendedMasterDetailPage
                if (masterPage.NavigationDetailPage != null)
                {
                    if (masterPage.Detail != null)
                    {
                        pagesManager.DisposePage(masterPage.Detail);
                    }

                    masterPage.Detail = new ExtendedNavigationPage(masterPage.NavigationDetailPage);
                }

                // The outgoing MainPage is disposed before it is replaced; the next two branches
                // do the same.
                pagesManager.DisposePage(Xamarin.Forms.Application.Current.MainPage);
                Application.Current.MainPage = masterPage;
            }
            else if (page is ExtendedNavigationPage navigationPage)
            {
                // To bez sensu ale jednak
                pagesManager.DisposePage(Xamarin.Forms.Application.Current.MainPage);
                Application.Current.MainPage = navigationPage;
            }
            else if (pagesManager.NavigationPage == null)
            {
                // With no navigation page yet, the page becomes the root of a new
                // ExtendedNavigationPage that is set as MainPage.
                pagesManager.DisposePage(Xamarin.Forms.Application.Current.MainPage);
                Application.Current.MainPage = new ExtendedNavigationPage(page);
            }
            else
            {
                pagesManager.CheckNavigationPage();
                await pagesManager.NavigationPage.PushAsync(page, animated);
            }
        }

        #endregion

        #region Managing page stack
        
        /// <summary>
        /// Index 0 is the bottom (root) page. An index outside the stack returns false and changes
        /// nothing.
        /// </summary>
        public bool RemoveFromNavigationStack(int index)
        {
	        pagesManager.CheckNavigationPage();
            var success = false;
            var navigation = pagesManager.NavigationPage.Navigation;

            if (index >= 0 && index < navigation.NavigationStack.Count)
            {
                var page = navigation.NavigationStack[index];
                navigation.RemovePage(page);
                pagesManager.DisposePage(page);

                success = true;
            }

            return success;
        }

        public bool RemovePageFromNavigationStack<T>() where T : Page
        {
	        pagesManager.CheckNavigationPage();
            var success = false;
            var navigation = pagesManager.NavigationPage.Navigation;

            // Only the lowest matching page is removed. The is test also matches subclasses of T.
            var page = navigation.NavigationStack.FirstOrDefault(x => x is T);
            if (page != null)
            {
                navigation.RemovePage(page);
                pagesManager.DisposePage(page);

                success = true;
            }

            return success;
        }


        /// <summary>
        /// Determines whether a page in navigation stack can be moved into top of the stack.
        /// </summary>
        private bool CanMoveInNavigationStack(Page page)
        {
            var cacheablePage = page as ICacheablePage;
            // The checks run in order and the first one that applies decides. A cached cacheable
            // page is moved only if an equal page is on the stack, so with no navigation page it
            // is built anew.
            if (cacheablePage?.IsCached == true)
            {
                return pagesManager.NavigationPage?.Navigation.NavigationStack
                    .OfType<ICacheablePage>().Any(p => cacheablePage.Equals(p)) ?? false;
            }

            // AllowMultipleInstances always leads to a new push, even when a page of the same type
            // is already shown.
            if (page is IPageExtension extensionPage && extensionPage.AllowMultipleInstances)
            {
                return false;
            }

            var canMove = false;
            var mainPage = Xamarin.Forms.Application.Current.MainPage;

            // Any page of the same runtime type as MainPage counts as movable, even when it is not
            // on the navigation stack.
            if (mainPage != null && page.GetType() == mainPage.GetType())
            {
                canMove = true;
            }
            else if (cacheablePage != null)
            {
                // A cacheable page that is not cached still matches by Equals. Other pages match
                // by runtime type, and with no navigation page the answer is false.
                canMove = pagesManager.NavigationPage?.Navigation.NavigationStack
                    .OfType<ICacheablePage>().Any(p => cacheablePage.Equals(p)) ?? false;
            }
            else
            {
                canMove = pagesManager.NavigationPage?.Navigation.NavigationStack
                    .Any(p => p.GetType() == page.GetType()) ?? false;
            }

            return canMove;
        }

        #endregion
    }
}
