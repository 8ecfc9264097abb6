/*
 * Read-only switches for showing an asset's description, countries, year, original title and title
 * description.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface IAssetMetadataVisibilityModel
    {
        bool ShowAssetDescription { get; }

        bool ShowCountries { get; }

        bool ShowYear { get; }

        bool ShowOriginalTitle { get; }

        bool ShowTitleDescription { get; }
    }
}
