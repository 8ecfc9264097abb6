/*
 * Timing plus asset type, a read-only current flag and two progress values.
 */
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Models
{
    public interface ITileProgress : ITileTiming
    {
        AssetType AssetType { get; set; }

        bool IsCurrent { get; }

        double Progress { get; set; }

        double WatchingProgress { get; set; }
    }
}
