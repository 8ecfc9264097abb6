/*
 * Notifications of a navigation system: the page about to be shown, the page shown, and the page closed.
 */
using System;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Services
{
    public interface INavigationEvents
    {
        IObservable<Page> BeforeNavigation { get; }

        IObservable<Page> AfterNavigation { get; }

        IObservable<Page> WhenPageClosed { get; }
    }
}
