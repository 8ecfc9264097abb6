/*
 * Requests the user profile from the account service's GetProfile endpoint, sending the caller's
 * arguments with the device platform codename filled in.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Go.Contracts.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
	public class UserProfileApiService : DordenorApiService, IUserProfileApiService
	{
		readonly IDevicePlatform devicePlatform;
		readonly string serviceCodename = "DordenorGoAccount";

		public UserProfileApiService(	AppSettings appSettings, 
										IHttpClientService httpClientService,
										IDevicePlatform devicePlatform) : base(httpClientService, appSettings)
		{
			this.devicePlatform = devicePlatform;
		}

		public async Task<ApiResponseWrapper<GetProfileResponse>> GetUserProfileAsync(GetProfileArgs args)
		{
			// Writes into the caller's args object, overwriting any PlatformCodename it already
			// carried.
			args.PlatformCodename = devicePlatform.PlatformCodename;

			// The target path is built from the DordenorGoAccount service codename;
			// httpClientService comes from the base class.
			return await httpClientService.DoGetAsync<GetProfileArgs, GetProfileResponse>(new ApiRequestData<GetProfileArgs>
			{
				ApiRequestArgs = args,
				TargetUrl = $"{serviceCodename}/GetProfile"
			});
		}
	}
}
