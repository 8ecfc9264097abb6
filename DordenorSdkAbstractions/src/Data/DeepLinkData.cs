/*
 * A parsed deep link: its host and its query values by name.
 */
using System.Collections.Generic;

namespace Dordenor.Sdk.Abstractions.Data
{
    public class DeepLinkData
    {
        public DeepLinkData(string host, Dictionary<string, string> values)
        {
            this.Host = host;
            this.Values = values;
        }

        public string Host { get; }

        public Dictionary<string, string> Values { get; }
    }
}
