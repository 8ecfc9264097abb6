/*
 * Holds one pending deep link. RegisterLink parses a URI into its host plus query values,
 * replacing any earlier link, and GetDeepLink returns the link once and then clears it.
 */
using System;
using System.Linq;

using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.XF.Services.Implementations
{
    public class DeepLinkManager
    {
        private static DeepLinkManager instance;
        private DeepLinkData currentDeepLink;

        public static DeepLinkManager Instance =>
            instance ?? (instance = new DeepLinkManager());

        private DeepLinkManager()
        {
        }

        public void RegisterLink(Uri uri)
        {
            var host = uri.Host;

            // The query text is lowercased and split on ? and &, and only name=value pairs
            // containing a single '=' are kept. When a name repeats, the first value wins, so
            // "?Id=5&id=7&flag" gives {id: 5}.
            var values = uri.Query.ToLowerInvariant()
                .Split('?', '&')
                .Where(s => !string.IsNullOrWhiteSpace(s))
                .Select(s => s.Split('='))
                .Where(i => i.Length == 2)
                .GroupBy(i => i[0], i => i[1])
                .ToDictionary(g => g.Key, g => g.FirstOrDefault());

            this.currentDeepLink = new DeepLinkData(host, values);
        }

        public DeepLinkData GetDeepLink()
        {
            var deeplink = this.currentDeepLink;
            this.currentDeepLink = null;

            return deeplink;
        }
    }
}
