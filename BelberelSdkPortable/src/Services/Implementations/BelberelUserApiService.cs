/*
 * Wraps the BelberelUser HTTP endpoints for user attributes, user messages and the user PIN code.
 * Each method copies the current token, and for some calls the device platform codename, onto the
 * caller's args object. It then issues a GET or POST to "BelberelUser/<Operation>" through the
 * inherited http client service. Reads (attributes, messages) are GETs, and every call that
 * changes or checks state is a POST. The args objects are mutated, so callers should not expect
 * them unchanged after a call.
 */
using System.Threading.Tasks;
using Dordenor.Belberel.User.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
	public class BelberelUserApiService : DordenorApiService, IBelberelUserApiService
	{
		private readonly IDevicePlatform devicePlatform;
		private readonly ITokenManager tokenManager;
		/// <summary>
		/// Combined with "/&lt;Operation&gt;" to form each target URL, e.g.
		/// "BelberelUser/MarkAsRead".
		/// </summary>
		private readonly string serviceCodename = "BelberelUser";

		public BelberelUserApiService(IHttpClientService httpClientService, AppSettings appSettings,
			IDevicePlatform devicePlatform, ITokenManager tokenManager) :
			base(httpClientService, appSettings)
		{
			this.devicePlatform = devicePlatform;
			this.tokenManager = tokenManager;
		}

		/// <inheritdoc/>
		public async Task<ApiResponseWrapper<GetUserAttributesResponse>> GetUserAttributesAsync(GetUserAttributesArgs args)
		{
			// The token and platform are set just before sending, so values already on args are
			// overwritten.
			args.Token = tokenManager.Token;
			args.PlatformCodename = devicePlatform.PlatformCodename;
			return await httpClientService.DoGetAsync<GetUserAttributesArgs, GetUserAttributesResponse>(
				new ApiRequestData<GetUserAttributesArgs>
				{
					ApiRequestArgs = args, TargetUrl = serviceCodename + "/GetUserAttributes"
				});
		}

		/// <inheritdoc/>
		public async Task<ApiResponseWrapper<GetUserMessagesResponse>> GetUserMessagesAsync(
			GetUserMessagesArgs args)
		{
			args.Token = tokenManager.Token;
			args.PlatformCodename = devicePlatform.PlatformCodename;
			return await httpClientService.DoGetAsync<GetUserMessagesArgs, GetUserMessagesResponse>(
				new ApiRequestData<GetUserMessagesArgs>
				{
					ApiRequestArgs = args, TargetUrl = serviceCodename + "/GetUserMessages"
				});
		}

		/// <inheritdoc />
		public async Task<ApiResponseWrapper<MarkAsReadResponse>> MarkAsReadAsync(MarkAsReadArgs args)
		{
			args.Token = tokenManager.Token;
			args.PlatformCodename = devicePlatform.PlatformCodename;
			// MarkAsRead is sent as a POST with the same token and platform stamping as the GET
			// calls above.
			return await httpClientService.DoPostAsync<MarkAsReadArgs, MarkAsReadResponse>(
				new ApiRequestData<MarkAsReadArgs>
				{
					ApiRequestArgs = args, TargetUrl = serviceCodename + "/MarkAsRead"
				});
		}

		/// <inheritdoc/>
		public async Task<ApiResponseWrapper<SetUserAttributesResponse>> SetUserAttributesAsync(SetUserAttributesArgs args)
		{
			args.Token = tokenManager.Token;
			args.PlatformCodename = devicePlatform.PlatformCodename;
			return await httpClientService.DoPostAsync<SetUserAttributesArgs, SetUserAttributesResponse>(
				new ApiRequestData<SetUserAttributesArgs>
				{
					ApiRequestArgs = args, TargetUrl = serviceCodename + "/SetUserAttributes"
				});
		}

		/// <inheritdoc/>
		public async Task<ApiResponseWrapper<SetUserPinCodeResponse>> SetUserPinCodeAsync(SetUserPinCodeArgs args)
		{
			// The three PIN code calls stamp only the token and leave PlatformCodename as the
			// caller set it.
			args.Token = tokenManager.Token;
			return await httpClientService.DoPostAsync<SetUserPinCodeArgs, SetUserPinCodeResponse>(
				new ApiRequestData<SetUserPinCodeArgs>
				{
					ApiRequestArgs = args, TargetUrl = serviceCodename + "/SetUserPinCode" 
				});
		}

		/// <inheritdoc/>
		public async Task<ApiResponseWrapper<UpdateUserPinCodeResponse>> UpdateUserPinCodeAsync(UpdateUserPinCodeArgs args)
		{
			// Same shape as SetUserPinCodeAsync: a POST with only the token overwritten.
			args.Token = tokenManager.Token;
			return await httpClientService.DoPostAsync<UpdateUserPinCodeArgs, UpdateUserPinCodeResponse>(
				new ApiRequestData<UpdateUserPinCodeArgs>
				{
					ApiRequestArgs = args, TargetUrl = serviceCodename + "/UpdateUserPinCode" 
				});
		}

		/// <inheritdoc/>
		public async Task<ApiResponseWrapper<ValidateUserPinCodeResponse>> ValidateUserPinCodeAsync(ValidateUserPinCodeArgs args)
		{
			// Validation is a POST to "BelberelUser/ValidateUserPinCode" with the caller's args
			// plus the current token.
			args.Token = tokenManager.Token;
			return await httpClientService.DoPostAsync<ValidateUserPinCodeArgs, ValidateUserPinCodeResponse>(
				new ApiRequestData<ValidateUserPinCodeArgs>
				{
					ApiRequestArgs = args, TargetUrl = serviceCodename + "/ValidateUserPinCode" 
				});
		}
	}
}
