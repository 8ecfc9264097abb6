/*
 * The FAQ address for each app language, as the setting Dordenor.Go.Cms.MultilanguageFaqUrls holds it.
 */
using System.Collections.Generic;

namespace Dordenor.Sdk.Abstractions.Data
{
    public class MultilanguageFaqUrls
    {
        public Dictionary<string, string> FaqUrls { get; set; }
    }
}
