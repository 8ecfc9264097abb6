/*
 * Decides whether a catch-up EPG asset may be played and fills a PermissionResponse with the
 * reasons. It combines the catch-up permission check, the region restriction, the user's login
 * state and the guest-play setting, the channel package status and the blackout flag. Free-access
 * assets need the user to be logged in or guest play to be allowed, but CanPlay does not check the
 * package for them. For all other assets the package must allow the channel, and the stream is
 * always marked playable.
 */
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Dordenor.Sdk.Abstractions.Services;
using System;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class CatchupAssetPermissionService : IEpgAssetPermissionService
    {
        private readonly ICatchupPermissionService catchupPermissionService;

        private readonly IConfigurationContainer<BelberelSdkConfiguration> configurationContainer;

        private readonly IRegionManager regionManager;

        private readonly IUserManager userManager;

        public CatchupAssetPermissionService(
            ICatchupPermissionService catchupPermissionService,
            IConfigurationContainer<BelberelSdkConfiguration> configurationContainer,
            IRegionManager regionManager,
            IUserManager userManager)
        {
            this.catchupPermissionService = catchupPermissionService;
            this.configurationContainer = configurationContainer;
            this.regionManager = regionManager;
            this.userManager = userManager;
        }

        public PermissionResponse CheckEpgAssetPermissions(IEpgAssetPermissionModel asset, ChannelStatusResponse channelStatus)
        {
            var isCatchupPermitted = catchupPermissionService.CheckCatchupPermission(asset);
            var permissionResponse = new PermissionResponse();

            // Stays true when the asset has no region restriction.
            bool isAllowedInRegion = true;
            if (asset.IsRegionRestrictionEnabled)
            {
                isAllowedInRegion = regionManager.IsRegionAllowed(asset.RegionRestrictions);
            }
            permissionResponse.IsAllowedInRegion = isAllowedInRegion;

            if (asset.IsFreeAccess == true)
            {
                // Logged-in users always pass; guests pass only when the configuration allows
                // guest play.
                var isAllowedAsGuest = userManager.IsLoggedIn || configurationContainer.Configuration.CanGuestPlay;
                if (!userManager.IsLoggedIn)
                {
                    // For guests the stream is playable only strictly inside the catch-up window:
                    // with a window of 10:00 to 12:00, a check at 11:00 gives true and one at
                    // 12:30 gives false; if either bound is missing it gives true.
                    permissionResponse.HasPlayableStream = asset.CatchupAvailableFrom.HasValue && asset.CatchupAvailableTo.HasValue
                        ? asset.CatchupAvailableFrom.Value < DateTimeOffset.Now && asset.CatchupAvailableTo.Value > DateTimeOffset.Now
                        : true;
                } else
                {
                    permissionResponse.HasPlayableStream = true;
                }

                // A channel that is not published counts as allowed in the package.
                permissionResponse.IsAllowedInPackage = channelStatus.IsAllowedInPackage || !asset.IsChannelPublished;

                // For free-access assets, CanPlay does not use IsAllowedInPackage or
                // HasPlayableStream, even though both are filled in.
                permissionResponse.CanPlay = isAllowedAsGuest && isCatchupPermitted && permissionResponse.IsAllowedInRegion && !asset.IsBlackouted;
            }
            else
            {
                permissionResponse.HasPlayableStream = true;
                permissionResponse.IsAllowedInPackage = channelStatus.IsAllowedInPackage || !asset.IsChannelPublished;

                // For all other assets the channel package is required, with no guest allowance.
                permissionResponse.CanPlay = isCatchupPermitted && permissionResponse.IsAllowedInPackage && permissionResponse.IsAllowedInRegion && !asset.IsBlackouted;
            }

            return permissionResponse;
        }
    }
}
