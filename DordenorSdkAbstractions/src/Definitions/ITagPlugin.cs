/*
 * Adds one tag to every crash report.
 */
using System.Collections.Generic;

namespace Dordenor.Sdk.Abstractions.Definitions
{
    public interface ITagPlugin
    {
        KeyValuePair<string, string> GetTag();
    }
}
