/*
 * Looks up the device's IP address by calling a fixed "checkmyip" path under a base URL read from
 * settings. The constructor and IsInitializedCorrectly both load that URL and pass it to
 * SetApiBaseUrl. GetMyIpAsync then sends the request through the repeat-action service and reads
 * the JSON body. The class owns its HttpClient and releases it in Dispose.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Exceptions;
using Dordenor.Sdk.Abstractions.Services;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    /// <summary>
    /// CheckMyIp Service
    /// </summary>
    public class CheckMyIpService : ICheckMyIpService, IDisposable
    {
        /// <summary>
        /// This is a relative path, so it is resolved against BaseAddress.
        /// </summary>
        private const string serviceName = "checkmyip";
        /// <summary>
        /// Created per instance and owned here; Dispose releases it.
        /// </summary>
        private readonly HttpClient httpClient = new HttpClient();
        private readonly IConnectionStateManager connectionStateManager;
        private readonly IRepeatActionService repeatActionService;
        private readonly ISettingsManager settingsManager;
        private bool isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckMyIpService"/> class.
        /// </summary>
        public CheckMyIpService(IConnectionStateManager connectionStateManager, IRepeatActionService repeatActionService, ISettingsManager settingsManager)
        {
            this.connectionStateManager = connectionStateManager;
            this.repeatActionService = repeatActionService;
            this.settingsManager = settingsManager;
            // If the setting is missing or blank, BaseAddress stays null and GetMyIpAsync returns
            // null until a later call sets a URL.
            var easyRestrictCheckHostUrlSetting = settingsManager.GetSetting<string>("Belberel.IpRestriction.Common.Config.IpCheckHostUrl");
            SetApiBaseUrl(easyRestrictCheckHostUrlSetting);
        }

        public bool IsInitializedCorrectly
        {
            get
            {
                // Reads the setting again when the base address is missing or not well formed.
                // This lets a URL that arrives after construction still take effect.
                if (httpClient.BaseAddress?.IsWellFormedOriginalString() != true)
                {
                    var serviceUrl = settingsManager.GetSetting<string>("Belberel.IpRestriction.Common.Config.IpCheckHostUrl");
                    SetApiBaseUrl(serviceUrl);
                }

                return httpClient.BaseAddress?.IsWellFormedOriginalString() == true;
            }
        }

        /// <summary>
        /// Query server for IP
        /// </summary>
        /// <returns>Current device IP</returns>
        public async Task<CheckMyIpResult> GetMyIpAsync()
        {
            // Without a base address, no request is tried at all.
            if (httpClient.BaseAddress == null)
            {
                return null;
            }

            try
            {
                if (!connectionStateManager.IsConnectedToInternet)
                {
                    // This exception is caught below, so being offline also ends in a null result.
                    throw new NoConnectionException();
                }

                Func<Task<HttpResponseMessage>> action = () => httpClient.GetAsync(serviceName);
                // The lambda builds a new GetAsync call each time it runs, which lets
                // repeatActionService issue it more than once. The values 500 ms and 3 are passed
                // as given, and the using disposes the returned response.
                using var httpResponseMessage = await repeatActionService.RepeatHttpRequestAsync(action, TimeSpan.FromMilliseconds(500), 3).ConfigureAwait(false);

                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    var result = JsonConvert.DeserializeObject<CheckMyIpResult>(await httpResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false));
                    return result;
                }

                // A non-success status gives null, the same as being offline or unconfigured, so
                // callers cannot tell these cases apart.
                return null;
            }
            catch (Exception)
            {
                // Any failure, including network and JSON parse errors, is swallowed and returned
                // as null.
                return null;
            }
        }

        /// <summary>
        /// Set http client base address
        /// </summary>
        /// <param name="apiBaseUrl">Api base url</param>
        public void SetApiBaseUrl(string apiBaseUrl)
        {
            // Blank input leaves any existing base address in place.
            if (string.IsNullOrWhiteSpace(apiBaseUrl))
            {
                return;
            }

            if (!apiBaseUrl.EndsWith("/"))
            {
                apiBaseUrl = apiBaseUrl + "/";
            }

            // A string that does not parse as an absolute URI is ignored, keeping the previous
            // address.
            if (Uri.TryCreate(apiBaseUrl, UriKind.Absolute, out var uri))
            {
                httpClient.BaseAddress = uri;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                httpClient.Dispose();
            }

            isDisposed = true;
        }
    }
}
