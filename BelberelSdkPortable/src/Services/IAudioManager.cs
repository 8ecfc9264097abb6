/*
 * Audio-track contract over ITracksManager: it receives loaded audio names with media tracks,
 * keeps a default language and subtype, and selects a track either by model or by language code
 * and optional subtype.
 */
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Models;
using System.Collections.Generic;

namespace Belberel.Sdk.Portable.Services
{
    public interface IAudioManager : ITracksManager
    {
        string DefaultLanguageCode { get; }
        MediaTrackSubtype? DefaultSubType { get; }

        void CorrectTrackSelections(TrackSettingsModel subtitleSettings, TrackSettingsModel qualitySettings);
        void OnTracksLoaded(IEnumerable<string> audioNames, MediaTrackResult[] mediaTracks);
        void SelectAudio(TrackModel trackModel);
        void SelectAudio(string languageCode, MediaTrackSubtype? subType);
        void SetDefaultAudio(Dictionary<string, object> additionalInfo);
    }
}
