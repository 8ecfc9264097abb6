/*
 * Visibility flags for local PVR delete and schedule icons.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface ILocalPvrIconVisibility
    {
        bool IsDeleteLocalRecordVisible { get; set; }

        bool IsLocalScheduleRecordVisible { get; set; }
    }
}
