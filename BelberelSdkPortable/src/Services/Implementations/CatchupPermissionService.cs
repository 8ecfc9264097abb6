/*
 * Decides whether an EPG asset may be played as catchup. It combines a global configuration
 * switch, a delay after the broadcast ends, blackout and per-asset flags, and an access rule that
 * differs for signed-in and anonymous users. The constructor builds the delay once from two
 * settings, so an existing instance does not see later changes to those settings.
 */
namespace Belberel.Sdk.Portable.Services.Implementations
{
    using System;
    using System.Linq;
    using Dordenor.Sdk.Abstractions.Services;
    using Dordenor.Go.Contracts.Messages;
    using Belberel.Sdk.Portable.Data;
    using Belberel.Sdk.Abstractions.Services;
    using Belberel.Sdk.Abstractions.Models;

    public class CatchupPermissionService : ICatchupPermissionService
    {
        private readonly IConfigurationContainer<BelberelSdkConfiguration> configurationContainer;
        protected readonly ISettingsManager settingsManager;
        protected readonly IUserManager userManager;
        private readonly TimeSpan npvrPublicationDelayTimeSpan;

        public CatchupPermissionService(
            IConfigurationContainer<BelberelSdkConfiguration> configurationContainer,
            ISettingsManager settingsManager,
            IUserManager userManager)
        {
            this.configurationContainer = configurationContainer;
            this.settingsManager = settingsManager;
            this.userManager = userManager;

            var publicationDelaySeconds = this.settingsManager.GetSetting("Video.Pvr.General.NpvrPublicationDelaySeconds", 5);
            var stopTimeMinutesMargin = this.settingsManager.GetSetting("Video.Pvr.General.StopTimeMinutesMargin", 5);
            // With both defaults the delay is 5 minutes 5 seconds. The margin setting fills the
            // minutes slot and the publication delay fills the seconds slot.
            this.npvrPublicationDelayTimeSpan = new TimeSpan(0, stopTimeMinutesMargin, publicationDelaySeconds);
        }

        public bool CheckCatchupPermission(IEpgAssetPermissionModel asset)
        {
            if (!this.configurationContainer.Configuration.IsCatchupEnabled)
            {
                return false;
            }

            var now = DateTimeOffset.Now;

            // Once the broadcast has ended, the delay must also pass: with Stop at 20:00 and a
            // 5:05 delay, 20:03 gives false and 20:05:06 gives true. Before Stop the flag is true.
            var isStopTime = now > asset.Stop ?
                now - this.npvrPublicationDelayTimeSpan > asset.Stop :
                true;

            var hasAccess = asset.IsFreeAccess;

            if (this.userManager.IsLoggedIn && !asset.IsFreeAccess)
            {
                // A signed-in user needs a matching channel with catchup on, whose catchup start
                // is not after the asset start and whose back-days window from the asset start
                // still covers now. A null profile or channel list gives false.
                hasAccess = this.userManager.UserProfile?.AvailableChannels?.Any(s =>
                     s.Id == asset.ChannelId &&
                     s.CatchupEnabled &&
                     s.CatchupFrom <= asset.Start &&
                     now <= asset.Start.AddDays(s.CatchupBackDays)) ?? false;
            }
            
            var hasAnonymousAccess = false;

            if (!this.userManager.IsLoggedIn)
            {
                // An anonymous user with both window bounds set is judged only by that open
                // window, and IsFreeAccess is ignored. Without both bounds the user falls through
                // to the last return, where hasAccess is just IsFreeAccess.
                if (asset.CatchupAvailableFrom != null
                    && asset.CatchupAvailableTo != null)
                {
                    hasAnonymousAccess = asset.CatchupAvailableFrom.Value < now
                        && asset.CatchupAvailableTo.Value > now;

                    return asset.IsCatchupEnabled
                        && isStopTime
                        && !asset.IsBlackouted
                        && hasAnonymousAccess;
                }
            }

            return asset.IsCatchupEnabled
                && isStopTime
                && !asset.IsBlackouted
                && hasAccess;
        }
    }
}
