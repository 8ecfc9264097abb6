/*
 * Client for the playlist service, reached through paths under "BelberelPlaylist". Every method
 * writes the device platform codename and the current token into the caller's args object before
 * sending, so that object is changed in place. Adding, removing and setting contents use POST,
 * while the two queries use GET. The responses are returned as wrapped by httpClientService.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Contracts;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class BelberelPlaylistApiService : DordenorApiService, IBelberelPlaylistApiService
    {
        private readonly IDevicePlatform devicePlatform;
        private readonly ITokenManager tokenManager;
        /// <summary>
        /// Prefix for every TargetUrl in this class. For example, AddMediaContent is sent to
        /// "BelberelPlaylist/AddMediaContent".
        /// </summary>
        private readonly string serviceCodename = "BelberelPlaylist";
        public BelberelPlaylistApiService(
            IHttpClientService httpClientService, AppSettings appSettings, IDevicePlatform devicePlatform, ITokenManager tokenManager)
            : base(httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;
            this.tokenManager = tokenManager;
        }

        public async Task<ApiResponseWrapper<AddMediaContentPlaylistResult>> AddMediaContentAsync(AddMediaContentPlaylistArgs args)
        {
            // Add, Remove and Set args take the token as TokenValue, while the GET args use Token.
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.TokenValue = tokenManager.Token;
            return await httpClientService.DoPostAsync<AddMediaContentPlaylistArgs, AddMediaContentPlaylistResult>
                (new ApiRequestData<AddMediaContentPlaylistArgs>()
                {
                    ApiRequestArgs = args,
                    TargetUrl = serviceCodename + "/AddMediaContent"
                });
        }

        public async Task<ApiResponseWrapper<GetContinueContentsResponse>> GetContinueContentsAsync(GetContinueContentsArgs args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;
            return await httpClientService.DoGetAsync<GetContinueContentsArgs, GetContinueContentsResponse>
                (new ApiRequestData<GetContinueContentsArgs>()
                {
                    ApiRequestArgs = args,
                    TargetUrl = serviceCodename + "/GetContinueContents",
                    SerializerFuncs = new Dictionary<Type, Func<string, object, string>>()
                    {
                        {
                            typeof(int[]), (str, obj) =>
                            {
                                // Custom query serializer for int[] properties. Only ContentIds is
                                // written, joined by commas, so [3, 7, 9] becomes
                                // "ContentIds=3,7,9". A null array or any other int[] property
                                // gives an empty string.
                                int[] collection = obj as int[];
                                if (str == "ContentIds" && collection != null)
                                {
                                    return $"ContentIds={String.Join(",", collection)}";
                                }
                                return String.Empty;
                            }
                        }
                    }
                });
        }

        public async Task<ApiResponseWrapper<GetPlaylistMediaContentsResponse>> GetPlaylistMediaContentsAsync(GetPlaylistMediaContentsArgs args)
        {
            // Unlike GetContinueContentsAsync, this request has no custom serializers.
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;
            return await httpClientService.DoGetAsync<GetPlaylistMediaContentsArgs, GetPlaylistMediaContentsResponse>
                (new ApiRequestData<GetPlaylistMediaContentsArgs>()
                {
                    ApiRequestArgs = args,
                    TargetUrl = serviceCodename + "/GetPlaylistMediaContents"
                });
        }

        public async Task<ApiResponseWrapper<RemoveMediaContentPlaylistResult>> RemoveMediaContentAsync(RemoveMediaContentPlaylistArgs args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.TokenValue = tokenManager.Token;
            return await httpClientService.DoPostAsync<RemoveMediaContentPlaylistArgs, RemoveMediaContentPlaylistResult>
                (new ApiRequestData<RemoveMediaContentPlaylistArgs>()
                {
                    ApiRequestArgs = args,
                    TargetUrl = serviceCodename + "/RemoveMediaContent"
                });
        }

        public async Task<ApiResponseWrapper<SetMediaContentsResult>> SetMediaContentsAsync(SetMediaContentsArgs args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.TokenValue = tokenManager.Token;
            return await httpClientService.DoPostAsync<SetMediaContentsArgs, SetMediaContentsResult>
                (new ApiRequestData<SetMediaContentsArgs>()
                {
                    ApiRequestArgs = args,
                    TargetUrl = serviceCodename + "/SetMediaContents"
                });
        }
    }
}
