/*
 * Locates the app's navigation page and its current page. FindNavigationPage inspects
 * Application.Current.MainPage directly, while GetCurrentPage asks the registered
 * INavigationService through a short-lived scope.
 */
using Autofac;

using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.XF.Services;

using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Utils
{
    public static class PageUtil
    {
        /// <summary>
        /// Returns null when MainPage is unset, when it is neither a NavigationPage nor a
        /// MasterDetailPage, or when its Detail is not a NavigationPage.
        /// </summary>
        public static NavigationPage FindNavigationPage()
        {
            NavigationPage navigationPage = null;

            if (Application.Current.MainPage != null)
            {
                if (Application.Current.MainPage is NavigationPage)
                {
                    navigationPage = Application.Current.MainPage as NavigationPage;
                }
                // Flyout pattern
                else if (Application.Current.MainPage is MasterDetailPage)
                {
                    navigationPage = (Application.Current.MainPage as MasterDetailPage).Detail as NavigationPage;
                }
            }

            return navigationPage;
        }

        public static Page GetCurrentPage()
        {
            if (AppContainer.Container == null)
            {
                // For design-time only!
                return null;
            }

            Page currentPage = null;

            using (var scope = AppContainer.Container.BeginLifetimeScope())
            {
                var navigationService = scope.Resolve<INavigationService>();
                // The page is read before the scope is disposed, and only the page reference
                // leaves the using block.
                currentPage = navigationService.CurrentPage;
            }

            return currentPage;
        }
    }
}
