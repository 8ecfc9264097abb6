/*
 * Decides whether content must be put behind a restriction and which restriction result describes
 * it. There are three causes: an adult flag, an age rating above the parental-control limit, or a
 * channel on the user's locked-channels list. IsContentRestrictedAsync stops at the first cause
 * found and queries the locked-channel list only when neither of the other two applies.
 * GetLockedContentResultAsync always evaluates all three causes and picks the result object whose
 * flags match. The list of result objects is built once in the constructor.
 */
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Models.RestrictedContent;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Infrastructure.RestrictedContent;

using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Contracts.Messages;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class RestrictedContentPermissionService : IRestrictedContentPermissionService
    {
        protected readonly IBlockedContentManager blockedContentManager;
        protected readonly IParentalControlManager parentalControlManager;
        protected readonly IPinDialogService pinDialogService;
        protected readonly IStringsService stringsService;
        protected readonly IUserManager userManager;

        /// <summary>
        /// Looked up by GetLockedContentResultAsync, which returns the first entry whose three
        /// flags equal the computed ones. List order therefore matters only if two entries carry
        /// the same flags.
        /// </summary>
        private readonly List<IRestrictedContent> restrictedContentMessageList;

        public RestrictedContentPermissionService(IBlockedContentManager blockedContentManager,
                                                  IParentalControlManager parentalControlManager,
                                                  IPinDialogService pinDialogService,
                                                  IStringsService stringsService,
                                                  IUserManager userManager)
        {
            this.blockedContentManager = blockedContentManager;
            this.parentalControlManager = parentalControlManager;
            this.pinDialogService = pinDialogService;
            this.stringsService = stringsService;
            this.userManager = userManager;

            restrictedContentMessageList = RestrictedContentMessageListBuilder();
        }

        public bool IsAdultContent<T>(T asset) where T : IRestrictedContentModel
        {
            return asset.IsAdultContent;
        }

        public bool IsParentalControlEnabled<T>(T asset) where T : IRestrictedContentModel
        {
            // A null rating is never restricted, and a rating equal to the limit passes. For
            // example, with a limit of 12, a rating of 16 is restricted and a rating of 12 is not.
            return parentalControlManager.ParentalControl.IsParentalControlEnabled
                   && asset.AgeRating != null
                   && asset.AgeRating > parentalControlManager.ParentalControl.AgeLimit;
        }

        public async Task<bool> IsChannelLockedAsync<T>(T asset) where T : IBaseChannelData
        {
            // A logged-out user, a null asset, or an asset that failed the IBaseChannelData cast
            // is treated as not locked.
            if (!userManager.IsLoggedIn || asset == null)
            {
                return false;
            }

            // Fetches the user's list stored under the "locked-channels" key. A null list means
            // nothing is locked.
            var lockedChannelsList = await blockedContentManager.GetContentListAsync("locked-channels");
            if (lockedChannelsList == null)
            {
                return false;
            }

            // A channel counts as locked if any entry matches its id, its codename or its title.
            return lockedChannelsList.Exists(b => b.Id == asset.ChannelId
                || b.Codename == asset.ChannelCodename
                || b.Title == asset.ChannelName);
        }

        public async Task<bool> IsContentRestrictedAsync<T>(T asset) where T : IRestrictedContentModel
        {
            var checkIfContentCanBeRestricted = IsAdultContent(asset) || IsParentalControlEnabled(asset);

            if (!checkIfContentCanBeRestricted)
            {
                // The "as" cast yields null for assets that are not channel data, and
                // IsChannelLockedAsync then returns false.
                checkIfContentCanBeRestricted = await IsChannelLockedAsync(asset as IBaseChannelData);
            }

            return checkIfContentCanBeRestricted;
        }

        public async Task<IRestrictedContent> GetLockedContentResultAsync<T>(T asset) where T : IRestrictedContentModel
        {
            var isAdultContent = IsAdultContent(asset);
            var isParentalControlEnabled = IsParentalControlEnabled(asset);
            var isChannelLocked = await IsChannelLockedAsync(asset as IBaseChannelData);

            // For example, an adult asset on a locked channel with no parental match selects the
            // entry flagged adult = true, parental = false, locked = true. The result is null if
            // no entry matches.
            var message = restrictedContentMessageList.FirstOrDefault(c => c.IsAdultContent.Equals(isAdultContent) &&
                                                                           c.IsParentalControlEnabled.Equals(isParentalControlEnabled) &&
                                                                           c.IsChannelLocked.Equals(isChannelLocked));
            return message;
        }


        private List<IRestrictedContent> RestrictedContentMessageListBuilder()
        {
            return  new List<IRestrictedContent>
            {
                new ContentAvailableResult(),
                new IsAdultIsParentalControlIsChannelLockedResult(),
                new IsAdultIsChannelLockedResult(),
                new IsAdultIsParentalControlResult(),
                new IsAdultResult(),
                new IsParentalControlIsChannelLockedResult(),
                new IsChannelLockedResult(),
                new IsParentalControlResult()
            };
        }
    }
}
