/*
 * Subtitle-track contract over ITracksManager, shaped like the audio one: loaded names with media
 * tracks, default language, subtype and enabled flag, and selection by model or by language and
 * optional subtype.
 */
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Models;
using System.Collections.Generic;

namespace Belberel.Sdk.Portable.Services
{
    public interface ISubtitlesManager : ITracksManager
    {
        bool AreDefaultSubtitlesEnabled { get; }
        string DefaultLanguageCode { get; }
        MediaTrackSubtype? DefaultSubType { get; }

        void OnTracksLoaded(IEnumerable<string> subtitlesNames, MediaTrackResult[] mediaTracks);
        void SetDefaultSubtitles(Dictionary<string, object> additionalInfo);
        void SelectSubtitles(TrackModel trackModel);
        void SelectSubtitles(string languageCode, MediaTrackSubtype? subType);
    }
}
