/*
 * Adds no members, so it behaves exactly like TrackSettingsModel.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public class SubtitleSettingsModel : TrackSettingsModel
    {
    }
}
