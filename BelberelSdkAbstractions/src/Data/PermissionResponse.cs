/*
 * What the user may do with an asset: play it, record it, and why not (stream, package, region, blackout).
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class PermissionResponse
    {
        public bool CanPlay { get; set; }

        public bool IsPlayAvailable { get; set; }

        public bool HasPlayableStream { get; set; }

        public bool IsAllowedInPackage { get; set; }

        public bool IsAllowedInRegion { get; set; }

        public bool IsBlackouted { get; set; }

        public bool CanRecordLocalPvr { get; set; }

        public bool CanRecordNetworkPvr { get; set; }

        public bool CanRecordSeriesNetworkPvr { get; set; }
    }
}
