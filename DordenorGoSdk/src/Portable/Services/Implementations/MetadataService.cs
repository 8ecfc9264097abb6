/*
 * The metadata line of a VOD asset: its category names followed by its year, separated by commas.
 */
using System.Collections.Generic;
using System.Linq;
using Belberel.Sdk.Abstractions.DataModels;
using DordenorGo.Sdk.Abstractions.Services;

namespace DordenorGo.Sdk.Portable.Services.Implementations
{
    public class MetadataService : IMetadataService
    {
        public string GetMetadata(VodDataModel vod)
        {
            var parts = new List<string>();
            if (vod.Categories != null)
            {
                parts.AddRange(vod.Categories.Select(c => c.Name).Where(n => !string.IsNullOrWhiteSpace(n)));
            }

            if (vod.Year.HasValue)
            {
                parts.Add(vod.Year.Value.ToString());
            }

            return string.Join(", ", parts);
        }
    }
}
