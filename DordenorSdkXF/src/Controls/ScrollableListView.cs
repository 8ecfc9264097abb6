/*
 * A list view with a Scrolled event that fires only when OnScrolled is called. The parameterless
 * constructor uses element-retaining caching.
 */
using System;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls
{
	public class ScrollableListView : ListView
	{
		public ScrollableListView() : base(ListViewCachingStrategy.RetainElement) { }
		public ScrollableListView(ListViewCachingStrategy strategy) : base(strategy) { }
		public event EventHandler<ScrolledEventArgs> Scrolled;

		public void OnScrolled(ScrolledEventArgs args)
		{
			Scrolled?.Invoke(this, args);
		}
	}

}
