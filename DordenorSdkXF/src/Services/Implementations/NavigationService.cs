/*
 * Merges popup, modal and page-stack navigation behind one service and exposes navigation as
 * observable streams. CurrentPage picks the topmost active page, looking at popups first, then
 * modals, then the navigation stack. SetupNavigation attaches Popped and PoppedToRoot handlers to
 * the NavigationPage held by the pages manager. Each popped page is announced on WhenPageClosed,
 * disposed and taken off the stack. Pages evicted from the page cache are disposed only when they
 * are no longer on that stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Dordenor.Sdk.Portable.Logging;
using Dordenor.Sdk.XF.Controllers;
using Dordenor.Sdk.XF.Extensions;
using Dordenor.Sdk.XF.Navigation;
using Dordenor.Sdk.XF.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Services.Implementations
{
	public partial class NavigationService : INavigationService, INavigationCurrentPage, INavigationEvents, IDisposable
	{
		private static readonly object navigationPagePadlock = new object();

		private readonly IPageCacheProvider pageCacheProvider;
		Subject<Page> beforeNavigation = new Subject<Page>();
		Subject<Page> afterNavigation = new Subject<Page>();
		Subject<NavigationHistory> whenNavigating = new Subject<NavigationHistory>();
		Subject<Page> whenPageClosed = new Subject<Page>();
		private readonly IInternalPagesManager pagesManager;
		private bool disposed;

		public NavigationService(INavigationModals navigationModals, INavigationPages navigationPages,
			INavigationPopups navigationPopups, IInternalPagesManager pagesManager, IPageCacheProvider pageCacheProvider)
		{
			NavigationModals = navigationModals;
			NavigationPages = navigationPages;
			NavigationPopups = navigationPopups;
			this.pageCacheProvider = pageCacheProvider;
			this.pagesManager = pagesManager;
			SetupEvents(new INavigationEvents[] { NavigationModals, NavigationPages, NavigationPopups });
			// CurrentPage is read when the next page is announced, so each NavigationHistory pairs
			// the page being left with the page being opened.
			BeforeNavigation.Subscribe(OnNavigating);
			// Hides the menu whenever navigation lands on an ExtendedMasterDetailPage.
			AfterNavigation.OfType<ExtendedMasterDetailPage>().Subscribe(page => { page.HideMenu(); });
			// The cache only reports evictions; disposing the evicted page is done here, in
			// OnPageRemovedFromCache.
			this.pageCacheProvider.WhenPageRemovedFromCache.Subscribe(OnPageRemovedFromCache);
		}

		internal NavigationPage NavigationPage => pagesManager.NavigationPage;

		public INavigationModals NavigationModals { get; }
		public INavigationPages NavigationPages { get; }
		public INavigationPopups NavigationPopups { get; }


		public IObservable<Page> BeforeNavigation => beforeNavigation;
		public IObservable<Page> AfterNavigation => afterNavigation;
		public IObservable<NavigationHistory> WhenNavigating => whenNavigating;
		public IObservable<Page> WhenPageClosed => whenPageClosed;

		private void OnNavigating(Page nextPage) =>
			whenNavigating.OnNext(new NavigationHistory(CurrentPage, nextPage));

		public Dictionary<string, Type> Pages => pagesManager.Pages;

		public void Configure(string key, Type type)
		{
			// Locks the dictionary shared with the pages manager, so concurrent Configure calls do
			// not corrupt it; an existing key is overwritten rather than rejected.
			lock (Pages)
				if (Pages.ContainsKey(key))
					Pages[key] = type;
				else
					Pages.Add(key, type);
		}

		public string CurrentPageKey
		{
			get
			{
				// Empty string when there is no current page; when no entry maps to its type,
				// FirstOrDefault yields a default pair whose Key is null.
				var page = string.Empty;
				var currentPage = CurrentPage;
				if (currentPage != null && Pages != null)
					page = Pages.FirstOrDefault(kvp => kvp.Value == currentPage.GetType()).Key;

				return page;
			}
		}

		public Page CurrentPage
		{
			get
			{
				// Pages implementing IContentPage count only while IsActive; all other pages
				// always count.
				Func<Page, bool> pageFilter = p => p is IContentPage contentPage ? contentPage.IsActive : true;

				var currentPopup = PopupNavigation.Instance.PopupStack.LastOrDefault(pageFilter);
				if (currentPopup == null)
					currentPopup = NavigationPage?.Navigation?.ModalStack.LastOrDefault(pageFilter);

				if (currentPopup == null)
					currentPopup = NavigationPage?.Navigation?.NavigationStack?.LastOrDefault(pageFilter);
                
				// Unwraps one level: a TabbedPage becomes its selected tab, then a
				// MasterDetailPage becomes its Detail. A master-detail inside a tab is unwrapped,
				// but a tab inside a Detail is returned as the TabbedPage.
				if (currentPopup is TabbedPage tab)
					currentPopup = tab.CurrentPage;

				if (currentPopup is MasterDetailPage mdp)
					currentPopup = mdp.Detail;

				return currentPopup;
			}
		}
		
		public async Task CacheCurrentPage()
		{
			var page = CurrentPage;
			// Only pages implementing ICacheablePage can be stored; the cache keys them by their
			// own equality.
			Contract.Requires<ArgumentException>(page is ICacheablePage, $"Current page {page.GetType().Name} does not implement ICacheablePage");
			await pageCacheProvider.StoreAsync(page as ICacheablePage);
		}

		public async Task CacheCurrentPage(string cacheKey)
		{
			var page = CurrentPage;
			Contract.Requires<ArgumentException>(page is ICacheablePage, $"Current page {page.GetType().Name} does not implement ICacheablePage");
			// The key-based store rejects a key already held by another page and a page already
			// cached under a different key.
			await pageCacheProvider.StoreByKeyAsync(cacheKey, page as ICacheablePage);
		}
        
		public BaseController CurrentController
		{
			get
			{
				// Null when there is no current page or its BindingContext is not a
				// BaseController.
				BaseController currentController = null;

				var page = CurrentPage;
				if (page != null)
					currentController = page.BindingContext as BaseController;

				return currentController;
			}
		}

		public async Task GoBackAsync()
		{
			await GoBackAsync(true);
		}

		public async Task GoBackAsync(bool animated)
		{
			this.pagesManager.CheckNavigationPage();
			// The pop raises NavigationPage.Popped, which routes the page to HandlePoppedEvent for
			// disposal.
			await NavigationPage.Navigation.PopAsync(animated);
		}

		public void ForceSetMainPage(Page page)
		{
			// The old main page is disposed directly, without raising WhenPageClosed.
			pagesManager.DisposePage(Application.Current.MainPage);
			Application.Current.MainPage = page;
		}

		public string PoppedPageName { get; private set; }

		public void SetupNavigation(NavigationPage navigationPage)
		{
			// Detaches from the previous NavigationPage first, so a replaced page no longer drives
			// disposal and a second SetupNavigation does not double-subscribe.
			if (NavigationPage != null)
			{
				NavigationPage.PoppedToRoot -= NavigationPage_PoppedToRoot;
				NavigationPage.Popped -= NavigationPage_Popped;
			}

			pagesManager.SetupNavigation(navigationPage);

			NavigationPage.Popped += NavigationPage_Popped;
			NavigationPage.PoppedToRoot += NavigationPage_PoppedToRoot;
		}

		private void NavigationPage_PoppedToRoot(object sender, NavigationEventArgs e)
		{
			// Each page removed by a pop-to-root is handled as if popped singly. The list is
			// copied before handling starts, because the handler may change the stack.
			if (e is PoppedToRootEventArgs rootArgs && rootArgs.PoppedPages != null)
				foreach (var poppedPage in rootArgs.PoppedPages.ToList())
					HandlePoppedEvent(sender, new NavigationEventArgs(poppedPage));
		}

		private void NavigationPage_Popped(object sender, NavigationEventArgs e)
		{
			HandlePoppedEvent(sender, e);
		}

		private void HandlePoppedEvent(object sender, NavigationEventArgs args)
		{
			// The page is announced and its type name recorded before disposal, so subscribers
			// still receive the live page.
			whenPageClosed.OnNext(args.Page);
			PoppedPageName = args.Page.GetType().Name;
			pagesManager.DisposePage(args.Page);

			var pageStack = NavigationPage?.Navigation?.NavigationStack?.ToList();
			// Removes the page if it is still on the stack after being popped; any exception from
			// RemovePage is ignored.
			if (pageStack != null && pageStack.IndexOf(args.Page) != -1)
			{
				try
				{
					NavigationPage.Navigation.RemovePage(args.Page);
				}
				catch (Exception)
				{
				}
			}
		}

		private void OnPageRemovedFromCache(Page page)
		{
			var pageStack = NavigationPage?.Navigation?.NavigationStack?.ToList();
			// A page evicted from the cache while still on the navigation stack is kept alive; it
			// is disposed later, when popped.
			if (pageStack == null || pageStack.IndexOf(page) == -1)
				pagesManager.DisposePage(page);
		}

		public TPage GetPage<TPage>() where TPage : Page
		{
			var pages = NavigationPage?.Navigation?.NavigationStack;
			if (pages != null && pages.Any())
			{
				// The stack is scanned from the root upward, so the lowest page of type TPage is
				// returned; null when none is found.
				foreach (var page in pages)
				{
					if (page is TPage pPage)
						return pPage;
				}
			}

			return default;
		}

		public async Task CloseAllPagesAsync()
		{
			// The count is read once, and one fewer pop than that is done, so the root stays: a
			// count of 4 gives 3 GoBackAsync calls.
			for (int i = NavigationPages.NavigationStackCount; i > 1; i--)
			{
				await GoBackAsync();
			}
		}

		public void HideNavigationBar()
		{
			// Affects only the NavigationPage's current page; other pages keep their own bar
			// setting.
			if (NavigationPage?.CurrentPage != null)
				NavigationPage.SetHasNavigationBar(NavigationPage.CurrentPage, false);
		}

		public void ShowNavigationBar()
		{
			if (NavigationPage?.CurrentPage != null)
				NavigationPage.SetHasNavigationBar(NavigationPage.CurrentPage, true);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The disposed flag makes repeated Dispose calls no-ops.
			if (!disposed)
			{
				if (disposing)
				{
					whenNavigating.Dispose();
					whenPageClosed.Dispose();
				}

				disposed = true;
			}
		}
	}
}
