/*
 * Client for the CMS service, reached through paths under "DordenorGoCms". Each method writes the
 * device platform codename into the caller's args before sending a GET request. GetContentAsync
 * fetches one page content and renames its codename parameter. GetContentsAsync and
 * GetContentsInfoAsync share the same args, the same paging floor and the same array serializer,
 * and differ only in endpoint and result type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class DordenorGoCmsApiService : DordenorApiService, IDordenorGoCmsApiService
    {
        private readonly ITokenManager tokenManager;

        private readonly IDevicePlatform devicePlatform;
        /// <summary>
        /// Prefix for every TargetUrl here. For example, GetContents is sent to
        /// "DordenorGoCms/GetContents".
        /// </summary>
        private readonly string serviceCodename = "DordenorGoCms";

        public DordenorGoCmsApiService(
            IHttpClientService httpClientService,
            AppSettings appSettings,
            ITokenManager tokenManager,
            IDevicePlatform devicePlatform
        ) : base(httpClientService, appSettings)
        {
            this.tokenManager = tokenManager;
            this.devicePlatform = devicePlatform;
        }

        public async Task<ApiResponseWrapper<GetPageContentResult>> GetContentAsync(GetContentArgs args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            // PropertiesMap makes the PageContentCodename property go out under the name
            // "codename". No paging clamp applies here.
            return await httpClientService.DoGetAsync<GetContentArgs, GetPageContentResult>(new ApiRequestData<GetContentArgs>()
            {
                ApiRequestArgs = args,
                TargetUrl = serviceCodename + "/GetContent",
                PropertiesMap = new Dictionary<string, string>
                {
                    {"PageContentCodename", "codename"}
                }
            });
        }

        public async Task<ApiResponseWrapper<GetPageContentsResult>> GetContentsAsync(GetContentsArgs args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            // Page and Limit are raised to at least 1, so Page 0 becomes 1 and Limit -5 becomes 1.
            // The caller's args keep these new values.
            args.Page = Math.Max(1, args.Page);
            args.Limit = Math.Max(1, args.Limit);

            return await httpClientService
                .DoGetAsync<GetContentsArgs, GetPageContentsResult>(new ApiRequestData<GetContentsArgs>()
                {
                    ApiRequestArgs = args,
                    TargetUrl = serviceCodename + "/GetContents",
                    SerializerFuncs = new Dictionary<Type, Func<string, object, string>>()
                    {
                        {
                            typeof(string[]), (str, obj) =>
                            {
                                // Only OrCategoryCodenames, CategoryCodenames and CategoryIds are
                                // written, as comma lists. For example, CategoryIds ["a", "b"]
                                // becomes "CategoryIds=a,b". Any other string[] property, or a
                                // null array, gives an empty string.
                                string[] collection = obj as string[];
                                if ((str == "OrCategoryCodenames" || str == "CategoryCodenames" || str == "CategoryIds") && collection != null)
                                {
                                    return $"{str}={String.Join(",", collection)}";
                                }
                                return String.Empty;
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Uses the same args, paging and serializer as GetContentsAsync, but calls GetContentsInfo
        /// and returns the info result type from the Go contracts.
        /// </summary>
        public async Task<ApiResponseWrapper<Dordenor.Go.Contracts.Messages.GetPageContentsInfoResult>> GetContentsInfoAsync(GetContentsArgs args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.Page = Math.Max(1, args.Page);
            args.Limit = Math.Max(1, args.Limit);

            return await httpClientService
                .DoGetAsync<GetContentsArgs, Dordenor.Go.Contracts.Messages.GetPageContentsInfoResult>(
                    new ApiRequestData<GetContentsArgs>()
                    {
                        ApiRequestArgs = args,
                        TargetUrl = serviceCodename + "/GetContentsInfo",
                        SerializerFuncs = new Dictionary<Type, Func<string, object, string>>()
                        {
                            {
                                typeof(string[]), (str, obj) =>
                                {
                                    string[] collection = obj as string[];
                                    if ((str == "OrCategoryCodenames" || str == "CategoryCodenames" || str == "CategoryIds") && collection != null)
                                    {
                                        return $"{str}={String.Join(",", collection)}";
                                    }
                                    return String.Empty;
                                }
                            }
                        }
                    });
        }
    }
}
