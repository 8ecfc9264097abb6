/*
 * Player settings given by the app: the page key under which an asset's player page is opened.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public class PlayerConfig
    {
        public string AssetPageKey { get; set; }
    }
}
