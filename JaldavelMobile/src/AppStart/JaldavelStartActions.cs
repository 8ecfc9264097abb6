/*
 * Start actions for the app that keep the standard start sequence and, during post-setup, load the
 * Polish set of accessibility icons. The module registers one instance for both start actions and
 * bootstrap data.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services;
using Dordenor.Sdk.XF.AppStart;
using Dordenor.Sdk.XF.Services;
using DordenorGo.Sdk.Abstractions.Data.AccessibilityIconsConfiguration;
using DordenorGo.Sdk.Portable.Data;
using DordenorGo.Sdk.XF.AppStart;
using Belberel.Sdk.Abstractions.Services;

namespace Jaldavel.Mobile.AppStart
{
    public class JaldavelStartActions : IgoStartActions
    {
        /// <summary>
        /// Receives the base class dependencies and passes them on unchanged.
        /// </summary>
        public JaldavelStartActions(
            AppSettings appSettings,
            IAppUpdateService appUpdateService,
            ICacheProvider cacheProvider,
            IConnectionStateManager connectionStateManager,
            INavigationService navigationService,
            IUserManager userManager,
            IStartupPagesManager startupPagesManager,
            IConfigurationContainer<IgoSdkConfiguration> appConfigurationContainer) 
                : base(
            appSettings,
            appUpdateService,
            cacheProvider,
            connectionStateManager,
            navigationService,
            userManager,
            startupPagesManager,
            appConfigurationContainer)
        {
        }

        protected override Task PostSetupAsync(IBootstrapXF bootstrap)
        {
            // The icons load before the base post-setup step runs, and the task from that step is
            // returned.
            LoadAccessibilityIconsConfiguration(new PolishIAccessibilityIconsConfiguration());
            return base.PostSetupAsync(bootstrap);
        }
    }
}
