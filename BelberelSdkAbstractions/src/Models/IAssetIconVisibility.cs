/*
 * Mutable flags for which play, progress, purchase, package, recording, region and login elements
 * an asset view shows.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface IAssetIconVisibility
    {
        bool CanPlay { get; set; }

        bool IsProgressBarVisible { get; set; }

        bool IsBuyExternalVisible { get; set; }

        bool IsPackageInformationIsVisible { get; set; }

        bool IsRecordingIndictatorVisible { get; set; }

        bool IsRegionErrorVisible { get; set; }

        bool IsLoginButtonVisibile { get; set; }
    }
}
