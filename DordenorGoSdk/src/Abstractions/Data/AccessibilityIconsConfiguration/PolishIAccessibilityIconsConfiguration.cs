/*
 * The accessibility marks used on Polish television: AD (audiodeskrypcja), JM (język migowy) and N (napisy).
 */
namespace DordenorGo.Sdk.Abstractions.Data.AccessibilityIconsConfiguration
{
    public class PolishIAccessibilityIconsConfiguration : IAccessibilityIconsConfiguration
    {
        public string AudioDescriptionIcon => "AD";

        public string SignLanguageIcon => "JM";

        public string SubtitlesIcon => "N";
    }
}
