/*
 * Decides whether a live EPG asset can be played and fills a PermissionResponse. The region check
 * runs only when the asset enables region restriction. Free-access assets need a logged-in user or
 * a configuration that allows guest play. Other assets take their package permission from the
 * channel status. Both branches also require region permission, no blackout and a start time not
 * after now.
 */
using System;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Dordenor.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations;

public class LiveAssetPermissionService : IEpgAssetPermissionService
{
    private readonly IConfigurationContainer<BelberelSdkConfiguration> configurationContainer;

    private readonly IRegionManager regionManager;

    private readonly IUserManager userManager;

    public LiveAssetPermissionService(IConfigurationContainer<BelberelSdkConfiguration> configurationContainer,
        IRegionManager regionManager,
        IUserManager userManager)
    {
        this.configurationContainer = configurationContainer;
        this.regionManager = regionManager;
        this.userManager = userManager;
    }

    public PermissionResponse CheckEpgAssetPermissions(IEpgAssetPermissionModel asset,
        ChannelStatusResponse channelStatus)
    {
        var response = new PermissionResponse();

        // Defaults to allowed, so assets without region restriction never consult the region
        // manager.
        var allowedInRegion = true;
        if (asset.IsRegionRestrictionEnabled)
        {
            allowedInRegion = regionManager.IsRegionAllowed(asset.RegionRestrictions);
        }

        response.IsAllowedInRegion = allowedInRegion;

        // 1. check for free access
        if (asset.IsFreeAccess)
        {
            // Guests pass only when the SDK configuration sets CanGuestPlay.
            var loggedInRequirement = userManager.IsLoggedIn ||
                                      configurationContainer.Configuration.CanGuestPlay;
            response.HasPlayableStream = channelStatus.HasPlayableStream;
            response.IsAllowedInPackage = true;
            // Example: a logged-in user, region allowed, no blackout, and Start one minute in the
            // past gives CanPlay true. With Start one minute in the future, CanPlay is false.
            // HasPlayableStream is reported but does not affect CanPlay.
            response.CanPlay = loggedInRequirement && response.IsAllowedInRegion &&
                               !asset.IsBlackouted && asset.Start <= DateTimeOffset.Now;
        }
        else
        {
            response.HasPlayableStream = channelStatus.HasPlayableStream;
            // For paid assets, package permission comes entirely from the channel status rather
            // than the user manager.
            response.IsAllowedInPackage = channelStatus.IsAllowedInPackage;

            response.CanPlay = response.IsAllowedInPackage &&
                               response.IsAllowedInRegion &&
                               !asset.IsBlackouted && asset.Start <= DateTimeOffset.Now;
        }

        return response;
    }
}
