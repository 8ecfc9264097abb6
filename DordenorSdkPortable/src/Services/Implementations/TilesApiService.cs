/*
 * Sends tile and category requests to the backend's Tile service through the inherited
 * httpClientService. Each call wraps the caller's args in an ApiRequestData with fresh
 * TilesJsonSerializerSettings and a URL built from serviceCodename plus the ITiles method name.
 * GetTileAsync, GetTilesAsync and GetTilesByOriginEntityId are POSTs, while GetCategoriesAsync is
 * a GET whose args become query parameters. GetTileAsync and GetCategoriesAsync first write the
 * device's platform codename into the args. Cancellation is checked once before the call, and the
 * token is then handed on to the HTTP layer.
 */
using System.Threading;
using System.Threading.Tasks;
using Dordenor.Belberel.Tiles.Contracts;
using Dordenor.Belberel.Tiles.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Tiles;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class TilesApiService : DordenorApiService, ITilesApiService
    {
        private readonly IDevicePlatform devicePlatform;
        /// <summary>
        /// First segment of every target URL. With nameof, the GetTile request goes to
        /// Tile/GetTile, so renaming an ITiles method changes the URL it calls.
        /// </summary>
        private readonly string serviceCodename = "Tile";

        public TilesApiService(IHttpClientService httpClientService, AppSettings appSettings, IDevicePlatform devicePlatform) : base(httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;            
        }

        public async Task<ApiResponseWrapper<GetTileResponse>> GetTileAsync(GetTileByIdArgs args, CancellationToken? cancellationToken = null)
        {
            // A null token skips the check. A cancelled token throws OperationCanceledException
            // before any request is built.
            cancellationToken?.ThrowIfCancellationRequested();
            // Writes into the caller's args object in place, so reusing that object for another
            // call keeps the codename already set.
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            return await httpClientService.DoPostAsync<GetTileByIdArgs, GetTileResponse>(new ApiRequestData<GetTileByIdArgs>()
            {                
                CancellationToken = cancellationToken,
                ApiRequestArgs = args,
                JsonSerializerSettings = new TilesJsonSerializerSettings(),
                TargetUrl = $"{this.serviceCodename}/{nameof(ITiles.GetTile)}",
            });
        }

        public async Task<ApiResponseWrapper<GetTilesResponse>> GetTilesAsync(GetTilesArgs args, CancellationToken? cancellationToken = null)
        {
            // GetTilesArgs gets no platform codename here, unlike GetTileAsync and
            // GetCategoriesAsync.
            cancellationToken?.ThrowIfCancellationRequested();
            return await httpClientService.DoPostAsync<GetTilesArgs, GetTilesResponse>(new ApiRequestData<GetTilesArgs>()
            {
                CancellationToken = cancellationToken,
                ApiRequestArgs = args,
                JsonSerializerSettings = new TilesJsonSerializerSettings(),
                TargetUrl = $"{this.serviceCodename}/{nameof(ITiles.GetTiles)}",
            });
        }

        public async Task<ApiResponseWrapper<GetTilesResponse>> GetTilesByOriginEntityId(GetTilesByOriginEntityIdArgs args, CancellationToken? cancellationToken = null)
        {
            cancellationToken?.ThrowIfCancellationRequested();
            return await httpClientService.DoPostAsync<GetTilesByOriginEntityIdArgs, GetTilesResponse>(new ApiRequestData<GetTilesByOriginEntityIdArgs>()
            {
                CancellationToken = cancellationToken,
                ApiRequestArgs = args,
                JsonSerializerSettings = new TilesJsonSerializerSettings(),
                TargetUrl = $"{this.serviceCodename}/{nameof(ITiles.GetTilesByOriginEntityId)}",
            });
        }

        public async Task<ApiResponseWrapper<GetCategoriesResponse>> GetCategoriesAsync(GetCategoriesArgs args, CancellationToken? cancellationToken = null)
        {
            cancellationToken?.ThrowIfCancellationRequested();
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            return await httpClientService.DoGetAsync<GetCategoriesArgs, GetCategoriesResponse>(new ApiRequestData<GetCategoriesArgs>()
            {
                CancellationToken = cancellationToken,
                ApiRequestArgs = args,
                JsonSerializerSettings = new TilesJsonSerializerSettings(),
                TargetUrl = $"{this.serviceCodename}/{nameof(ITiles.GetCategories)}",
                SerializerFuncs = new System.Collections.Generic.Dictionary<System.Type, System.Func<string, object, string>>() //override standard lists serialization due to bug in webapi needing query parameters as comma separated parameter in URI, e.g ?names=...,...
                {
                    { typeof(System.Collections.Generic.List<string>), (propertyName, value) =>
                        {
                            // Runs once per List<string> property. Any other value, including
                            // null, yields an empty string.
                            var result = string.Empty;
                            if (value is System.Collections.Generic.List<string> list)
                            {
                                // For propertyName names and a list holding a and b, this produces
                                // names=a,b. An empty list gives names= with nothing after it.
                                result = $"{propertyName}=" + string.Join(",", System.Linq.Enumerable.Select(list, System.Net.WebUtility.UrlEncode));
                            }
                            return result;
                        }
                    }
                }
            });
        }
    }
}
