using Dordenor.Common.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class CommonApiService : DordenorApiService, ICommonApiService
    {
        private readonly IDevicePlatform devicePlatform;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonApiService"/> class.
        /// </summary>
        /// <param name="httpClientService">Http client service</param>
        /// <param name="appSettings">App settings</param>
        /// <param name="devicePlatform">Service for device platform.</param>
        public CommonApiService(IHttpClientService httpClientService, AppSettings appSettings, IDevicePlatform devicePlatform)
            : base(httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;
        }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>Response</returns>
        public async Task<ApiResponseWrapper<GetSettingsResponse>> GetConfigurationAsync(GetSettingsArgs args)
        {
            // Add platform-related arguments
            args.PlatformCodename = this.devicePlatform.PlatformCodename;

            var requestData = new ApiRequestData<GetSettingsArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = "Configuration/GetSettings",
            };

            var response = await httpClientService.DoPostAsync<GetSettingsArgs, GetSettingsResponse>(
                requestData).ConfigureAwait(false);

            return response;
        }
    }
}
