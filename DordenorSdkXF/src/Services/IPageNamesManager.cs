/*
 * Declares the mapping that renames pages from a source module to a destination module.
 */
using System.Collections.Generic;

namespace Dordenor.Sdk.XF.Services
{
    public interface IPageNamesManager
    {
        Dictionary<string, string> DestinationPageNames { get; set; }

        void ConfigureNewPageNames(string sourceModuleName, string destinationModuleName);

        string GetPageForDestinationModuleName(string moduleName, string pageName);
    }
}
