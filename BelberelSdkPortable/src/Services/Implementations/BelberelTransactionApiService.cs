/*
 * Wraps the BelberelTransaction HTTP endpoints (products, user rights, content rights, payment
 * cancellation, external purchase) for the SDK. Each method writes the current token from the
 * token manager, and in most cases the device platform codename, into the caller's args object. It
 * then sends that object through the inherited http client service as a GET or POST to
 * "BelberelTransaction/<Operation>". The args instance is changed in place, so a reused args
 * object carries the last token stamped on it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
	public class BelberelTransactionApiService : DordenorApiService, IBelberelTransactionApiService
	{
		private readonly IDevicePlatform devicePlatform;
		private readonly ITokenManager tokenManager;
		/// <summary>
		/// Prefix for every target URL here, e.g. "BelberelTransaction" + "/GetProducts" gives
		/// "BelberelTransaction/GetProducts".
		/// </summary>
		private readonly string serviceCodename = "BelberelTransaction";

		public BelberelTransactionApiService(IHttpClientService httpClientService, AppSettings appSettings,
			IDevicePlatform devicePlatform, ITokenManager tokenManager) :
			base(httpClientService, appSettings)
		{
			this.devicePlatform = devicePlatform;
			this.tokenManager = tokenManager;
		}

		public async Task<ApiResponseWrapper<GetUserProductsResult>> GetUserProductsAsync(GetUserProductsArgs args)
		{
			// The token is read from the manager on each call rather than cached, so a refreshed
			// token is picked up by the next request.
			args.PlatformCodename = devicePlatform.PlatformCodename;
			args.TokenValue = tokenManager.Token;
			// The PropertiesMap pairs the TokenValue property with the name "token" for the http
			// client. Calls whose args use a property named Token pass no map.
			return await httpClientService.DoGetAsync<GetUserProductsArgs, GetUserProductsResult>(
				new ApiRequestData<GetUserProductsArgs>
				{
					ApiRequestArgs = args, TargetUrl = serviceCodename + "/GetUserProducts", PropertiesMap = new Dictionary<string, string> { {nameof(args.TokenValue), "token"}}
				});
		}

		public async Task<ApiResponseWrapper<GetUserRightsResponse>> GetUserRightsAsync(GetUserRightsArgs args)
		{
			args.PlatformCodename = devicePlatform.PlatformCodename;
			args.Token = tokenManager.Token;
			return await httpClientService.DoGetAsync<GetUserRightsArgs, GetUserRightsResponse>(
				new ApiRequestData<GetUserRightsArgs> { ApiRequestArgs = args, TargetUrl = serviceCodename + "/GetUserRights" });
		}

		/// <inheritdoc/>
		public async Task<ApiResponseWrapper<GetProductsResult>> GetProductsAsync(
			GetProductsArgs args)
		{
			args.PlatformCodename = devicePlatform.PlatformCodename;
			args.Token = tokenManager.Token;
			return await httpClientService.DoGetAsync<GetProductsArgs, GetProductsResult>(
				new ApiRequestData<GetProductsArgs> { ApiRequestArgs = args, TargetUrl = serviceCodename + "/GetProducts" });
		}

		public async Task<ApiResponseWrapper<CancelPaymentOrderResponse>> CancelPaymentOrderAsync(
			CancelPaymentOrderArgs args)
		{
			// Only the token is stamped here. No platform codename is set, and the request is a
			// POST rather than a GET.
			args.Token = tokenManager.Token;
			return await httpClientService.DoPostAsync<CancelPaymentOrderArgs, CancelPaymentOrderResponse>(
				new ApiRequestData<CancelPaymentOrderArgs> { ApiRequestArgs = args, TargetUrl = serviceCodename + "/CancelPaymentOrder" });
		}

		public async Task<ApiResponseWrapper<CheckContentRightsResponse>> CheckContentRightsAsync(
			CheckContentRightsArgs args)
		{
			args.Token = tokenManager.Token;
			args.PlatformCodename = devicePlatform.PlatformCodename;
			return await httpClientService.DoGetAsync<CheckContentRightsArgs, CheckContentRightsResponse>(
				new ApiRequestData<CheckContentRightsArgs> { ApiRequestArgs = args, TargetUrl = serviceCodename + "/CheckContentRights" });
		}

		/// <summary>
		/// The result type is fully qualified. The map again pairs TokenValue with "token", as in
		/// GetUserProductsAsync.
		/// </summary>
		public async Task<ApiResponseWrapper<Dordenor.Video.Contracts.Messages.BuyExternalResult>> BuyExternalAsync(BuyExternalArgs args)
		{
			args.TokenValue = tokenManager.Token;
			args.PlatformCodename = devicePlatform.PlatformCodename;
			return await httpClientService.DoPostAsync<BuyExternalArgs, Dordenor.Video.Contracts.Messages.BuyExternalResult>(
				new ApiRequestData<BuyExternalArgs>
				{
					ApiRequestArgs = args, TargetUrl = serviceCodename + "/BuyExternal", PropertiesMap = new Dictionary<string, string>{
						{nameof(args.TokenValue), "token"}
					}
				});
		}
	}
}
