/*
 * Bootstrap configuration manager that the app's startup module registers in place of the default
 * one. It forwards every dependency to the shared bootstrap logic and keeps a reference to the app
 * configuration container.
 */
using Autofac;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using DordenorGo.Sdk.Portable.Data;
using DordenorGo.Sdk.Portable.Services.Implementations;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;

namespace Jaldavel.Mobile.Services
{
    public class JaldavelBootstrapConfigurationManager : IgoBootstrapConfigurationManager
    {
        private readonly IConfigurationContainer<IgoSdkConfiguration> appConfigurationContainer;
        
        /// <summary>
        /// Takes the same dependencies as the base manager and hands all of them over in the same
        /// order, so the base class performs the whole bootstrap setup.
        /// </summary>
        public JaldavelBootstrapConfigurationManager(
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
            ILocalizationService localizationService,
            IConfigurationContainer<IgoSdkConfiguration> appConfigurationContainer,
            IDevicePlatform devicePlatform) : 
            base(appDataContainer,
            configurationContainer,
            bootstrapApiService,
            commonApiService,
            connectionStateManager,
            scope,
            responseHandler,
            settingsManager,
            regionManager,
            appSettings,
            localizationService,
            appConfigurationContainer,
            devicePlatform)
        {
            this.appConfigurationContainer = appConfigurationContainer;
        }

        /// <summary>
        /// Passes the response straight to the base implementation, so bootstrap replies are
        /// handled exactly as the base manager handles them.
        /// </summary>
        public override void HandleBootstrapResponse(ApiResponseWrapper<BootstrapResponse> response)
        {
            base.HandleBootstrapResponse(response);
        }
    }
}
