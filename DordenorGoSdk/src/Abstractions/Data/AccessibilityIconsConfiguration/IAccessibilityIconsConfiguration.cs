/*
 * The short marks shown on tiles for accessible content: audio description, sign language and subtitles.
 */
namespace DordenorGo.Sdk.Abstractions.Data.AccessibilityIconsConfiguration
{
    public interface IAccessibilityIconsConfiguration
    {
        string AudioDescriptionIcon { get; }

        string SignLanguageIcon { get; }

        string SubtitlesIcon { get; }
    }
}
