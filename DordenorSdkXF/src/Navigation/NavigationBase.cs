/*
 * Base of the navigation systems: the subjects each one reports its navigations and closed pages through.
 */
using System;
using System.Reactive.Subjects;
using Dordenor.Sdk.XF.Services;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Navigation
{
    public abstract class NavigationBase : INavigationEvents
    {
        protected readonly Subject<Page> beforeNavigation = new Subject<Page>();
        protected readonly Subject<Page> afterNavigation = new Subject<Page>();
        protected readonly Subject<Page> whenPageClosed = new Subject<Page>();

        public IObservable<Page> BeforeNavigation => this.beforeNavigation;

        public IObservable<Page> AfterNavigation => this.afterNavigation;

        public IObservable<Page> WhenPageClosed => this.whenPageClosed;
    }
}
