/*
 * Fetches recordings through a DordenorApiService base built with the extra "v2" argument.
 * GetRecordingsAsync writes the platform codename and current token into the args. It then sends a
 * GET to "Pvr/GetRecordings" with a custom serializer for int array properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using System.Threading.Tasks;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Pvr.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PvrV2ApiService : DordenorApiService, IPvrV2ApiService
    {
        public PvrV2ApiService(IHttpClientService httpClientService, AppSettings appSettings, IDevicePlatform devicePlatform, ITokenManager tokenManager)
            : base(httpClientService, appSettings, "v2")
        {
            this.devicePlatform = devicePlatform;
            this.tokenManager = tokenManager;
        }

        private readonly string serviceCodename = "Pvr";
        private readonly IDevicePlatform devicePlatform;
        private readonly ITokenManager tokenManager;

        public async Task<ApiResponseWrapper<GetRecordingsV2Response>> GetRecordingsAsync(GetRecordingsV2Args args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.TokenValue = tokenManager.Token;
            
            var requestStructure = new ApiRequestData<GetRecordingsV2Args>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{serviceCodename}/GetRecordings",
                SerializerFuncs = new Dictionary<Type, Func<string, object, string>>
                {
                    {
                        typeof(int[]), (str, obj) =>
                        {
                            int[] iobj = obj as int[];
                            // Only ProgramIds is written, joined with commas, so [5, 8, 13]
                            // becomes "ProgramIds=5,8,13". Any other int[] property, or a null
                            // ProgramIds, yields an empty string.
                            if (str == nameof(GetRecordingsV2Args.ProgramIds) && iobj != null)
                            {
                                return $"{nameof(GetRecordingsV2Args.ProgramIds)}={string.Join(",", iobj)}";
                            }

                            return string.Empty;
                        }
                    }
                },
            };
            
            return await httpClientService.DoGetAsync<GetRecordingsV2Args, GetRecordingsV2Response>(requestStructure);
        }
    }
}
