/*
 * Visibility flags for network PVR icons: schedule and delete for single recordings and for
 * series, and delete recording.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface INetworkPvrIconVisibility
    {
        bool IsScheduleNetworkRecordVisible { get; set; }

        bool IsDeleteScheduleRecordVisible { get; set; }
       
        bool IsScheduleSeriesRecordVisible { get; set; }

        bool IsDeleteScheduleSeriesRecordVisible { get; set; }

        bool IsDeleteNetworkRecordingVisible { get; set; }
    }
}
