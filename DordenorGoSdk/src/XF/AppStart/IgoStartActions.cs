/*
 * Start of the app once the bootstrap has built the container: registers the DordenorGo tiles, checks the app
 * version against the backend's answer, restores the saved session, opens the start-up pages that the user's profile
 * asks for and then the first page of the page configuration. A forced update shows only the update page; an
 * informative one opens over the first page. Holds what the bootstrap learnt (IBootstrapData).
 */
using System.Threading.Tasks;
using Autofac;
using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Services;
using Dordenor.Sdk.XF.AppStart;
using Dordenor.Sdk.XF.Services;
using Belberel.Sdk.Abstractions.Services;
using DordenorGo.Sdk.Abstractions.Data.AccessibilityIconsConfiguration;
using DordenorGo.Sdk.Portable.Data;
using DordenorGo.Sdk.XF.Pages;
using DordenorGo.Sdk.XF.Services.Implementations;
using Xamarin.Forms;

namespace DordenorGo.Sdk.XF.AppStart
{
    public class IgoStartActions : IStartActions, IBootstrapData
    {
        protected readonly AppSettings appSettings;
        protected readonly IAppUpdateService appUpdateService;
        protected readonly ICacheProvider cacheProvider;
        protected readonly IConnectionStateManager connectionStateManager;
        protected readonly INavigationService navigationService;
        protected readonly IUserManager userManager;
        protected readonly IStartupPagesManager startupPagesManager;
        protected readonly IConfigurationContainer<IgoSdkConfiguration> appConfigurationContainer;

        public IgoStartActions(
            AppSettings appSettings,
            IAppUpdateService appUpdateService,
            ICacheProvider cacheProvider,
            IConnectionStateManager connectionStateManager,
            INavigationService navigationService,
            IUserManager userManager,
            IStartupPagesManager startupPagesManager,
            IConfigurationContainer<IgoSdkConfiguration> appConfigurationContainer)
        {
            this.appSettings = appSettings;
            this.appUpdateService = appUpdateService;
            this.cacheProvider = cacheProvider;
            this.connectionStateManager = connectionStateManager;
            this.navigationService = navigationService;
            this.userManager = userManager;
            this.startupPagesManager = startupPagesManager;
            this.appConfigurationContainer = appConfigurationContainer;
        }

        public CheckVersionData CheckVersionData { get; set; }

        public bool IsDeviceAllowed { get; set; } = true;

        public string CookiePolicyCodename { get; set; }

        public async Task SetupAsync(IBootstrap bootstrap)
        {
            await PostSetupAsync((IBootstrapXF)bootstrap);

            var checkVersionAction = appUpdateService.CheckIfAppUpdatePageShouldBeDisplayed(CheckVersionData);
            if (checkVersionAction == CheckVersionAction.ForceUpdate)
            {
                navigationService.ForceSetMainPage(new AppUpdatePage(CheckVersionData));
                return;
            }

            await userManager.LogInAgainAsync();
            await OpenFirstPageAsync();
            await ShowStartupPagesAsync();

            if (checkVersionAction == CheckVersionAction.WarningForInfo)
            {
                await navigationService.NavigationModals.OpenModalAsync<AppUpdatePage>(CheckVersionData);
            }
        }

        protected virtual Task PostSetupAsync(IBootstrapXF bootstrap)
        {
            bootstrap.ConfigureTiles(new IgoTilesProfile());
            return Task.CompletedTask;
        }

        protected virtual async Task ShowStartupPagesAsync()
        {
            if (userManager.IsLoggedIn && userManager.UserProfile?.ShowAgreementsPopup == true)
            {
                await startupPagesManager.ShowAgreementsAsync();
            }
        }

        protected void LoadAccessibilityIconsConfiguration(IAccessibilityIconsConfiguration configuration)
        {
            var resources = Application.Current.Resources;
            resources["AudioDescriptionIcon"] = configuration.AudioDescriptionIcon;
            resources["SignLanguageIcon"] = configuration.SignLanguageIcon;
            resources["SubtitlesIcon"] = configuration.SubtitlesIcon;
        }

        protected virtual async Task OpenFirstPageAsync()
        {
            using (var scope = AppContainer.Container.BeginLifetimeScope())
            {
                var pagesConfiguration = scope.Resolve<FormsPagesConfigurationManager>();
                var pageType = pagesConfiguration.FirstPageType;
                var (type, parameter) = pagesConfiguration.PageTypesMap[pageType];
                navigationService.Pages[pageType] = type;
                await navigationService.NavigationPages.NavigateToAsync(pageType, parameter, false);
            }
        }
    }
}
