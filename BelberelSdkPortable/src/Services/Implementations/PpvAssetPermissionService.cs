/*
 * Decides whether a pay-per-view programme may be played by combining the user's purchased
 * programmes, region restrictions, catch-up rights and blackout status into one
 * PermissionResponse.
 */
using Autofac;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Utils;
using System.Linq;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PpvAssetPermissionService : Belberel.Sdk.Abstractions.Services.IEpgAssetPermissionService
    {
        protected readonly IUserManager userManager;
        protected readonly ICatchupPermissionService catchupPermissionService;
        private readonly IRegionManager regionManager;

        public PpvAssetPermissionService(ICatchupPermissionService catchupPermissionService, IRegionManager regionManager, IUserManager userManager, ILifetimeScope scope)
        {
            this.catchupPermissionService = catchupPermissionService;
            this.regionManager = regionManager;
            this.userManager = userManager;
        }

        public PermissionResponse CheckEpgAssetPermissions(IEpgAssetPermissionModel asset, ChannelStatusResponse channelStatus)
        {
            var permissionResponse = new PermissionResponse();

            // The asset counts as in package only if the user profile lists a PPV with the same
            // programme codename and that entry is marked available; no match gives false.
            var userPpvResult = userManager.UserProfile.AvailablePpvs
                .FirstOrDefault(c => c.ProgramCodename == asset.Codename);
            var isAllowedInPackage = userPpvResult?.IsAvailable ?? false;
            var isAllowedInRegion = true;

            if (asset.IsRegionRestrictionEnabled)
            {
                isAllowedInRegion = regionManager.IsRegionAllowed(asset.RegionRestrictions);
            }
            
            var isCatchupAvailable = true;
            // Catch-up rights are checked only for programmes that are not currently airing,
            // judged from their start and stop times.
            if (!EpgUtil.CheckIfAssetIsCurrent(asset.Start, asset.Stop))
            {
                isCatchupAvailable = catchupPermissionService.CheckCatchupPermission(asset);
            }

            permissionResponse.IsAllowedInRegion = isAllowedInRegion;
            // HasPlayableStream is copied from the channel status but plays no part in CanPlay.
            permissionResponse.HasPlayableStream = channelStatus.HasPlayableStream;
            permissionResponse.IsAllowedInPackage = isAllowedInPackage && isCatchupAvailable;
            // CanPlay requires package and catch-up rights, region permission and no blackout.
            permissionResponse.CanPlay = permissionResponse.IsAllowedInPackage && permissionResponse.IsAllowedInRegion && !asset.IsBlackouted;

            return permissionResponse;
        }
    }
}
