/*
 * Bootstraps the app by loading server configuration and keeping the results in shared app data.
 * GetAndRegisterConfigurationAsync waits for network access and then calls CallBootstrapAsync. It
 * repeats this until a successful response sets isBootstrapSetup. CallBootstrapAsync can switch
 * the API host and send the request again before it hands the response to the response handler. On
 * success, HandleBootstrapResponse stores the server time delta, settings, version check,
 * recommendations and logging level, and fills bootstrapData. GetStaticPages is a helper that
 * turns CMS footer entries into page models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Definitions;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Belberel.Sdk.Portable.Utils;
using Autofac;
using Xamarin.Essentials;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class BelberelBootstrapConfigurationManager : BootstrapConfigurationManager
    {
        protected readonly IAppDataContainer<BelberelSdkAppData> appDataContainer;
        protected readonly IBootstrapApiService bootstrapApiService;
        protected readonly IConnectionStateManager connectionStateManager;
        protected readonly IRegionManager regionManager;
        protected readonly IAppSettings appSettings;
        protected readonly ILocalizationService localizationService;
        private readonly IConfigurationContainer<BelberelSdkConfiguration> configurationContainer;
        /// <summary>
        /// Set to true only inside the success callback of CallBootstrapAsync, so it ends the retry
        /// loop in GetAndRegisterConfigurationAsync.
        /// </summary>
        private bool isBootstrapSetup;

        public BelberelBootstrapConfigurationManager(
            IAppDataContainer<BelberelSdkAppData> appDataContainer,
            IConfigurationContainer<BelberelSdkConfiguration> configurationContainer,
            IBootstrapApiService bootstrapApiService,
            ICommonApiService commonApiService,
            IConnectionStateManager connectionStateManager,
            ILifetimeScope scope,
            IResponseHandler responseHandler,
            ISettingsManager settingsManager,
            IRegionManager regionManager,
            AppSettings appSettings,
            ILocalizationService localizationService
        ) : base(responseHandler, settingsManager, commonApiService, scope)
        {
            this.appDataContainer = appDataContainer;
            this.configurationContainer = configurationContainer;
            this.bootstrapApiService = bootstrapApiService;
            this.connectionStateManager = connectionStateManager;
            this.regionManager = regionManager;
            this.appSettings = appSettings;
            this.localizationService = localizationService;
        }

        public override async Task GetAndRegisterConfigurationAsync(List<string> configurationKeys)
        {
            // Reset first so that a second call to this method bootstraps again instead of ending
            // after one pass.
            isBootstrapSetup = false;
            do
            {
                await connectionStateManager.CheckInternetConnectionAsync();

                // StartWith seeds the stream with the current NetworkAccess, so the wait ends at
                // once if the device is already good enough. Otherwise it waits for the first
                // connectivity change that reaches DesiredNetworkAccess. The >= compares the enum
                // values by their numeric order.
                await Observable
                    .StartWith(connectionStateManager.WhenConnectivityChanged, Connectivity.NetworkAccess)
                    .FirstOrDefaultAsync(a => a >= connectionStateManager.DesiredNetworkAccess)
                    .GetAwaiter();

                // Failed responses leave isBootstrapSetup false, so the loop waits for
                // connectivity again and retries with no limit.
                await CallBootstrapAsync();
                // Use our own flag as base implementation may not contain configuration. When base implementation is changed use it instead of a flag.
            } while (!isBootstrapSetup);
        }

        public virtual void HandleBootstrapResponse(ApiResponseWrapper<BootstrapResponse> response)
        {
            SetDateInfo(response.ApiResponse.ServerTime);
            // The settings object is cast to a dictionary and handed whole to the settings
            // manager, and it is read again below for the logging level.
            settingsManager.SetSettings((Dictionary<string, object>)response.ApiResponse.Settings);
            CheckVersionResponse checkVersionResponse = response.ApiResponse.CheckVersion;
            appDataContainer.Data.CheckVersion = checkVersionResponse;
            appDataContainer.Data.Recommendations = response.ApiResponse.Recommendations;
            EpgUtil.AppConfiguration = configurationContainer.Configuration;

            // The level is stored only if the key exists, its value is not null, and the text
            // parses as a SentryLevelLogging name or number. Otherwise the previous value is kept.
            if (((Dictionary<string, object>)response.ApiResponse.Settings).TryGetValue("Dordenor.Go.Mobile.SentryLevel", out var sentryLevelObj)
                && sentryLevelObj != null
                && Enum.TryParse(sentryLevelObj.ToString(), out SentryLevelLogging sentryLevelValue))
            {
                appDataContainer.Data.SentryLevelLogging = sentryLevelValue;
            }

            // Settings, time and recommendations are already stored at this point. A missing
            // version check only marks the device as not allowed and skips the rest.
            if (checkVersionResponse == null)
            {
                if (bootstrapData != null)
                {
                    bootstrapData.IsDeviceAllowed = false;
                }
                return;
            }

            if (bootstrapData != null)
            {
                bootstrapData.CheckVersionData = new CheckVersionData
                {
                    Action = (CheckVersionAction)checkVersionResponse.Action,
                    DefaultText = checkVersionResponse.DefaultText,
                    DefaultTitle = checkVersionResponse.DefaultTitle,
                    HelpUrl = checkVersionResponse.HelpUrl,
                    ShopUrl = checkVersionResponse.ShopUrl,
                    Version = checkVersionResponse.Version
                };

                bootstrapData.IsDeviceAllowed = response.ApiResponse.IsDeviceAllowed;

                string language = localizationService.GetApplicationLanguage();
                if (response.ApiResponse.AvailableCookiePoliceCodenames != null && !string.IsNullOrWhiteSpace(language))
                {
                    // Takes the first codename ending with the app language, ignoring case. For
                    // example, language "en" matches "cookies-EN". If nothing matches, the
                    // codename becomes null.
                    bootstrapData.CookiePolicyCodename = response.ApiResponse.AvailableCookiePoliceCodenames.FirstOrDefault(s => s.EndsWith(language, StringComparison.CurrentCultureIgnoreCase));
                }
            }
        }

        protected virtual async Task CallBootstrapAsync()
        {
            bool shouldRepeatRequest = false;
            var response = await bootstrapApiService.BootstrapAsync().ConfigureAwait(false);
            ApiResponseWrapper<MobileManagementResponse> cmResponse;
            // An invalid host gets its override from the fallback endpoint, and a normal response
            // can also carry one. Either way, SetNewHostUrl changes the host before the request is
            // repeated.
            if (response.StatusCode == HttpCode.InvalidApiHostUrl)
            {
                cmResponse = await bootstrapApiService.BootstrapFallbackAsync().ConfigureAwait(false);
                shouldRepeatRequest = SetNewHostUrl(cmResponse?.ApiResponse?.CheckVersion);
            }
            else if (!String.IsNullOrWhiteSpace(response.ApiResponse?.CheckVersion?.ApiUrlOverride))
            {
                shouldRepeatRequest = SetNewHostUrl(response?.ApiResponse?.CheckVersion);
            }

            // Only one repeat happens, and the repeated response is not checked for another
            // override.
            if (shouldRepeatRequest)
            {
                response = await bootstrapApiService.BootstrapAsync().ConfigureAwait(false);
            }

            await responseHandler.HandleAsync(response,
                apiSuccessAction: () =>
                {
                    HandleBootstrapResponse(response);

                    regionManager.UpdateRegions(response.ApiResponse.Regions);
                    // Set after regions are updated, so the outer loop ends only once the whole
                    // success path has run.
                    isBootstrapSetup = true;
                });
        }

        protected bool SetNewHostUrl(CheckVersionResponse checkVersionResponse)
        {
            // Returning false means the host is unchanged and no repeat request is made.
            if (checkVersionResponse == null || String.IsNullOrWhiteSpace(checkVersionResponse.ApiUrlOverride))
            {
                return false;
            }

            appSettings.UpdateApiHost(checkVersionResponse.ApiUrlOverride);
            return true;
        }

        protected void SetDateInfo(DateTimeOffset serverTime)
        {
            appDataContainer.Data.DateInfo.ServerTime = serverTime;
            appDataContainer.Data.DateInfo.LocalTime = DateTimeOffset.Now;
            // LocalTime must be set before this line. Delta is local minus server, so local
            // 12:00:05 against server 12:00:00 gives +5 seconds.
            appDataContainer.Data.DateInfo.Delta = appDataContainer.Data.DateInfo.LocalTime - appDataContainer.Data.DateInfo.ServerTime;
        }

        protected IEnumerable<StaticPageModel> GetStaticPages(BootstrapResponse bootstrapResponse, string cmsFooterType)
        {
            List<StaticPageModel> staticPages = new List<StaticPageModel>();
            // A missing CMS map, a missing footer key, or a null list all give an empty list,
            // never null.
            if (bootstrapResponse?.Cms == null)
            {
                return staticPages;
            }

            if (bootstrapResponse.Cms.TryGetValue(cmsFooterType, out List<PageContentInfoResult> staticPageData) && staticPageData != null)
            {
                staticPages = staticPageData.Select(c =>
                {
                    // Entries whose Lead is not an absolute URI become null and are filtered out
                    // by the following Where.
                    if (Uri.TryCreate(c.Lead, UriKind.Absolute, out Uri uri))
                    {
                        return new StaticPageModel
                        {
                            Codename = c.Codename,
                            Title = c.Title,
                            Uri = uri
                        };
                    }
                    return null;
                }).Where(c => c != null).ToList();
            }

            return staticPages;
        }
    }
}
