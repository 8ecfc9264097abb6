/*
 * One selectable track: its place in the visible list, its group and index in the renderer's track groups, and its name.
 */
namespace Belberel.Sdk.Lib.Droid.Exoplayer2
{
    public class TrackData
    {
        public TrackData(int visibleIndex, int groupIndex, int trackIndex, string trackName)
        {
            this.VisibleIndex = visibleIndex;
            this.GroupIndex = groupIndex;
            this.TrackIndex = trackIndex;
            this.TrackName = trackName;
        }

        public int VisibleIndex { get; }

        public int GroupIndex { get; }

        public int TrackIndex { get; }

        public string TrackName { get; }

        public object AdditionalData { get; set; }
    }
}
