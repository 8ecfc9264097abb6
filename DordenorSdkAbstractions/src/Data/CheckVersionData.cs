/*
 * The result of the version check: the action and the version it refers to.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public class CheckVersionData
    {
        public CheckVersionAction Action { get; set; }

        public string Version { get; set; }
    }
}
