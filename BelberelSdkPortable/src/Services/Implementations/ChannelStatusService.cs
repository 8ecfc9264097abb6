/*
 * Returns playability and package status for each requested channel id, using a cache held in the
 * shared app data. Any missing id triggers one fetch of the whole channel list. Each new result
 * combines stream availability from that list with package permission from the signed-in user's
 * channel list, and is then cached. The cache is cleared whenever the user state tracked under the
 * adult-content key has changed, and that state is marked current after each fetch.
 */
namespace Belberel.Sdk.Portable.Services.Implementations
{
    using System.Linq;
    using System.Linq.Expressions;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Belberel.Sdk.Abstractions.Data;
    using Belberel.Sdk.Abstractions.Services;
    using Belberel.Sdk.Abstractions.DataModels;
    using Dordenor.Sdk.Abstractions.Services;
    using Dordenor.Sdk.Portable.Extensions;
    using Belberel.Sdk.Portable.Data;

    public class ChannelStatusService : IChannelStatusService
    {
        private readonly IUserStateManager userStateManager;
        private readonly IEpgTileApiConnector epgTileApiConnector;
        private readonly IUserManager userManager;
        private readonly IRegionManager regionManager;
        private readonly IAppDataContainer<BelberelSdkAppData> appDataContainer;
        private const string AdultContentSettingsKey = "AdultContentChannelStatus";

        public ChannelStatusService(
            IUserStateManager userStateManager,
            IEpgTileApiConnector epgTileApiConnector,
            IUserManager userManager,
            IRegionManager regionManager,
            IAppDataContainer<BelberelSdkAppData> appDataContainer)
        {
            this.userStateManager = userStateManager;
            this.epgTileApiConnector = epgTileApiConnector;
            this.userManager = userManager;
            this.regionManager = regionManager;
            this.appDataContainer = appDataContainer;
        }

        public async Task<Dictionary<int, ChannelStatusResponse>> GetChannelStatusAsync(IEnumerable<int> channelIds)
        {
            // Null or empty input returns an empty dictionary without touching the cache or the
            // connector.
            if (channelIds == null || !channelIds.Any())
            {
                return new Dictionary<int, ChannelStatusResponse>();
            }

            var userStateChanged = this.userStateManager.HasUserStateChanged(AdultContentSettingsKey);
            if (userStateChanged)
            {
                this.appDataContainer.Data.ChannelStatusResponses.Clear();
            }

            var cachedChannelDescriptions = this.appDataContainer.Data.ChannelStatusResponses
                .Where(c => channelIds.Contains(c.Key))
                .ToList();
            // Compares against the raw count, so duplicate ids force a fetch: for ids [7, 7] with
            // 7 cached, 1 < 2, yet the loop below adds nothing.
            if (cachedChannelDescriptions.Count() < channelIds.Count())
            {
                var channels = await this.epgTileApiConnector.GetChannelsAsync<ChannelDataModel>(true, null, userStateChanged);

                // Marked only after the fetch returns, so an exception from the fetch skips this
                // update.
                this.userStateManager.UpdateUserState(AdultContentSettingsKey);

                foreach (var item in channelIds)
                {
                    if (!this.appDataContainer.Data.ChannelStatusResponses.ContainsKey(item))
                    {
                        var foundChannel = channels?.FirstOrDefault(c => c.OriginEntityId == item);
                        var userChannel = this.userManager.UserProfile?.AvailableChannels?.FirstOrDefault(c => c.Id == item);

                        // A channel missing from the fetched list gets both flags false. Otherwise
                        // the stream flag comes from the channel and the package flag from the
                        // user's channel CanPlay, which is false when the profile, list or channel
                        // is missing.
                        var channelStatusResponse = foundChannel == null ?
                            new ChannelStatusResponse { HasPlayableStream = false, IsAllowedInPackage = false } :
                            new ChannelStatusResponse() { HasPlayableStream = foundChannel?.HasPlayableStream ?? false, IsAllowedInPackage = userChannel?.CanPlay ?? false };

                        // Added to the result and to the cache. A repeated id finds its cache
                        // entry on its second pass and is skipped.
                        cachedChannelDescriptions.Add(new KeyValuePair<int, ChannelStatusResponse>(item, channelStatusResponse));

                        if (!this.appDataContainer.Data.ChannelStatusResponses.ContainsKey(item))
                        {
                            this.appDataContainer.Data.ChannelStatusResponses[item] = channelStatusResponse;
                        }
                    }
                }
            }

            // Keeping one entry per key stops ToDictionary from throwing on a duplicate id.
            return cachedChannelDescriptions.Distinct(c => c.Key).ToDictionary(a => a.Key, a => a.Value);
        }

        /// <summary>
        /// Wraps the single id in a list and reuses the batch method, including its cache.
        /// </summary>
        public async Task<Dictionary<int, ChannelStatusResponse>> GetChannelStatusAysnc(int channelId)
        {
            return await GetChannelStatusAsync(new List<int> { channelId });
        }
    }
}
