/*
 * EPG tile metadata that adds episode and season numbers as strings, and combined display strings.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface ITileMetadataEpg : ITileMetadata
    {
        string EpisodeNum { get; set; }

        string SeasonNum { get; set; }

        string SeasonEpisodeShortForm { get; set; }

        string GenreWithSeasonEpisode { get; set; }
    }
}
