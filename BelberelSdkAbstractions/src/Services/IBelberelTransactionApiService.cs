using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Video.Contracts.Messages;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    /// <summary>
    /// Service encapsulating Belberel API requests for transactions (PPV/subscriptions).
    /// </summary>
    public interface IBelberelTransactionApiService
    {
        /// <summary>
        /// Retrieves all subscriptions and PPVs of authenticated user.
        /// </summary>
        Task<ApiResponseWrapper<GetUserRightsResponse>> GetUserRightsAsync(GetUserRightsArgs args);

        /// <summary>
        /// Retrieves products available for selected authenticated user.
        /// </summary>
        Task<ApiResponseWrapper<GetUserProductsResult>> GetUserProductsAsync(GetUserProductsArgs args);

        /// <summary>
        /// Retrieves products data.
        /// </summary>
        Task<ApiResponseWrapper<GetProductsResult>> GetProductsAsync(GetProductsArgs args);

        /// <summary>
        /// Abandons payment ongoing in transactive scenario (not available in external scenario).
        /// </summary>
        Task<ApiResponseWrapper<CancelPaymentOrderResponse>> CancelPaymentOrderAsync(CancelPaymentOrderArgs args);

        /// <summary>
        /// Checks contents rights for specified authenticated user.
        /// </summary>
        Task<ApiResponseWrapper<CheckContentRightsResponse>> CheckContentRightsAsync(CheckContentRightsArgs args);

        /// <summary>
        /// Initiates external transaction.
        /// </summary>
        Task<ApiResponseWrapper<BuyExternalResult>> BuyExternalAsync(BuyExternalArgs args);
    }
}
