/*
 * Decides whether a VOD asset may be played by combining a region check and the asset's stream
 * flag with either free access or the user's rights from the profile. Free assets need a logged-in
 * user or a configuration that lets guests play. Paid assets need one of three things: a current
 * package whose codename is among the asset's product codenames, a current media product for the
 * asset's codename, or a content right for that codename.
 */
using System.Collections.Generic;
using System.Linq;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class VodAssetPermissionService : IVodAssetPermissionService
    {
        private readonly IConfigurationContainer<BelberelSdkConfiguration> configurationContainer;
        private readonly IUserManager userManager;
        private readonly IRegionManager regionManager;

        public VodAssetPermissionService(
            IConfigurationContainer<BelberelSdkConfiguration> configurationContainer,
            IRegionManager regionManager,
            IUserManager userManager)
        {
            this.configurationContainer = configurationContainer;
            this.regionManager = regionManager;
            this.userManager = userManager;
        }

        public PermissionResponse CheckVodAssetPermissions(IVodAssetPermissionModel asset)
        {
            var permissionResponse = new PermissionResponse();

            var isAllowedInRegion = true;

            // Region is checked only when the asset enables restrictions; otherwise the asset is
            // allowed.
            if (asset.IsRegionRestrictionEnabled)
            {
                isAllowedInRegion = regionManager.IsRegionAllowed(asset.RegionRestrictions);
            }

            permissionResponse.IsAllowedInRegion = isAllowedInRegion;
            permissionResponse.HasPlayableStream = asset.HasPlayableStream;

            // Free assets always report IsPlayAvailable and IsAllowedInPackage as true, so only
            // CanPlay reflects login, region and stream.
            if (asset.IsFreeAccess)
            {
                var isAbleToPlayForFree = this.userManager.IsLoggedIn || this.configurationContainer.Configuration.CanGuestPlay;

                permissionResponse.IsPlayAvailable = true;
                permissionResponse.IsAllowedInPackage = true;
                permissionResponse.CanPlay = isAbleToPlayForFree && permissionResponse.IsAllowedInRegion && asset.HasPlayableStream;
            }
            else
            {
                var now = System.DateTimeOffset.Now;

                // A product counts while DateFrom <= now <= DateTo, both ends inclusive; a missing
                // profile or list gives empty rights.
                var userPackageRights = this.userManager.UserProfile?.Products?
                    .Where(p => p.DateFrom <= now && p.DateTo >= now && p.ProductType == ProductType.Package)
                    .Select(p => p.ProductCodename).ToList()
                    ?? new List<string>();

                var userProductRights = this.userManager.UserProfile?.Products?
                    .Where(p => p.DateFrom <= now && p.DateTo >= now && p.ProductType == ProductType.Media)
                    .Select(p => p.ContentCodename).ToList()
                    ?? new List<string>();

                // Content rights carry no date filter.
                var userContentRights = this.userManager.UserProfile?.Contents?
                    .Select(c => c.ContentCodename).ToList()
                    ?? new List<string>();

                permissionResponse.IsAllowedInPackage = (userPackageRights != null && asset.ProductCodenames != null ? userPackageRights.Intersect(asset.ProductCodenames).Any() : false)
                    || userProductRights.Contains(asset.Codename) || userContentRights.Contains(asset.Codename);

                // For a guest, IsPlayAvailable mirrors the stream flag instead of any rights.
                permissionResponse.IsPlayAvailable = this.userManager.IsLoggedIn
                    ? permissionResponse.IsAllowedInPackage
                    : permissionResponse.HasPlayableStream;

                // For example, a user with a current package P on an asset listing P, allowed in
                // region but without a playable stream, gets IsAllowedInPackage true and CanPlay
                // false.
                permissionResponse.CanPlay = permissionResponse.IsAllowedInPackage
                    && permissionResponse.IsAllowedInRegion
                    && asset.HasPlayableStream;
            }

            return permissionResponse;
        }
    }
}
