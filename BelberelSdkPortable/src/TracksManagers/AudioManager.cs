/*
 * Audio tracks of the stream as the player reports them, their names, the user's preferred language and the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Infrastructure;
using Belberel.Sdk.Portable.Services;

namespace Belberel.Sdk.Portable.TracksManagers
{
    public class AudioManager : TracksManager, IAudioManager
    {
        private static readonly Regex languageCodeRegex = new Regex("^[A-Za-z]{2,3}(-[A-Za-z0-9]+)?$");

        private readonly IAudioTrackDescriptionService audioTrackDescriptionService;

        public AudioManager(IPlayerLogic playerLogic, IStringsService stringsService, IAudioTrackDescriptionService audioTrackDescriptionService)
            : base(playerLogic, stringsService)
        {
            this.audioTrackDescriptionService = audioTrackDescriptionService;
        }

        public string DefaultLanguageCode { get; private set; }

        public MediaTrackSubtype? DefaultSubType { get; private set; }

        public void SetDefaultAudio(Dictionary<string, object> additionalInfo)
        {
            this.DefaultLanguageCode = GetInfoValue(additionalInfo, "User_PreferredAudioLanguage");
            this.DefaultSubType = ParseSubType(GetInfoValue(additionalInfo, "User_PreferredAudioSubType"));
        }

        public void OnTracksLoaded(IEnumerable<string> audioNames, MediaTrackResult[] mediaTracks)
        {
            this.Tracks.Clear();
            this.selectedTrackIndex = 0;

            var languageOccurrences = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (var audioName in audioNames ?? Enumerable.Empty<string>())
            {
                var languageCode = GetLanguageCode(audioName);
                var mediaTrack = FindMediaTrack(mediaTracks, MediaTrackType.Audio, languageCode, languageOccurrences);
                var subType = mediaTrack?.Subtype;
                var description = this.audioTrackDescriptionService.GetTrackDescription(languageCode, subType);

                this.Tracks.Add(new LanguageTrackModel
                {
                    Index = this.Tracks.Count,
                    LanguageCode = languageCode,
                    SubType = subType,
                    Name = !string.IsNullOrWhiteSpace(description) ? description : mediaTrack?.DisplayName ?? audioName,
                    TrackType = TrackType.Audio,
                    IsSelected = this.Tracks.Count == 0
                });
            }

            if (!string.IsNullOrWhiteSpace(this.DefaultLanguageCode))
            {
                this.SelectAudio(this.DefaultLanguageCode, this.DefaultSubType);
            }
        }

        public void SelectAudio(TrackModel trackModel)
        {
            if (trackModel == null)
            {
                return;
            }

            this.SelectTrack(trackModel);
            this.playerLogic.SelectAudioTrack(trackModel.Index);
        }

        public void SelectAudio(string languageCode, MediaTrackSubtype? subType)
        {
            var languageTracks = this.Tracks.OfType<LanguageTrackModel>()
                .Where(t => string.Equals(t.LanguageCode, languageCode, StringComparison.OrdinalIgnoreCase))
                .ToList();

            this.SelectAudio(languageTracks.FirstOrDefault(t => t.SubType == subType) ?? languageTracks.FirstOrDefault());
        }

        public void CorrectTrackSelections(TrackSettingsModel subtitleSettings, TrackSettingsModel qualitySettings)
        {
            if (subtitleSettings?.Tracks?.Count > 1)
            {
                if (subtitleSettings.SelectedTrackIndex > 0)
                {
                    this.playerLogic.SelectSubtitles(subtitleSettings.SelectedTrackIndex - 1);
                }
                else
                {
                    this.playerLogic.HideSubtitles();
                }
            }

            if (qualitySettings?.Tracks?.Count > 1)
            {
                if (qualitySettings.SelectedTrackIndex > 0)
                {
                    this.playerLogic.SelectQuality(qualitySettings.SelectedTrackIndex - 1);
                }
                else
                {
                    this.playerLogic.SelectAutomaticQuality();
                }
            }
        }

        internal static string GetLanguageCode(string trackName)
        {
            var firstPart = trackName?.Split(',').FirstOrDefault()?.Trim();

            return firstPart != null && languageCodeRegex.IsMatch(firstPart) ? firstPart.ToLowerInvariant() : null;
        }

        internal static MediaTrackResult FindMediaTrack(MediaTrackResult[] mediaTracks, MediaTrackType type, string languageCode, Dictionary<string, int> languageOccurrences)
        {
            if (mediaTracks == null || string.IsNullOrWhiteSpace(languageCode))
            {
                return null;
            }

            languageOccurrences.TryGetValue(languageCode, out var occurrence);
            languageOccurrences[languageCode] = occurrence + 1;

            return mediaTracks
                .Where(t => t != null && t.Type == type && string.Equals(t.Language, languageCode, StringComparison.OrdinalIgnoreCase))
                .Skip(occurrence)
                .FirstOrDefault();
        }

        internal static string GetInfoValue(Dictionary<string, object> additionalInfo, string key)
        {
            return additionalInfo != null && additionalInfo.TryGetValue(key, out var value) ? value?.ToString() : null;
        }

        internal static MediaTrackSubtype? ParseSubType(string value)
        {
            return Enum.TryParse(value, true, out MediaTrackSubtype subType) ? subType : (MediaTrackSubtype?)null;
        }
    }
}
