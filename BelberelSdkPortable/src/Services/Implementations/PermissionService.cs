/*
 * Works out what the user may do with EPG programmes and VOD titles, such as play or record, and
 * whether region and package allow the asset. Channel statuses for all EPG assets come from one
 * call to channelStatusService. Each EPG asset is then routed to a per-type
 * IEpgAssetPermissionService chosen by PPV, recording and end time, while VOD assets go straight
 * to vodAssetPermissionService. Results are keyed by asset Codename and merged, and EPG entries
 * take precedence.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac.Features.Indexed;
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Extensions;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PermissionService : IPermissionService
    {
        private readonly IChannelStatusService channelStatusService;
        private readonly IProductExpirationTimeService productExpirationTimeService;
        private readonly IRecordingPermissionService recordingPermissionService;
        private readonly IUserManager userManager;
        private readonly IVodAssetPermissionService vodAssetPermissionService;
        private readonly Dictionary<EpgAssetPermissionType, IEpgAssetPermissionService> epgAssetPermissionServices;

        public PermissionService(
            IUserManager userManager,
            IProductExpirationTimeService productExpirationTimeService,
            IChannelStatusService channelStatusService,
            IRecordingPermissionService recordingPermissionService,
            IVodAssetPermissionService vodAssetPermissionService,
            IIndex<EpgAssetPermissionType, IEpgAssetPermissionService> epgAssetPermissionServicesIndex)
        {
            this.channelStatusService = channelStatusService;
            this.productExpirationTimeService = productExpirationTimeService;
            this.recordingPermissionService = recordingPermissionService;
            this.userManager = userManager;
            this.vodAssetPermissionService = vodAssetPermissionService;

            // Turns the keyed Autofac index into a dictionary that CheckEpgAssetPermission looks
            // up by permission type.
            epgAssetPermissionServices = epgAssetPermissionServicesIndex.ToDictionary();
        }

        public async Task<Dictionary<string, PermissionResponse>> CheckUserPermissionAsync(List<IBaseTileModel> assets)
        {
            // Only assets whose Type is exactly "prg" and that implement IEpgAssetPermissionModel
            // are checked here. OfType drops the rest, and assets of any other Type get no entry.
            var epgResult = await CheckUserEpgPermissionAsync(assets.Where(a => a.Type == "prg").OfType<IEpgAssetPermissionModel>().ToList());
            var returnValue = epgResult;

            var vodResult = CheckUserVodPermission(assets.Where(a => a.Type == "vod").OfType<IVodAssetPermissionModel>().ToList());

            // A VOD entry whose Codename already has an EPG entry is skipped, so the EPG result
            // wins and ToDictionary never sees a duplicate key.
            return returnValue.Concat(vodResult.Where(kvp => !returnValue.Keys.Contains(kvp.Key))).ToDictionary(x => x.Key, x => x.Value);
        }

        public async Task<PermissionResponse> CheckUserPermissionAsync(IBaseTileModel asset)
        {
            var returnValue = new PermissionResponse();

            var result = await CheckUserPermissionAsync(new List<IBaseTileModel> { asset });

            // No entry arises when the asset's Type is neither "prg" nor "vod" or when its channel
            // had no status. The caller then gets a default PermissionResponse.
            if (result.Any())
            {
                returnValue = result.FirstOrDefault().Value;
            }

            return returnValue;
        }

        public bool CheckPpvPermisson(string programCodename)
        {
            // True when the profile's available PPVs include one with this program codename.
            return userManager.UserProfile.AvailablePpvs.FirstOrDefault(c => c.ProgramCodename == programCodename) != null;
        }

        private async Task<Dictionary<string, PermissionResponse>> CheckUserEpgPermissionAsync(List<IEpgAssetPermissionModel> assets)
        {
            var returnValue = new Dictionary<string, PermissionResponse>();

            var selectedChannelIds = assets.Select(c => c.ChannelId).ToList();

            // Distinct collapses repeated channels so each is requested once. For example, three
            // programmes on two channels send two IDs.
            var channelStatuses = await channelStatusService.GetChannelStatusAsync(selectedChannelIds.Distinct().ToList()).ConfigureAwait(false);

            foreach (var item in assets)
            {
                var channelStatus = channelStatuses.FirstOrDefault(c => c.Key == item.ChannelId).Value;

                // Assets whose channel returned no status are left out of the result.
                if (channelStatus != null)
                {
                    var itemPermission = CheckEpgAssetPermission(item, channelStatus);

                    if (itemPermission != null)
                    {
                        // Indexer assignment means a repeated Codename keeps the last asset's
                        // result.
                        returnValue[item.Codename] = itemPermission;
                    }
                }
            }

            return returnValue;
        }

        private PermissionResponse CheckEpgAssetPermission(IEpgAssetPermissionModel asset, ChannelStatusResponse channelStatus)
        {
            var returnValue = new PermissionResponse();

            if (channelStatus == null)
            {
                return returnValue;
            }

            var epgPermissionType = CheckAssetType(asset);
            // The dictionary indexer throws KeyNotFoundException if no service is registered for
            // the chosen type.
            var tempReturnValue = epgAssetPermissionServices[epgPermissionType]?.CheckEpgAssetPermissions(asset, channelStatus);

            returnValue.CanPlay = tempReturnValue.CanPlay;
            returnValue.IsAllowedInRegion = tempReturnValue.IsAllowedInRegion;
            returnValue.IsAllowedInPackage = tempReturnValue.IsAllowedInPackage;
            returnValue.HasPlayableStream = tempReturnValue.HasPlayableStream;
            // Blackout comes from the asset itself, not from the per-type service.
            returnValue.IsBlackouted = asset.IsBlackouted;

            returnValue.CanRecordNetworkPvr = recordingPermissionService.CheckNetworkPvrPermission(asset);
            returnValue.CanRecordLocalPvr = recordingPermissionService.CheckLocalPvrPermission(asset);
            returnValue.CanRecordSeriesNetworkPvr = recordingPermissionService.CheckSeriesNetworkPvrPermission(asset);

            if (userManager.IsLoggedIn)
            {
                // IsPlayAvailable ignores CanPlay and IsAllowedInRegion. Logged-in users also need
                // package rights, so a playable stream outside the package is available to a guest
                // but not to a logged-in user.
                returnValue.IsPlayAvailable = returnValue.HasPlayableStream && returnValue.IsAllowedInPackage && !asset.IsBlackouted;
            }
            else
            {
                returnValue.IsPlayAvailable = returnValue.HasPlayableStream && !asset.IsBlackouted;
            }

            return returnValue;
        }

        private EpgAssetPermissionType CheckAssetType(IEpgAssetPermissionModel asset)
        {
            // The order of checks sets priority: PPV beats recorded, which beats ended. For
            // example, an ended, recorded programme with PPV enabled is treated as Ppv.
            if (asset.IsPpvEnabled)
            {
                return EpgAssetPermissionType.Ppv;
            }

            if (asset.IsRecorded)
            {
                return EpgAssetPermissionType.Record;
            }

            // Only a programme whose Stop is strictly before now counts as restart. One ending
            // exactly now, still running or upcoming falls through to Epg.
            if (asset.Stop < System.DateTimeOffset.Now)
            {
                return EpgAssetPermissionType.RestartTv;
            }

            return EpgAssetPermissionType.Epg;
        }
        
        private Dictionary<string, PermissionResponse> CheckUserVodPermission(List<IVodAssetPermissionModel> assets)
        {
            var returnValue = new Dictionary<string, PermissionResponse>();

            foreach (var item in assets)
            {
                // Each VOD asset is checked on its own with no channel lookup, and a repeated
                // Codename keeps the last result.
                returnValue[item.Codename] = vodAssetPermissionService.CheckVodAssetPermissions(item);
            }

            return returnValue;
        }
    }
}
