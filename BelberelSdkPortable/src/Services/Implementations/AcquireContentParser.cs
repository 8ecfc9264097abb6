/*
 * Converts an acquire-content response into PlaybackData, using the DRM system and media format
 * configured in the injected DrmDescription. The public async entry point only wraps the
 * synchronous parse. That parse picks the matching DRM license, maps the media files through the
 * mapper and reads optional values from the response's AdditionalInfo dictionary. Whether the
 * content is VOD-to-live decides which PlaybackData shape is built: one with a default item plus
 * refresh and server times, or one with a VMAP URL.
 */
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Video.Contracts;
using Dordenor.Video.Contracts.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Portable.Services;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class AcquireContentParser : IAcquireContentParser
    {
        protected readonly ISentryClient sentryClient;
        protected readonly DrmDescription drmDescription;
        protected readonly IMapper mapper;

        public AcquireContentParser(
            ISentryClient sentryClient,
            DrmDescription drmDescription,
            IMapper mapper)
        {
            this.sentryClient = sentryClient;
            this.drmDescription = drmDescription;
            this.mapper = mapper;
        }

        public virtual async Task<PlaybackData> ParseAcquireContentAsync(AcquireContentResponseV2 response)
        {
            // Awaits an already completed task; the parse below runs synchronously on the caller's
            // thread.
            await Task.FromResult(0);
            return ParseAcquireContent(response, drmDescription.DrmSystemType, drmDescription.MediaFileFormatType);
        }

        protected PlaybackData ParseAcquireContent(AcquireContentResponseV2 response, DrmSystemType drmSystemType, MediaFileFormatType mediaFileFormatType)
        {
            // Takes the first DRM entry for the configured system; when DrmInfo is null or has no
            // match, the license URL and custom data passed on are null.
            var drmLicense = response.DrmInfo?.FirstOrDefault(d => d.DrmSystem == drmSystemType);

            var list = mapper.Map<List<MediaFileResult>, List<PlaybackItem>>(response.MediaFiles.ToList(), true);

            var isVodToLive = false;
            DateTimeOffset refreshTime = default, serverTime = default;
            PlaybackItem defaultPlaybackItem = null;
            string vmapUrl = null;

            if (response.AdditionalInfo != null)
            {
                defaultPlaybackItem = GetDefaultPlaybackItem(response.AdditionalInfo);

                // Each AdditionalInfo value is read through ToString and TryParse, so a missing,
                // null or unparsable value leaves false or default(DateTimeOffset) rather than
                // throwing.
                if (response.AdditionalInfo.TryGetValue("IsVodToLive", out object vodToLive) && vodToLive != null)
                {
                    bool.TryParse(vodToLive.ToString(), out isVodToLive);
                }

                if (response.AdditionalInfo.TryGetValue("RefreshTime", out object refresTime) && refresTime != null)
                {
                    DateTimeOffset.TryParse(refresTime.ToString(), out refreshTime);
                }

                if (response.AdditionalInfo.TryGetValue("ServerTime", out object servTime) && servTime != null)
                {
                    DateTimeOffset.TryParse(servTime.ToString(), out serverTime);
                }

                if (response.AdditionalInfo.TryGetValue("VmapUrl", out object vmap) && vmap != null)
                {
                    // Only an actual string is taken as the VMAP URL; any other type gives null.
                    vmapUrl = vmap as string;
                }
            }

            // A missing AdditionalInfo leaves isVodToLive false, so the VMAP shape is built.
            if (isVodToLive)
            {
                return new PlaybackData(
                    drmSystemType,
                    drmLicense?.LicenseServerUrl,
                    drmLicense?.DrmChallengeCustomData,
                    true,
                    list,
                    defaultPlaybackItem,
                    refreshTime,
                    serverTime);
            }
            else
            {
                return new PlaybackData(
                    drmSystemType,
                    drmLicense?.LicenseServerUrl,
                    drmLicense?.DrmChallengeCustomData,
                    false,
                    list,
                    vmapUrl);
            }
        }

        private PlaybackItem GetDefaultPlaybackItem(Dictionary<string, object> additionalInfo)
        {
            PlaybackItem result = null;

            if (additionalInfo.TryGetValue("DefaultMediaFile", out object obj) && obj != null)
            {
                try
                {
                    // A JSON object is first deserialized into MediaFileResult, while already
                    // typed values are mapped directly. The timed type is tested first, so a value
                    // matching both types takes the timed mapping. Any other type leaves the
                    // result null.
                    if (obj is JObject jObject)
                    {
                        result = mapper.Map<MediaFileResult, PlaybackItem>(jObject.ToObject<MediaFileResult>(), true);
                    }
                    else 
                    {
                        if(obj is TimedMediaFileResult timed)
                        {
                            result = mapper.Map<TimedMediaFileResult, PlaybackItem>(timed, true);
                        }
                        else if(obj is MediaFileResult mediaFile)
                        {
                            result = mapper.Map<MediaFileResult, PlaybackItem>(mediaFile, true);
                        }
                    }
                }
                catch (Exception e)
                {
                    // A mapping or deserialization failure is reported to Sentry as a warning, and
                    // null is returned instead of failing the whole parse.
                    e.SendToSentry(ErrorLevel.Warning);
                }
            }

            return result;
        }
    }
}
