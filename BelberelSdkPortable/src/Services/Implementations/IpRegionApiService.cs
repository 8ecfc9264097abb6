/*
 * Queries the IpRegion endpoints to check IP addresses against content and to look up regions. Two
 * of the GET calls register a custom serializer for List<int> values, so content id lists are
 * written as one comma-joined parameter. The token is added to args for the IP address checks but
 * not for GetRegionsForContents.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.IpRestriction.Contract.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
	public class IpRegionApiService : DordenorApiService, IIpRegionApiService
	{
		private readonly ITokenManager tokenManager;

		/// <summary>
		/// Serializer for List&lt;int&gt; properties. For name "ContentIds" and a list [4, 7, 9] it
		/// returns "ContentIds=4,7,9". For any other property name, or a value that is not a
		/// List&lt;int&gt;, it returns an empty string.
		/// </summary>
		Func<string, object, string> serialize = (str, obj) => {
			List<int> target = obj as List<int>;
			return str == "ContentIds" && target != null ? $"{nameof(CheckIpAddressForContentsArgs.ContentIds)}={string.Join(",", target)}" : string.Empty;
		};

		public IpRegionApiService(IHttpClientService httpClientService, AppSettings appSettings, ITokenManager tokenManager) : base(
			httpClientService, appSettings)
		{
			this.tokenManager = tokenManager;
		}

		public async Task<ApiResponseWrapper<CheckIpAddressForContentsResponse>> CheckIpAddressForContentsAsync(
			CheckIpAddressForContentsArgs args)
		{
			// The token is written onto args before the request is built, overwriting any existing
			// value.
			args.Token = tokenManager.Token;
			return await httpClientService.DoGetAsync<CheckIpAddressForContentsArgs, CheckIpAddressForContentsResponse>(
				new ApiRequestData<CheckIpAddressForContentsArgs>
				{
					ApiRequestArgs = args,
					TargetUrl = "IpRegion" + "/CheckIpAddressForContents",
					SerializerFuncs = new Dictionary<Type, Func<string, object, string>> { { typeof(List<int>), serialize } }
				});
		}

		public async Task<ApiResponseWrapper<GetRegionsForContentsResponse>> GetRegionsForContentsAsync(
			GetRegionsForContentsArgs args)
		{
			// No token is set here, so the request carries whatever Token the caller left on args.
			return await httpClientService.DoGetAsync<GetRegionsForContentsArgs, GetRegionsForContentsResponse>(
				new ApiRequestData<GetRegionsForContentsArgs>
				{
					ApiRequestArgs = args,
					TargetUrl = "IpRegion" + "/GetRegionsForContents",
					SerializerFuncs = new Dictionary<Type, Func<string, object, string>> { { typeof(List<int>), serialize } }
				});
		}

		/// <inheritdoc />
		public async Task<ApiResponseWrapper<GetRegionsForIpAddressResponse>> GetRegionsForIpAddressAsync(
			GetRegionsForIpAddressArgs args)
		{
			// No serializer map is passed, unlike the two content calls.
			args.Token = tokenManager.Token;
			return await httpClientService.DoGetAsync<GetRegionsForIpAddressArgs, GetRegionsForIpAddressResponse>(
				new ApiRequestData<GetRegionsForIpAddressArgs>
				{ ApiRequestArgs = args, TargetUrl = "IpRegion" + "/GetRegionsForIpAddress" });
		}
	}
}
