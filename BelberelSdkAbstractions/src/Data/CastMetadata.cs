/*
 * What a cast receiver shows for the media: title, images and media type.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class CastMetadata
    {
        public string Title { get; set; }

        public string[] ImagesUrls { get; set; }

        public CastMediaType MediaType { get; set; }
    }
}
