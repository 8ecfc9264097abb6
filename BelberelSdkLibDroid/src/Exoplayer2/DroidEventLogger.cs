/*
 * Logs the player's events: state changes, selected tracks, position discontinuities and seeks.
 */
using Android.Util;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Audio;
using Com.Google.Android.Exoplayer2.Drm;
using Com.Google.Android.Exoplayer2.Metadata;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.Video;

namespace Belberel.Sdk.Lib.Droid.Exoplayer2
{
    public class DroidEventLogger : Java.Lang.Object, IPlayerEventListener, IMetadataOutput, IAudioRendererEventListener, IVideoRendererEventListener, IDefaultDrmSessionEventListener, IMediaSourceEventListener
    {
        private const string Tag = "EventLogger";
        private static readonly string[] StateNames = { "?", "IDLE", "BUFFERING", "READY", "ENDED" };
        private readonly DefaultTrackSelector trackSelector;

        public DroidEventLogger(DefaultTrackSelector trackSelector)
        {
            this.trackSelector = trackSelector;
        }

        public void OnPlayerStateChanged(bool playWhenReady, int playbackState)
        {
            var stateName = playbackState > 0 && playbackState < StateNames.Length ? StateNames[playbackState] : StateNames[0];
            Log.Debug(Tag, "state [" + playWhenReady + ", " + stateName + "]");
        }

        public void OnTracksChanged(TrackGroupArray trackGroups, TrackSelectionArray trackSelections)
        {
            var mappedTrackInfo = this.trackSelector.CurrentMappedTrackInfo;
            if (mappedTrackInfo == null)
            {
                Log.Debug(Tag, "tracks []");
                return;
            }

            for (var rendererIndex = 0; rendererIndex < mappedTrackInfo.Length; rendererIndex++)
            {
                Log.Debug(Tag, "tracks renderer " + rendererIndex + ": " + mappedTrackInfo.GetTrackGroups(rendererIndex).Length + " groups");
            }
        }

        public void OnPositionDiscontinuity(int reason)
        {
            Log.Debug(Tag, "positionDiscontinuity [" + reason + "]");
        }

        public void OnSeekProcessed()
        {
            Log.Debug(Tag, "seekProcessed");
        }
    }
}
