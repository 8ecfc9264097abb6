/*
 * Tracks the page on screen and resolves its registered key by matching the page's exact runtime
 * type against navigationService.Pages. The previous key is kept as well. Each UpdateCurrentPage
 * pushes the page on PageUpdated and then an OnPageUpdated signal on ToolbarTrackerUpdated.
 * Collection changes in the internal ToolbarTracker push ToolbarUpdated on that same stream.
 * Dispose detaches the handler and completes and disposes both subjects.
 */
using System;
using System.Linq;
using System.Reactive.Subjects;
using Dordenor.Sdk.XF.Data;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Dordenor.Sdk.XF.Services.Implementations
{
    public class PageTrackerService : IPageTrackerService
    {
        private readonly INavigationService navigationService;
        private readonly ToolbarTracker toolbarTracker;
        private readonly Subject<Page> pageUpdated = new Subject<Page>();
        private readonly Subject<ToolbarTrackerUpdateType> toolbarTrackerUpdated = new Subject<ToolbarTrackerUpdateType>();
        private bool isDisposed;

        public Page CurrentPage { get; private set; }
        public string CurrentPageKey { get; private set; }
        public IObservable<Page> PageUpdated => pageUpdated;
        public string PreviousPageKey { get; private set; }
        public IObservable<ToolbarTrackerUpdateType> ToolbarTrackerUpdated => toolbarTrackerUpdated;

        public PageTrackerService(INavigationService navigationService)
        {
            this.navigationService = navigationService;
            toolbarTracker = new ToolbarTracker();
            toolbarTracker.CollectionChanged += ToolbarTracker_CollectionChanged;
        }

        public void UpdateCurrentPage(Page page)
        {
            // On the first call there is no current page, so PreviousPageKey stays null. After
            // that it takes the replaced page's key, even when that key was null.
            if (CurrentPage != null)
            {
                PreviousPageKey = CurrentPageKey;
            }
            CurrentPage = page;
            // The key is null when Pages is null or when no entry's type equals the page's exact
            // type, because FirstOrDefault yields a default pair whose Key is null. A null page
            // throws here whenever Pages is not null.
            CurrentPageKey = navigationService.Pages?
                                              .FirstOrDefault(kvp => kvp.Value == CurrentPage.GetType()).Key;
            // The state is updated before publishing, so PageUpdated subscribers already see the
            // new CurrentPage and CurrentPageKey, and they get the page before the toolbar signal.
            pageUpdated.OnNext(page);
            toolbarTrackerUpdated.OnNext(ToolbarTrackerUpdateType.OnPageUpdated);
        }

        private string FindPageKey(Page page)
        {
            return navigationService.Pages?
                                    .FirstOrDefault(kvp => kvp.Value == page.GetType()).Key;
        }

        private void ToolbarTracker_CollectionChanged(object sender, EventArgs e)
        {
            toolbarTrackerUpdated.OnNext(ToolbarTrackerUpdateType.ToolbarUpdated);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (isDisposed) return;
            if (disposing)
            {
                toolbarTracker.CollectionChanged -= ToolbarTracker_CollectionChanged;

                // Subscribers get OnCompleted before the subject is disposed. Rx subjects throw
                // ObjectDisposedException on OnNext after Dispose, so UpdateCurrentPage must not
                // run after disposal.
                pageUpdated.OnCompleted();
                pageUpdated.Dispose();

                toolbarTrackerUpdated.OnCompleted();
                toolbarTrackerUpdated.Dispose();
            }

            isDisposed = true;
        }
    }
}
