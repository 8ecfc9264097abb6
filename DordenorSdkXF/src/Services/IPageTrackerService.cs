/*
 * Declares tracking of the current page, its key and the previous key, with observables for page
 * and toolbar updates. UpdateCurrentPage is the only member that changes them.
 */
using System;
using Dordenor.Sdk.XF.Data;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Services
{
    public interface IPageTrackerService
    {
        Page CurrentPage { get; }

        string CurrentPageKey { get; }

        IObservable<Page> PageUpdated { get; }

        string PreviousPageKey { get; }

        IObservable<ToolbarTrackerUpdateType> ToolbarTrackerUpdated { get; }

        void UpdateCurrentPage(Page page);
    }
}
