/*
 * Settable switches for region restriction, catchup, network PVR, timeshift, series recording and
 * PPV features.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface IFeaturesManagmentModel
    {
        bool IsRegionRestrictionEnabled { get; set; }

        bool IsCatchupEnabled { get; set; }

        bool IsNPvrEnabled { get; set; }

        bool IsTimeshiftEnabled { get; set; }

        bool IsSeriesRecordingEnabled { get; set; }

        bool IsPpvEnabled { get; set; }
    }
}
