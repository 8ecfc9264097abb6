/*
 * Permission flags for a tile on top of free access: PPV, network and local PVR, catchup,
 * blackout, package, region and stream availability.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface ITilePermissions : ITileFreeAccessMode
    {
        bool IsPpvEnabled { get; set; }

        bool IsNPvrEnabled { get; set; }

        bool IsLPvrEnabled { get; set; }

        bool IsCatchupEnabled { get; set; }

        bool IsBlackouted { get; set; }

        bool IsAllowedInPackage { get; set; }

        bool IsAllowedInRegion { get; set; }

        bool HasPlayableStream { get; set; }
    }
}
