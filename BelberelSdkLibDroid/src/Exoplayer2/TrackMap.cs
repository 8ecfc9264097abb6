/*
 * The tracks of one renderer: its index, its track groups and the listed tracks.
 */
using System.Collections.Generic;
using Com.Google.Android.Exoplayer2.Source;

namespace Belberel.Sdk.Lib.Droid.Exoplayer2
{
    public class TrackMap
    {
        public TrackMap(int rendererIndex, TrackGroupArray tracks, List<TrackData> tracksData)
        {
            this.RendererIndex = rendererIndex;
            this.Tracks = tracks;
            this.TracksData = tracksData;
        }

        public int RendererIndex { get; }

        public TrackGroupArray Tracks { get; }

        public IEnumerable<TrackData> TracksData { get; }
    }
}
