/*
 * Maps page names from one module to another by swapping the module prefix of page keys.
 * ConfigureNewPageNames fills the map from keys registered with the navigation service, and
 * GetPageForDestinationModuleName uses it when given the configured source module.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dordenor.Sdk.XF.Services.Implementations
{
    public class PageNamesManager : IPageNamesManager
    {
        protected readonly INavigationService navigationService;
        
        string currentSourceModuleName = string.Empty;

        public Dictionary<string, string> DestinationPageNames { get; set; } = new Dictionary<string, string>();
                
        public PageNamesManager(INavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        public void ConfigureNewPageNames(string sourceModuleName, string destinationModuleName)
        {
            currentSourceModuleName = sourceModuleName;

            // Substring match on the whole key, keeping the last dot segment. Distinct stops a
            // duplicate short name from making Add throw.
            var filteredPagesNames = navigationService.Pages.Where(p => p.Key.Contains(sourceModuleName))?
                .Select(p => p.Key.Split('.')?.LastOrDefault()).Distinct();

            // No dot is added when the destination already has one: source "Shop" with key
            // "Shop.Cart" and destination "Store" gives Cart -> "Store.Cart", while destination
            // "App.Store" gives "App.StoreCart".
            var dotSeparator = destinationModuleName.Contains(".") ? string.Empty : ".";

            DestinationPageNames.Clear();

            if (filteredPagesNames == null)
                return;

            foreach (var pageName in filteredPagesNames)
            {                
                if (!string.IsNullOrWhiteSpace(pageName))
                {
                    DestinationPageNames.Add(pageName, destinationModuleName + dotSeparator + pageName);
                }
            }           
        }

        public string GetPageForDestinationModuleName(string moduleName, string pageName)
        {
            string destinationPageName;

            // Uses the map when moduleName is a substring of the configured source; an unmapped
            // page name then yields null. Before any configuration the source is empty, so only an
            // empty moduleName uses the map.
            if (currentSourceModuleName.Contains(moduleName))
                DestinationPageNames.TryGetValue(pageName, out destinationPageName);
            else
            {
                var dotSeparator = moduleName.Contains(".") ? string.Empty : ".";
                destinationPageName = moduleName + dotSeparator + pageName;
            }

            return destinationPageName;
        }
    }
}
