/*
 * Region-limited and play icon visibility flags for the TV guide.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface ITvGuideIconVisibilityModel
    {
        bool IsRegionLimitedVisible { get; set; }
        bool IsPlayVisible { get; set; }
    }
}
