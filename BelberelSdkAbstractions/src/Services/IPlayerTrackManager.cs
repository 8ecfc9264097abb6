/*
 * Declares management of subtitle, audio and quality tracks: setup from a PlayerModel, teardown,
 * reacting to loaded track lists, selection by TrackModel, and asynchronous defaults chosen by
 * language.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerTrackManager
    {
        /// <summary>
        /// A settable array of MediaTrackResult exposed through this interface.
        /// </summary>
        MediaTrackResult[] MediaTracks { get; set; }
        void DestroyTrackManagers();
        void InitializeTrackManagers(PlayerModel playerModel);
        void OnTracksLoaded(IEnumerable<string> subtitlesNames, IEnumerable<string> audioNames, IEnumerable<QualityModel> qualities);
        void SelectAudio(TrackModel trackModel);
        void SelectQuality(TrackModel trackModel);
        void SelectSubtitles(TrackModel trackModel);
        /// <summary>
        /// subType is nullable, so callers may pass a language with null.
        /// </summary>
        Task SetDefaultAudioSettingsAsync(string language, MediaTrackSubtype? subType);
        Task SetDefaultSubtitlesSettingsAsync(string language, MediaTrackSubtype? subType);
    }
}
