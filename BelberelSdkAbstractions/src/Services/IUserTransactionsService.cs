/*
 * Declares purchase and rights calls. They check content, product or any-of-several-product
 * availability, and list user and price-list products. They also update and clear rights, check
 * content rights, cancel a payment and buy externally.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Video.Contracts.Messages;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IUserTransactionsService
    {
        Task<bool> CancelProductPaymentAsync(int paymentOrderId, string credential);
        Task<bool> CheckIsContentAvailableAsync(string contentCodename);
        Task<bool> CheckIsProductAvailableAsync(string productCodename);
        Task<bool> CheckIsAnyProductAvailableAsync(string[] productsCodenames);
        /// <summary>
        /// args defaults to null, so the list can be requested without arguments.
        /// </summary>
        Task<IEnumerable<UserProductResult>> GetUserProductsAsync(GetUserProductsArgs args = null);
        Task<IEnumerable<ProductResult>> GetPriceListProductsAsync(string productListCodename);
        Task UpdateUserProductsAsync();
        Task ClearUserRightsAsync();
        Task<CheckContentRightsResponse> CheckContentRightsAsync(string contentCodename);
        /// <summary>
        /// expectedAmount is a decimal, and extra parameters are passed as string key-value pairs.
        /// </summary>
        Task<bool> BuyExternalAsync(string productCodename, string paymentMethodCodename, decimal expectedAmount, Dictionary<string, string> parameters);
    }
}
