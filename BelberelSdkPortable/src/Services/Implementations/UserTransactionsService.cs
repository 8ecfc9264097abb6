/*
 * Wraps a transaction API for payments, purchases, product lists and user rights. Each raw
 * response goes through a response handler, and only that handler's callback copies out the
 * result, so a method returns its starting value (false, null or an empty sequence) whenever the
 * callback does not run. The availability checks share a cached list of the user's rights. Each
 * check first drops the cache when the token has changed, then loads the list once under a
 * semaphore and filters it by codename and date window. UpdateUserProductsAsync copies freshly
 * fetched rights and contents onto the user profile rather than into the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class UserTransactionsService : IUserTransactionsService
    {
        /// <summary>
        /// Static, so one semaphore is shared by every instance; it serialises loading and clearing
        /// of userRights.
        /// </summary>
        private static SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        private readonly IBelberelTransactionApiService transactionApiService;
        private readonly IResponseHandler responseHandler;
        private readonly ITokenManager tokenManager;
        private readonly IUserManager userManager;

        /// <summary>
        /// Cached rights for the current token; null means not loaded yet, and CheckUserRightAsync
        /// loads it on demand.
        /// </summary>
        private IList<UserRightResult> userRights;
        /// <summary>
        /// Token seen on the previous availability check; it starts empty, so the first real token
        /// counts as a change in ClearUserDataOnUserChange.
        /// </summary>
        private string previousToken = string.Empty;

        public UserTransactionsService(
            IBelberelTransactionApiService transactionApiService,
            IResponseHandler responseHandler,
            ITokenManager tokenManager,
            IUserManager userManager)
        {
            this.transactionApiService = transactionApiService;
            this.responseHandler = responseHandler;
            this.tokenManager = tokenManager;
            this.userManager = userManager;
        }

        /// <summary>
        /// Any validity other than Expired counts as logged in.
        /// </summary>
        private bool IsUserLogged => tokenManager.TokenValidity != TokenValidity.Expired;

        public async Task<bool> CancelProductPaymentAsync(int paymentOrderId, string credential)
        {
            var isSuccess = false;

            var response = await this.transactionApiService.CancelPaymentOrderAsync(new CancelPaymentOrderArgs
            {
                PaymentOrderId = paymentOrderId,
                Credential = credential
            });

            await this.responseHandler.HandleAsync(
                response, 
                async () =>
                {
                    // The products are refetched only after the cancel response is handled, and
                    // isSuccess becomes true only when both handler callbacks run, so a failed
                    // refetch reports false even when the cancel itself was handled.
                    var responseGetUserProducts = await this.transactionApiService.GetUserProductsAsync(new GetUserProductsArgs());
                    await this.responseHandler.HandleAsync(responseGetUserProducts, () => isSuccess = true);
                }
            );

            return isSuccess;
        }

        public async Task<bool> CheckIsContentAvailableAsync(string contentCodename)
        {
            // Runs before the guard so that rights cached for a previous token are dropped.
            ClearUserDataOnUserChange();

            if (string.IsNullOrWhiteSpace(contentCodename) || !IsUserLogged)
            {
                return false;
            }

            // Captured once so that every right is compared against the same instant; a right
            // counts from DateFrom inclusive up to DateTo exclusive, so a right ending exactly now
            // is already unavailable.
            var now = DateTimeOffset.Now;
            return await CheckUserRightAsync(u => u.ContentCodename == contentCodename && u.DateFrom <= now && u.DateTo > now);
        }

        public async Task<bool> CheckIsProductAvailableAsync(string productCodename)
        {
            ClearUserDataOnUserChange();

            if (string.IsNullOrWhiteSpace(productCodename) || !IsUserLogged)
            {
                return false;
            }

            var now = DateTimeOffset.Now;
            return await CheckUserRightAsync(u => u.ProductCodename == productCodename && u.DateFrom <= now && u.DateTo > now);
        }

        public async Task<bool> CheckIsAnyProductAvailableAsync(string[] productsCodenames)
        {
            ClearUserDataOnUserChange();

            if (productsCodenames == null || !productsCodenames.Any() || !IsUserLogged)
            {
                return false;
            }

            var now = DateTimeOffset.Now;
            // True when a current right's product codename is one of the requested ones, e.g.
            // current rights for A and B with request [C, B] give true through the B right.
            return await CheckUserRightAsync(u => productsCodenames.Any(p => p == u.ProductCodename) && u.DateFrom <= now && u.DateTo > now);
        }

        public async Task<IEnumerable<UserProductResult>> GetUserProductsAsync(GetUserProductsArgs args = null)
        {
            var userProducts = Enumerable.Empty<UserProductResult>();

            // When logged out, no request is made and an empty sequence is returned.
            if (this.IsUserLogged)
            {
                var response = await transactionApiService.GetUserProductsAsync(args ?? new GetUserProductsArgs());

                await this.responseHandler.HandleAsync(response, () => { userProducts = response.ApiResponse.Products; });
            }

            return userProducts;
        }

        public async Task<IEnumerable<ProductResult>> GetPriceListProductsAsync(string productListCodename)
        {
            var getProductsArgs = new GetProductsArgs()
            {
                ProductListCodenames = new List<string> { productListCodename },
                ExcludeProductsWithoutPrices = true
            };

            var products = Enumerable.Empty<ProductResult>();

            var response = await this.transactionApiService.GetProductsAsync(getProductsArgs);

            // products stays empty unless the handler runs the callback.
            await this.responseHandler.HandleAsync(response, () => { products = response.ApiResponse.Products; });

            return products;
        }

        public async Task UpdateUserProductsAsync()
        {
            // Nothing is fetched without a logged-in user who has a profile.
            if (!userManager.IsLoggedIn || userManager.UserProfile == null)
            {
                return;
            }

            // Fetches fresh rights on every call and leaves the userRights cache untouched.
            var result = await this.GetUserRightsAsync();

            // VodAssetPermissionService reads these profile lists to decide package, media and
            // content access.
            userManager.UserProfile.Products = result.Rights;
            userManager.UserProfile.Contents = result.Contents;
        }

        public async Task ClearUserRightsAsync()
        {
            // Taken so that the reset cannot interleave with a load in CheckUserRightAsync.
            await semaphore.WaitAsync();
            this.userRights = null;
            semaphore.Release();
        }

        public async Task<CheckContentRightsResponse> CheckContentRightsAsync(string contentCodename)
        {
            var checkContentRightsArgs = new CheckContentRightsArgs
            {
                ContentCodename = contentCodename
            };

            var response = await transactionApiService.CheckContentRightsAsync(checkContentRightsArgs);

            CheckContentRightsResponse result = null;

            // result stays null when the callback does not run.
            await responseHandler.HandleAsync(response, () => { result = response.ApiResponse; });

            return result;
        }

        public async Task<bool> BuyExternalAsync(string productCodename, string paymentMethodCodename, decimal expectedAmount, Dictionary<string, string> parameters)
        {
            var isBought = false;

            var buyProductArgs = new BuyExternalArgs
            {
                ProductCodename = productCodename,
                PaymentMethodCodename = paymentMethodCodename,
                ExpectedAmount = expectedAmount,
                Parameters = parameters
            };

            var response = await this.transactionApiService.BuyExternalAsync(buyProductArgs);

            await this.responseHandler.HandleAsync(
                response,
                () => { isBought = response.ApiResponse.Success; });

            return isBought;
        }

        private async Task<bool> CheckUserRightAsync(Func<UserRightResult, bool> filter)
        {
            // Reads the cache without the lock first, so checks after the first load skip the
            // semaphore.
            var localUserRight = userRights;

            if (localUserRight == null)
            {
                await semaphore.WaitAsync();

                // Rechecked under the lock because another caller may have loaded the rights while
                // this one waited.
                if (this.userRights == null)
                {
                    // If the fetched Rights is null, the cache stays null and the next check
                    // fetches again.
                    this.userRights = (await this.GetUserRightsAsync()).Rights;
                }

                localUserRight = this.userRights;

                semaphore.Release();
            }

            // A null list yields false rather than an exception.
            return localUserRight != null && localUserRight.Any(filter);
        }

        private async Task<GetUserRightsResponse> GetUserRightsAsync()
        {
            // Returned with default contents if the handler does not run the callback.
            var getUserRightsResponse = new GetUserRightsResponse();

            var response = await transactionApiService.GetUserRightsAsync(new GetUserRightsArgs());

            await responseHandler.HandleAsync(
                response, 
                () => { getUserRightsResponse = response.ApiResponse; });

            return getUserRightsResponse;
        }

        private void ClearUserDataOnUserChange()
        {
            // Clears only while logged in and the token differs, but previousToken is updated
            // either way, so a token that changed while expired counts as unchanged on the next
            // logged-in check.
            if (IsUserLogged && tokenManager.Token != previousToken)
            {
                this.userRights = null;
            }

            previousToken = tokenManager.Token;
        }
    }
}
