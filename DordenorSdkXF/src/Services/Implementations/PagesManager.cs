/*
 * Keeps a registry from page keys to page types, built by scanning an assembly, and creates page
 * instances for a type. A page returned by the cache provider is preferred. Keys are type names
 * with "Page" removed, with idiom or platform markers stripped when they match the running device.
 * GetInstanceAsync finds the key by a reverse lookup, asks the cache, falls back to Activator and
 * stamps cacheable pages with the key and parameter. NavigationPage is set through SetupNavigation
 * and checked by CheckNavigationPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Dordenor.Sdk.Portable.Logging;
using Dordenor.Sdk.XF.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Services.Implementations
{
    public class PagesManager : IInternalPagesManager
    {
        /// <summary>
        /// Static, so one lock is shared by every instance, and it guards only reads and writes of
        /// the navigationPage field.
        /// </summary>
        private static readonly object navigationPagePadlock = new object();
        private readonly IPageCacheProvider pageCacheProvider;
        private NavigationPage navigationPage;

        /// <summary>
        /// A later registration with an existing key replaces the earlier type.
        /// </summary>
        public Dictionary<string, Type> Pages { get; private set; } = new Dictionary<string, Type>();

        public PagesManager(IPageCacheProvider pageCacheProvider)
        {
            this.pageCacheProvider = pageCacheProvider;
        }

        public NavigationPage NavigationPage
        {
            get
            {
                NavigationPage toreturn;
                lock (navigationPagePadlock)
                {
                    toreturn = navigationPage;
                }
                return toreturn;
            }
            private set
            {
                lock (navigationPagePadlock)
                {
                    navigationPage = value;
                }
            }
        }

        public void SetupNavigation(NavigationPage navigationPage)
        {
            NavigationPage = navigationPage;
        }

        public async Task<Page> GetInstanceAsync(Type type, object parameter)
        {
            // The key is null when the type was never registered, and it is still passed to the
            // cache provider.
            var pageKey = GetPageKeyFromType(type);
            var cachedPage = await pageCacheProvider.LoadAsync(pageKey, parameter);
            Page pageInstance = cachedPage;
            if (pageInstance == null)
            {
                // With a parameter, Activator looks for a constructor taking that argument and
                // throws MissingMethodException when none fits. A type not deriving from Page
                // yields null through the as cast.
                pageInstance = parameter != null
                               ? Activator.CreateInstance(type, parameter) as Page
                               : Activator.CreateInstance(type) as Page;
            }
            Contract.Requires<ArgumentNullException>(pageInstance != null,
                $"Can't create a proper instance of a page with given type: {type}");

            // This runs for cached pages too, so a cached instance carries the key and parameter
            // of the current request.
            if (pageInstance is ICacheablePage cacheablePage)
            {
                cacheablePage.PageKey = pageKey;
                cacheablePage.PageParameter = parameter;
            }
            return pageInstance;
        }

        public Task<Page> GetInstanceAsync(Type type)
        {
            return GetInstanceAsync(type, parameter: null);
        }

        public Task<Page> GetInstanceAsync<T>() where T : Page
        {
            return GetInstanceAsync(typeof(T));
        }

        public Task<Page> GetInstanceAsync<T>(object parameter) where T : Page
        {
            return GetInstanceAsync(typeof(T), parameter);
        }

        public void RegisterPages(Assembly assembly)
        {
            // For example, MyApp.Pages.LoginPortraitPage qualifies: its namespace ends with
            // ".Pages" and its name ends with "Page".
            var views = assembly.DefinedTypes.Where(t => (t.Namespace != null) && t.Namespace.EndsWith(".Pages") && t.Name.EndsWith("Page"));
            foreach (var view in views)
            {
                Type type = view.AsType();
                // Replace removes every occurrence of "Page", not only the suffix, so
                // "PageListPage" becomes "List".
                string key = type.Name.Replace("Page", "") ?? "";
                // Check page layout
                if (key.Contains("Portrait") || key.Contains("Landscape"))
                {
                    key = CheckPageIdiom(key);
                }
                // Check os
                if (key.Contains("Ios") || key.Contains("Android"))
                {
                    key = CheckPagePlatform(key);
                }
                lock (Pages)
                {
                    // Different types can collapse to one key. On iOS, "LoginIosPage" and
                    // "LoginPage" both become "Login", and whichever DefinedTypes lists last wins.
                    Pages[key] = type;
                }
            }
        }

        public void DisposePage(Page page)
        {
            // Cached pages are kept alive for reuse, and pages that are not IDisposable are left
            // alone.
            if (page == null || ((page as ICacheablePage)?.IsCached ?? false))
            {
                return;
            }
            (page as IDisposable)?.Dispose();
        }

        private string CheckPageIdiom(string typeName)
        {
            // If the current idiom is phone, remove Portrait from page key
            // If the idiom is tablet, remove Landscape from page key.
            var result = typeName;
            TargetIdiom idiom = Device.Idiom;
            // On a phone, "LoginPortrait" becomes "Login" and "LoginLandscape" stays as it is. On
            // a tablet, "LoginLandscape" becomes "Login". A name with both markers, or any other
            // idiom, keeps the key unchanged.
            if (idiom == TargetIdiom.Phone && !typeName.Contains("Landscape"))
            {
                result = typeName.Replace("Portrait", "");
            }
            else if (idiom == TargetIdiom.Tablet && !typeName.Contains("Portrait"))
            {
                result = typeName.Replace("Landscape", "");
            }
            return result;
        }

        private string CheckPagePlatform(string typeName)
        {
            var result = typeName;
            // Only Android and iOS strip their own marker, and only when the other platform's
            // marker is absent. On Android, "LoginAndroid" becomes "Login" while "LoginIos" stays.
            // Other platforms keep the key.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    if (!typeName.Contains("Ios"))
                    {
                        result = typeName.Replace("Android", "");
                    }
                    break;
                case Device.iOS:
                    if (!typeName.Contains("Android"))
                    {
                        result = typeName.Replace("Ios", "");
                    }
                    break;
            }
            return result;
        }

        public void CheckPagesConfiguration(Type type)
        {
            // This checks only that type is non-null, not that it is in Pages.
            Contract.Requires<ArgumentNullException>(type != null,
                "Please call method RegisterPages on IPagesManager with desired type before using this method!");
        }

        public void CheckNavigationPage()
        {
            Contract.Requires<ArgumentNullException>(NavigationPage != null,
                $"Please call method SetupNavigation on NavigationService before using this method!");
        }

        private string GetPageKeyFromType(Type type)
        {
            // This is a linear reverse search that returns null when the type is absent. If
            // several keys map to the type, the dictionary's enumeration order picks one.
            return Pages.Where(kv => kv.Value == type).Select(kv => kv.Key).FirstOrDefault();
        }

        private string GetPageKeyFromType<T>() where T : Page
        {
            return GetPageKeyFromType(typeof(T));
        }
    }
}
