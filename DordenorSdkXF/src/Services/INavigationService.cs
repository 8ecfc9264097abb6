/*
 * Declares the navigation contract: going back, replacing the main page, and reaching separate
 * modal, page and popup navigators. It adds a registry of page types by name to the members
 * inherited for the current page and navigation events.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Sdk.XF.Data;
using Dordenor.Sdk.XF.Navigation;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Services
{
    public interface INavigationService : INavigationCurrentPage, INavigationEvents
    {
        /// <summary>
        /// Publishes a NavigationHistory value for navigations.
        /// </summary>
        IObservable<NavigationHistory> WhenNavigating { get; }

        Dictionary<string, Type> Pages { get; }

        INavigationModals NavigationModals { get; }

        INavigationPages NavigationPages { get; }

        INavigationPopups NavigationPopups { get; }

        Task GoBackAsync();

        Task GoBackAsync(bool animated);

        void ForceSetMainPage(Page page);

        string PoppedPageName { get; }

        void SetupNavigation(NavigationPage navigationPage);

        TPage GetPage<TPage>() where TPage : Page;

        Task CloseAllPagesAsync();

        void HideNavigationBar();

        void ShowNavigationBar();
    }
}
