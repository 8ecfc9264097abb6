/*
 * Subtitle tracks of the stream with an "off" entry first, the user's preferred captions and the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Infrastructure;
using Belberel.Sdk.Portable.Services;

namespace Belberel.Sdk.Portable.TracksManagers
{
    public class SubtitlesManager : TracksManager, ISubtitlesManager
    {
        public SubtitlesManager(IPlayerLogic playerLogic, IStringsService stringsService)
            : base(playerLogic, stringsService)
        {
        }

        public bool AreDefaultSubtitlesEnabled { get; private set; }

        public string DefaultLanguageCode { get; private set; }

        public MediaTrackSubtype? DefaultSubType { get; private set; }

        public void SetDefaultSubtitles(Dictionary<string, object> additionalInfo)
        {
            this.DefaultLanguageCode = AudioManager.GetInfoValue(additionalInfo, "User_PreferredCaptionsLanguage");
            this.DefaultSubType = AudioManager.ParseSubType(AudioManager.GetInfoValue(additionalInfo, "User_PreferredCaptionsSubType"));
            bool.TryParse(AudioManager.GetInfoValue(additionalInfo, "User_CaptionsDisabled"), out var captionsDisabled);
            this.AreDefaultSubtitlesEnabled = !captionsDisabled && !string.IsNullOrWhiteSpace(this.DefaultLanguageCode);
        }

        public void OnTracksLoaded(IEnumerable<string> subtitlesNames, MediaTrackResult[] mediaTracks)
        {
            this.Tracks.Clear();
            this.selectedTrackIndex = 0;

            var names = (subtitlesNames ?? Enumerable.Empty<string>()).ToList();
            if (names.Count == 0)
            {
                return;
            }

            this.Tracks.Add(new LanguageTrackModel
            {
                Index = 0,
                Name = this.stringsService.Format("sdk.subtitlesOff"),
                TrackType = TrackType.Caption,
                IsSelected = true
            });

            var languageOccurrences = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (var name in names)
            {
                var languageCode = AudioManager.GetLanguageCode(name);
                var mediaTrack = AudioManager.FindMediaTrack(mediaTracks, MediaTrackType.Subtitles, languageCode, languageOccurrences);

                this.Tracks.Add(new LanguageTrackModel
                {
                    Index = this.Tracks.Count,
                    LanguageCode = languageCode,
                    SubType = mediaTrack?.Subtype,
                    Name = mediaTrack?.DisplayName ?? languageCode?.ToUpperInvariant() ?? name,
                    TrackType = TrackType.Caption,
                    Url = mediaTrack?.Url
                });
            }

            if (this.AreDefaultSubtitlesEnabled)
            {
                this.SelectSubtitles(this.DefaultLanguageCode, this.DefaultSubType);
            }
            else
            {
                this.playerLogic.HideSubtitles();
            }
        }

        public void SelectSubtitles(TrackModel trackModel)
        {
            if (trackModel == null)
            {
                return;
            }

            this.SelectTrack(trackModel);

            if (trackModel.Index == 0)
            {
                this.playerLogic.HideSubtitles();
            }
            else
            {
                this.playerLogic.SelectSubtitles(trackModel.Index - 1);
            }
        }

        public void SelectSubtitles(string languageCode, MediaTrackSubtype? subType)
        {
            var languageTracks = this.Tracks.OfType<LanguageTrackModel>()
                .Where(t => t.Index > 0 && string.Equals(t.LanguageCode, languageCode, StringComparison.OrdinalIgnoreCase))
                .ToList();

            this.SelectSubtitles(languageTracks.FirstOrDefault(t => t.SubType == subType) ?? languageTracks.FirstOrDefault() ?? this.Tracks.FirstOrDefault());
        }
    }
}
