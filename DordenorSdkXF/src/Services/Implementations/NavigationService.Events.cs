/*
 * Passes the notifications of the modal, page and popup navigation systems on through the navigation service's own subjects.
 */
using System;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Services.Implementations
{
	public partial class NavigationService
	{
		private void SetupEvents(INavigationEvents[] navigationEvents)
		{
			foreach (var events in navigationEvents)
			{
				events.BeforeNavigation.Subscribe(page => beforeNavigation.OnNext(page));
				events.AfterNavigation.Subscribe(page => afterNavigation.OnNext(page));
				events.WhenPageClosed.Subscribe(page => whenPageClosed.OnNext(page));
			}
		}
	}
}
