/*
 * Video qualities of the stream with an automatic entry first; the user's last choice is kept on the device.
 */
using System.Collections.Generic;
using System.Linq;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Infrastructure;
using Belberel.Sdk.Portable.Services;
using Xamarin.Essentials;

namespace Belberel.Sdk.Portable.TracksManagers
{
    public class QualitiesManager : TracksManager, IQualitiesManager
    {
        public QualitiesManager(IPlayerLogic playerLogic, IStringsService stringsService)
            : base(playerLogic, stringsService)
        {
        }

        public string DefaultQuality => Preferences.Get(PlayerConstants.CrossSettingsKeys.DefaultQuality, null);

        public void OnTracksLoaded(IEnumerable<QualityModel> qualities, MediaTrackResult[] mediaTracks)
        {
            this.Tracks.Clear();
            this.selectedTrackIndex = 0;

            var qualityList = (qualities ?? Enumerable.Empty<QualityModel>()).Where(q => q != null).ToList();
            if (qualityList.Count == 0)
            {
                return;
            }

            this.Tracks.Add(new TrackModel
            {
                Index = 0,
                Name = this.stringsService.Format("sdk.qualityAuto"),
                TrackType = TrackType.Quality,
                IsSelected = true
            });

            foreach (var quality in qualityList)
            {
                this.Tracks.Add(new TrackModel
                {
                    Index = this.Tracks.Count,
                    Name = quality.DisplayName,
                    TrackType = TrackType.Quality
                });
            }

            var defaultQuality = this.DefaultQuality;
            var defaultTrack = this.Tracks.Skip(1).FirstOrDefault(t => t.Name == defaultQuality);
            if (defaultTrack != null)
            {
                this.SelectTrack(defaultTrack);
                this.playerLogic.SelectQuality(defaultTrack.Index - 1);
            }
        }

        public void SelectQuality(TrackModel trackModel)
        {
            if (trackModel == null)
            {
                return;
            }

            this.SelectTrack(trackModel);

            if (trackModel.Index == 0)
            {
                this.playerLogic.SelectAutomaticQuality();
                Preferences.Set(PlayerConstants.CrossSettingsKeys.DefaultQuality, (string)null);
            }
            else
            {
                this.playerLogic.SelectQuality(trackModel.Index - 1);
                Preferences.Set(PlayerConstants.CrossSettingsKeys.DefaultQuality, trackModel.Name);
            }
        }
    }
}
