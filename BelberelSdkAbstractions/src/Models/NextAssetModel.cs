/*
 * Plain text fields describing the next asset. Unlike the other models, it raises no change
 * notifications.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public class NextAssetModel
    {
        public string Title { get; set; }
        public string Duration { get; set; }
        public string Categories { get; set; }
        public string SeasonEpisodeShortForm { get; set; }
    }
}
