/*
 * Base for track managers that keep a list of TrackModel items and remember the selected one by
 * its Index value; derived classes fill Tracks and call SelectTrack, which also sets each item's
 * IsSelected flag to match.
 */
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Services;
using Dordenor.Sdk.Abstractions.Services;
using System.Collections.Generic;
using System.Linq;

namespace Belberel.Sdk.Portable.Infrastructure
{
    public abstract class TracksManager : ITracksManager
    {
        public IList<TrackModel> Tracks { get; } = new List<TrackModel>();

        protected readonly IPlayerLogic playerLogic;
        protected readonly IStringsService stringsService;

        protected int selectedTrackIndex;

        protected TracksManager(
            IPlayerLogic playerLogic,
            IStringsService stringsService)
        {
            this.playerLogic = playerLogic;
            this.stringsService = stringsService;
        }

        public TrackModel SelectedTrack
        {
            get
            {
                TrackModel selectedTrack = null;

                if (this.Tracks != null)
                {
                    // Looks up by the Index property, not by list position, and gives null if no
                    // track carries the stored index.
                    selectedTrack = this.Tracks.FirstOrDefault(t => t.Index == this.selectedTrackIndex);
                }

                return selectedTrack;
            }
        }

        protected virtual void SelectTrack(TrackModel trackModel)
        {
            if (this.Tracks == null || trackModel == null)
            {
                return;
            }

            // Because selectedTrackIndex starts at 0, a first call for a track whose Index is 0
            // returns here and leaves every IsSelected flag unchanged.
            if (this.selectedTrackIndex == trackModel.Index)
            {
                return;
            }

            foreach (var track in this.Tracks)
            {
                track.IsSelected = track.Index == trackModel.Index;
            }

            this.selectedTrackIndex = trackModel.Index;
        }
    }
}
