/*
 * Wraps an ExoPlayer DefaultTrackSelector to list the current media's audio, video and text tracks
 * and to switch between them. RetrieveTracks must run first: it walks the mapped renderers, builds
 * a TrackData list per track type, and caches a TrackMap holding each type's renderer index and
 * track groups. The select and hide methods then read those cached maps and rewrite the selector's
 * parameters, and for a type not yet found they do nothing. Track names are built from the
 * Format's resolution, language, audio properties, bitrate and id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Text;
using Android.Util;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.Util;
using Belberel.Sdk.Abstractions.Models;
using Object = Java.Lang.Object;
using String = Java.Lang.String;

namespace Belberel.Sdk.Lib.Droid.Exoplayer2
{
    public class TrackSelectionHelper
    {
        private static readonly string tag = "TrackSelectionHelper";

        private readonly DefaultTrackSelector selector;
        private readonly SimpleExoPlayer player;
        /// <summary>
        /// These stay null until RetrieveTracks sees a renderer of that type with track groups. A
        /// later call that lacks the type leaves the old map in place.
        /// </summary>
        private TrackMap audioData;
        private TrackMap textData;
        private TrackMap videoData;

        public TrackSelectionHelper(SimpleExoPlayer player, DefaultTrackSelector selector)
        {
            this.player = player;
            this.selector = selector;
        }

        /// <summary>
        /// Disables the whole text renderer instead of clearing its override; SelectTrack turns it
        /// back on.
        /// </summary>
        public void HideSubtitles()
        {
            if (selector == null || textData == null) return;

            var builder = selector.BuildUponParameters();
            builder.SetRendererDisabled(textData.RendererIndex, true);
            selector.SetParameters(builder);
        }

        public void SelectSubtitles(int captionsTrackIndex)
        {
            SelectTrack(textData, captionsTrackIndex);
        }

        public void SelectAudio(int audioTrackIndex)
        {
            SelectTrack(audioData, audioTrackIndex);
        }

        /// <summary>
        /// Removing the video renderer's overrides returns the quality choice to the selector
        /// itself.
        /// </summary>
        public void SelectAutomaticQuality()
        {
            if (selector == null || videoData == null) return;

            var builder = selector.BuildUponParameters();
            builder.ClearSelectionOverrides(videoData.RendererIndex);
            selector.SetParameters(builder);
        }

        public void SelectQuality(int qualityTrackIndex)
        {
            SelectTrack(videoData, qualityTrackIndex);
        }

        /// <summary>
        /// The result always holds the audio, video and text keys, and a key's value is null when
        /// no renderer of that type had groups. If two renderers share a type, the later one wins.
        /// </summary>
        public Dictionary<int, List<TrackData>> RetrieveTracks(MappingTrackSelector.MappedTrackInfo mappedTrackInfo)
        {
            List<TrackData> audioTrackNames = default;
            List<TrackData> videoQualities = default;
            List<TrackData> textTrackNames = default;

            for (var i = 0; i < mappedTrackInfo.Length; i++)
            {
                var trackGroups = mappedTrackInfo.GetTrackGroups(i);

                // Skipping empty renderers also keeps them from replacing a map cached earlier.
                if (trackGroups.Length <= 0) continue;

                // This relies on renderer index i referring to the same renderer in both the
                // player and mappedTrackInfo.
                switch (player.GetRendererType(i))
                {
                    case C.TrackTypeAudio:
                        Log.Debug(tag, "Found audio tracks:");
                        audioTrackNames = GetListWithTrackNames(trackGroups);
                        audioData = new TrackMap(i, trackGroups, audioTrackNames);
                        break;
                    case C.TrackTypeVideo:
                        Log.Debug(tag, "Found video tracks:");
                        videoQualities = GetListWithQualities(trackGroups);
                        videoData = new TrackMap(i, trackGroups, videoQualities);
                        break;
                    case C.TrackTypeText:
                        Log.Debug(tag, "Found captions:");
                        textTrackNames = GetListWithTrackNames(trackGroups);
                        textData = new TrackMap(i, trackGroups, textTrackNames);
                        break;
                }
            }

            var tracks = new Dictionary<int, List<TrackData>>();
            tracks.Add(C.TrackTypeAudio, audioTrackNames);
            tracks.Add(C.TrackTypeVideo, videoQualities);
            tracks.Add(C.TrackTypeText, textTrackNames);
            return tracks;
        }

        /// <summary>
        /// visibleIndex is the flat number assigned by the list builders. For example, with groups
        /// of 2 and 3 tracks, visible index 3 resolves to group 1, track 1. An unmatched index
        /// falls back to group 0, track 0.
        /// </summary>
        private void SelectTrack(TrackMap trackMap, int visibleIndex)
        {
            if (selector == null || trackMap == null) return;

            var track = trackMap.TracksData.FirstOrDefault(t => t.VisibleIndex == visibleIndex);
            var tracksOverride = new DefaultTrackSelector.SelectionOverride(track?.GroupIndex ?? 0,
                track?.TrackIndex ?? 0);

            var builder = selector.BuildUponParameters();
            // Re-enabling the renderer first undoes an earlier HideSubtitles.
            builder.SetRendererDisabled(trackMap.RendererIndex, false);
            builder.SetSelectionOverride(trackMap.RendererIndex, trackMap.Tracks, tracksOverride);
            selector.SetParameters(builder);
        }

        private List<TrackData> GetListWithTrackNames(TrackGroupArray trackGroups)
        {
            var result = new List<TrackData>();

            // The counter runs across all groups, so the numbers are unique for the renderer even
            // though trackIndex restarts in each group.
            var visibleIndex = 0;
            for (var groupIndex = 0; groupIndex < trackGroups.Length; groupIndex++)
            {
                var group = trackGroups.Get(groupIndex);
                for (var trackIndex = 0; trackIndex < group.Length; trackIndex++)
                {
                    var trackName = BuildTrackName(group.GetFormat(trackIndex));
                    result.Add(new TrackData(visibleIndex++, groupIndex, trackIndex, trackName));
                    Log.Debug(tag, trackName);
                }
            }

            return result;
        }

        private List<TrackData> GetListWithQualities(TrackGroupArray trackGroups)
        {
            var result = new List<TrackData>();

            var visibleIndex = 0;
            for (var groupIndex = 0; groupIndex < trackGroups.Length; groupIndex++)
            {
                var group = trackGroups.Get(groupIndex);
                for (var trackIndex = 0; trackIndex < group.Length; trackIndex++)
                {
                    var format = group.GetFormat(trackIndex);
                    var trackName = BuildTrackName(format);
                    // Index holds the track's position within its group, not the visible index. A
                    // height of -1 (unset) is reported as quality 0.
                    var additionalData = new QualityModel
                    {
                        Bitrate = group.GetFormat(trackIndex).Bitrate,
                        Index = trackIndex,
                        VideoQuality = format.Height == -1 ? 0 : format.Height
                    };
                    result.Add(
                        new TrackData(visibleIndex++, groupIndex, trackIndex, trackName)
                        {
                            AdditionalData = additionalData
                        });
                    Log.Debug(tag, trackName);
                }
            }

            return result;
        }

        /// <summary>
        /// A video track gives something like "1280x720, 2.50Mbit, id:3", and an audio track gives
        /// language, channels and sample rate, bitrate and id. Every other track type gives only
        /// its language.
        /// </summary>
        private static string BuildTrackName(Format format)
        {
            string trackName;
            if (MimeTypes.IsVideo(format.SampleMimeType))
            {
                trackName = JoinWithSeparator(JoinWithSeparator(BuildResolutionString(format),
                    BuildBitrateString(format)), BuildTrackIdString(format));
            }
            else if (MimeTypes.IsAudio(format.SampleMimeType))
            {
                trackName = JoinWithSeparator(JoinWithSeparator(JoinWithSeparator(BuildLanguageString(format),
                    BuildAudioPropertyString(format)), BuildBitrateString(format)), BuildTrackIdString(format));
            }
            else
            {
                trackName = BuildLanguageString(format);
            }

            // If every part was empty, the name becomes "unknown".
            return trackName.Length == 0 ? "unknown" : trackName;
        }

        private static string BuildResolutionString(Format format)
        {
            // ExoPlayer marks unset Format fields with -1, so a resolution is shown only when both
            // dimensions are known.
            return format.Width == -1 || format.Height == -1
                ? ""
                : format.Width + "x" + format.Height;
        }

        private static string BuildAudioPropertyString(Format format)
        {
            return format.ChannelCount == -1 || format.SampleRate == -1
                ? ""
                : format.ChannelCount + "ch, " + format.SampleRate + "Hz";
        }

        private static string BuildLanguageString(Format format)
        {
            // "und" is the ISO 639 code for an undetermined language, so it is treated like a
            // missing language.
            return TextUtils.IsEmpty(format.Language) || "und".Equals(format.Language) ? "" : format.Language;
        }

        private static string BuildBitrateString(Format format)
        {
            // Bitrate is in bits per second, so 2500000 gives "2.50Mbit". The US locale keeps the
            // decimal point a dot.
            return format.Bitrate == -1
                ? ""
                : String.Format(Java.Util.Locale.Us, "%.2fMbit", format.Bitrate / 1000000f);
        }

        private static string JoinWithSeparator(string first, string second)
        {
            // Empty parts are dropped so no stray separators appear; for example ("", "2.50Mbit")
            // gives "2.50Mbit".
            return first.Length == 0 ? second : second.Length == 0 ? first : first + ", " + second;
        }

        private static string BuildTrackIdString(Format format)
        {
            return format.Id == null ? "" : "id:" + format.Id;
        }
    }
}
