/*
 * Declares setup of a playback notification from a content title, plus a settable enabled flag.
 */
namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlaybackNotification
    {
        void SetupPlaybackNotification(string contentTitle);
        bool IsPlaybackNotificationEnabled { get; set; }
    }
}
