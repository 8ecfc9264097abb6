/*
 * Pings a content access provider whose address is supplied as one full URL and split into base
 * URL, version segment and method path for the HTTP client. The CapBaseUrl and CapTimeout setters
 * configure that client, so both should be set before PingAsync.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.ContentAccessProvider.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class CapApiService : ICapApiService
    {
        private readonly IHttpClientService httpClientService;
        /// <summary>
        /// Holds the method path taken from the last regex group, used as the POST target.
        /// </summary>
        private string capTargetUrl = string.Empty;

        public CapApiService(IHttpClientService httpClientService)
        {
            this.httpClientService = httpClientService;
        }

        public string CapBaseUrl
        {
            set
            {
                //Rozłożenie na grupy separowane "/"
                // Grupa 1 -> host
                // Grupa 2 -> prefix (np. /v1/)
                // Grupa 3 -> method (np. Ping )
                var pattern = @"(.+/)(v\d+/)(.+)";
                // Example: "base/path/v2/Ping" yields group 1 "base/path/", group 2 "v2/" and
                // group 3 "Ping"; the greedy first group ends at the last version-like segment.
                var regexMatchResult = Regex.Match(value, pattern);
                this.capTargetUrl = regexMatchResult.Groups[3].Value;
                
                this.httpClientService.SetApiBaseUrl(
                    apiBaseUrl: regexMatchResult.Groups[1].Value, 
                    apiVersion: regexMatchResult.Groups[2].Value);
            }
        }
        
        public TimeSpan CapTimeout
        {
            set
            {
                // The timeout is set on the shared client, so it applies to every call made
                // through that client.
                this.httpClientService.SetTimeout(value);
            }
        }

        public async Task<ApiResponseWrapper<PingResponse>> PingAsync(PingArgs args)
        {
            return await this.httpClientService.DoPostAsync<PingArgs, PingResponse>(new ApiRequestData<PingArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = this.capTargetUrl
            });
        }
    }
}
