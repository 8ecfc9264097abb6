/*
 * Declares a playlist set up from PlaybackData, exposing a default item, the current item, a
 * VOD-to-live flag and an observable of items ready to play.
 */
using System;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlaylistManager
    {
        bool IsVodToLiveEnabled { get; }
        void SetupManager(PlaybackData playbackData);
        PlaybackItem DefaultPlaybackItem { get; }
        PlaybackItem GetCurrentPlaybackItem();
        IObservable<PlaybackItem> OnItemReadyToPlay { get; }
    }
}
