/*
 * Declares content-restriction checks that are generic over the asset type. Adult and
 * parental-control flags are synchronous. Channel-lock and restriction checks, and the lookup of
 * the locked-content result, are asynchronous.
 */
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Models.RestrictedContent;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IRestrictedContentPermissionService
    {
        bool IsAdultContent<T>(T asset) where T : IRestrictedContentModel;
        bool IsParentalControlEnabled<T>(T asset) where T : IRestrictedContentModel;
        /// <summary>
        /// Constrained to IBaseChannelData, unlike the other members, which require
        /// IRestrictedContentModel.
        /// </summary>
        Task<bool> IsChannelLockedAsync<T>(T asset) where T : IBaseChannelData;

        Task<bool> IsContentRestrictedAsync<T>(T lockedContentModel) where T : IRestrictedContentModel;

        Task<IRestrictedContent> GetLockedContentResultAsync<T>(T asset) where T : IRestrictedContentModel;
    }
}
