/*
 * Bootstrap configuration manager of the DordenorGo layer: the Belberel bootstrap, plus the DordenorGo configuration
 * container and the device platform for the managers built on it.
 */
using Autofac;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Belberel.Sdk.Portable.Services.Implementations;
using DordenorGo.Sdk.Portable.Data;

namespace DordenorGo.Sdk.Portable.Services.Implementations
{
    public class IgoBootstrapConfigurationManager : BelberelBootstrapConfigurationManager
    {
        protected readonly IConfigurationContainer<IgoSdkConfiguration> igoConfigurationContainer;
        protected readonly IDevicePlatform devicePlatform;

        public IgoBootstrapConfigurationManager(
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
            IConfigurationContainer<IgoSdkConfiguration> igoConfigurationContainer,
            IDevicePlatform devicePlatform)
            : base(appDataContainer,
                configurationContainer,
                bootstrapApiService,
                commonApiService,
                connectionStateManager,
                scope,
                responseHandler,
                settingsManager,
                regionManager,
                appSettings,
                localizationService)
        {
            this.igoConfigurationContainer = igoConfigurationContainer;
            this.devicePlatform = devicePlatform;
        }
    }
}
