/*
 * Cast media type codes; declaration order differs from the values, so TvShow is 2 and User is
 * 100.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum CastMediaType
    {
        MediaTypeGeneric = 0,
        MediaTypeMovie = 1,
        MediaTypeMusicTrack = 3,
        MediaTypePhoto = 4,
        MediaTypeTvShow = 2,
        MediaTypeUser = 100
    }
}
