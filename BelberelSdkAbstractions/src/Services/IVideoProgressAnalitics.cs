/*
 * Declares asset-change notification by title, and a progress report taking a percentage as a
 * double.
 */
namespace Belberel.Sdk.Abstractions.Services
{
    public interface IVideoProgressAnalitics
    {
        void NotifyAssetChange(string assetTitle);
        void TrySendVideoProgress(double percentageProgress);
    }
}
