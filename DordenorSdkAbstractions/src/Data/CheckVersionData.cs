/*
 * The result of the version check: the action, the version it refers to and what to show the user.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public class CheckVersionData
    {
        public CheckVersionAction Action { get; set; }

        public string Version { get; set; }

        public string DefaultTitle { get; set; }

        public string DefaultText { get; set; }

        public string HelpUrl { get; set; }

        public string ShopUrl { get; set; }
    }
}
