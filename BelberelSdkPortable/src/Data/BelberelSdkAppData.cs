/*
 * Data the Belberel SDK keeps while the app runs: server time, version check, favourites, recordings, regions, channel statuses.
 */
using System.Collections.Generic;
using Dordenor.Go.Contracts.Messages;
using Dordenor.IpRestriction.Contract.Messages;
using Dordenor.Sdk.Portable.Services.Implementations;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Portable.Data
{
    public class BelberelSdkAppData : DordenorSdkAppData
    {
        public ServerDateInfo DateInfo { get; } = new ServerDateInfo();

        public CheckVersionResponse CheckVersion { get; set; }

        public Dictionary<string, object> Recommendations { get; set; }

        public FavoritesConfig Favorites { get; set; } = new FavoritesConfig();

        public RecordingsData Recordings { get; } = new RecordingsData();

        public RecordingsData LocalPvrRecordings { get; } = new RecordingsData();

        public Dictionary<string, RegionResult> Regions { get; set; } = new Dictionary<string, RegionResult>();

        public Dictionary<int, ChannelStatusResponse> ChannelStatusResponses { get; } = new Dictionary<int, ChannelStatusResponse>();

        public Dictionary<string, int> TransationItemIds { get; } = new Dictionary<string, int>();
    }
}
