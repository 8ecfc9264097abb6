/*
 * Decides whether an EPG asset may be recorded on the network PVR or the local PVR. Each check
 * combines an SDK configuration switch, flags on the asset, the current user profile, and, for
 * network recording, catchup permission and a product expiration check. Thresholds are read from
 * settings once in the constructor and stay fixed for the service's lifetime. Both checks end the
 * same way: a pay-per-view asset also needs a matching purchase in the profile, and a blackouted
 * asset is always refused. Series permission simply reuses the single-asset network check.
 */
using Autofac;

using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Epg.Messages;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Belberel.Sdk.Portable.Utils;

using System;
using System.Linq;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class RecordingPermissionService : IRecordingPermissionService
    {
        protected readonly IConfigurationContainer<BelberelSdkConfiguration> configurationContainer;
        protected readonly ICatchupPermissionService catchupPermissionService;
        protected readonly IProductExpirationTimeService productExpirationTimeService;
        protected readonly ISettingsManager settingsManager;
        protected readonly IUserManager userManager;

        /// <summary>
        /// How far ahead of the asset's start a local recording must be requested; read in whole
        /// seconds and defaulting to zero.
        /// </summary>
        private readonly TimeSpan lpvrScheduleRecordingTresholdSeconds;
        /// <summary>
        /// Built from a stop-time margin in minutes plus a publication delay in seconds.
        /// </summary>
        private readonly TimeSpan npvrPublicationDelayTimeSpan;

        public RecordingPermissionService(IConfigurationContainer<BelberelSdkConfiguration> configurationContainer,
                                          ICatchupPermissionService catchupPermissionService,
                                          IProductExpirationTimeService productExpirationTimeService,
                                          ISettingsManager settingsManager,
                                          IUserManager userManager)
        {
            this.configurationContainer = configurationContainer;
            this.catchupPermissionService = catchupPermissionService;
            this.productExpirationTimeService = productExpirationTimeService;
            this.settingsManager = settingsManager;
            this.userManager = userManager;

            var npvrPublicationDelaySeconds = this.settingsManager.GetSetting<int>("Video.Pvr.General.NpvrPublicationDelaySeconds", defaultValue: 5);
            var stopTimeMinutesMargin = this.settingsManager.GetSetting<int>("Video.Pvr.General.StopTimeMinutesMargin", defaultValue: 5);

            // With the default of 0 seconds, a local recording can be requested right up to the
            // asset's start.
            lpvrScheduleRecordingTresholdSeconds = new TimeSpan(0, 0, settingsManager.GetSetting<int>("Video.Pvr.General.LpvrScheduleRecordingTresholdSeconds", 0));
            // TimeSpan(hours, minutes, seconds): with both defaults of 5 this becomes 00:05:05.
            npvrPublicationDelayTimeSpan = new TimeSpan(0, stopTimeMinutesMargin, npvrPublicationDelaySeconds);
        }

        public bool CheckNetworkPvrPermission(IEpgAssetPermissionModel asset)
        {
            // Returning here means no user profile or asset data is read when network PVR is
            // switched off.
            if (!configurationContainer.Configuration.IsNetworkPvrEnabled)
            {
                return false;
            }

            // Each comparison reads DateTimeOffset.Now separately, so future, current and finished
            // are judged against slightly different instants.
            var checkIfAssetIsInFuture = asset.Start > DateTimeOffset.Now;
            var checkIfAssetIsCurrent = EpgUtil.CheckIfAssetIsCurrent(asset.Start, asset.Stop);
            var checkIfAssetIsFinished = asset.Stop < DateTimeOffset.Now;

            // A finished asset is recordable only when catchup is also permitted for it.
            var checkCatchupPermission = catchupPermissionService.CheckCatchupPermission(asset) && checkIfAssetIsFinished;

            // A missing profile or channel list turns the null-conditional result into null, and
            // "== true" maps that to false.
            var checkChennelSupportNpvr = userManager.UserProfile?.AvailableChannels?.Any(s => (s.Id == asset.ChannelId)
            && (s.NpvrEnabled)) == true;

            var productExpirationTime = productExpirationTimeService.CheckNpvrStartTime(asset.ChannelId, asset.Start);

            // The time window alone is not enough. For example, a future asset on an npvr-enabled
            // channel is still refused if CheckNpvrStartTime returns false.
            var recordingChecksResult = (asset.IsNPvrEnabled
                                         && checkChennelSupportNpvr
                                         && (checkIfAssetIsInFuture
                                         || checkIfAssetIsCurrent
                                         || checkCatchupPermission))
                                         && productExpirationTime;

            if (asset.IsPpvEnabled)
            {
                recordingChecksResult = recordingChecksResult && CheckPpvPermisson(asset.Codename);
            }

            // Blackout overrides every other check, including a matching pay-per-view purchase.
            return recordingChecksResult && !asset.IsBlackouted;
        }

        public bool CheckLocalPvrPermission(IEpgAssetPermissionModel asset)
        {
            if (!configurationContainer.Configuration.IsLocalPvrEnabled)
            {
                return false;
            }

            // Example: with a 60-second threshold, an asset starting in 30 seconds gives a moment
            // already past and is refused. An asset that has already started is always refused.
            var allowToRecordingByStartTime = asset.Start - lpvrScheduleRecordingTresholdSeconds > DateTimeOffset.Now;
            // The profile's own local PVR flag must be set. An asset already marked as scheduled
            // is refused.
            var lpvrRecordingChecksResult = userManager.UserProfile.LpvrEnabled
                                            && allowToRecordingByStartTime
                                            && asset.IsLPvrEnabled
                                            && !asset.IsScheduled;

            if (asset.IsPpvEnabled)
            {
                lpvrRecordingChecksResult = lpvrRecordingChecksResult && CheckPpvPermisson(asset.Codename);
            }

            return lpvrRecordingChecksResult && !asset.IsBlackouted;
        }

        /// <summary>
        /// Series recording has no separate rules and returns exactly what the single-asset network
        /// check returns.
        /// </summary>
        public bool CheckSeriesNetworkPvrPermission(IEpgAssetPermissionModel asset)
        {
            return CheckNetworkPvrPermission(asset);
        }

        /// <summary>
        /// True when any available pay-per-view entry has a program codename equal to the asset's
        /// codename.
        /// </summary>
        private bool CheckPpvPermisson(string programCodename)
        {
            return userManager.UserProfile.AvailablePpvs.FirstOrDefault(c => c.ProgramCodename == programCodename) != null;
        }
    }
}
