/*
 * Builds a display label for an audio track from localized strings for its language and subtype,
 * joined by a spaced dash. A blank part is left out, so a track with neither gives an empty
 * string.
 */
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Video.Contracts.Messages;
using System.Collections.Generic;
using System.Linq;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class AudioTrackDescriptionService : IAudioTrackDescriptionService
    {
        private readonly IStringsService stringsService;
        /// <summary>
        /// Maps each known subtype to a string key; NotSet shows the original-language label.
        /// </summary>
        private readonly Dictionary<MediaTrackSubtype, string> trackSubTypeTranslations = new Dictionary<MediaTrackSubtype, string>()
        {
            { MediaTrackSubtype.AudioDescription,   "sdk.audioDescription" },
            { MediaTrackSubtype.Dubbing,            "sdk.audioDubbing" },
            { MediaTrackSubtype.VoiceOver,          "sdk.audioVoiceOver" },
            { MediaTrackSubtype.NotSet,             "sdk.audioOriginal" }
        };

        public AudioTrackDescriptionService(IStringsService stringsService)
        {
            this.stringsService = stringsService;
        }

        public string GetTrackDescription(string language, MediaTrackSubtype? mediaTrackSubtype)
        {
            string audioLang = string.Empty;
            string audioMediaTrackSubtype = string.Empty;

            if (!string.IsNullOrWhiteSpace(language))
            {
                // The language key is sdk.audio followed by the language passed through
                // ToUpperFirst.
                audioLang = stringsService.Format($"sdk.audio{language.ToUpperFirst()}");
            }

            if (mediaTrackSubtype.HasValue)
            {
                // An unmapped subtype sets the out value to null, which the final join drops, so
                // only the language remains.
                if (trackSubTypeTranslations.TryGetValue(mediaTrackSubtype.Value, out audioMediaTrackSubtype))
                {
                    if (!string.IsNullOrWhiteSpace(audioMediaTrackSubtype))
                        audioMediaTrackSubtype = stringsService.Format($"{audioMediaTrackSubtype}");
                }
            }

            return string.Join(" - ", new[] { audioLang, audioMediaTrackSubtype }.Where(s => !string.IsNullOrWhiteSpace(s)));
        }
    }
}
