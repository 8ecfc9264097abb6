/*
 * Runs the shared part of app start-up, while subclasses supply ConfigureEngineAsync and
 * ConfigureModulesAsync. ConfigureUsingScopeAsync drives the sequence inside one lifetime scope
 * taken from AppContainer.Container, so that container must already be built. The sequence starts
 * device-info and OneSignal set-up on the thread pool, configures Sentry and mapper profiles, and
 * waits for device info before module configuration. It then loads error definitions, starts cache
 * cleanup as a background task and awaits every module start action. ConfigureModulesShared,
 * GetAndRegisterConfigurationAsync and ConfigureCacheProvider are helpers that subclasses call
 * from their own steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Akavache;
using Autofac;
using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Mapper;
using Dordenor.Sdk.Portable.Sentry.Logging;
using Dordenor.Sdk.Portable.Services;
using Newtonsoft.Json;
using Splat;
using Xamarin.Essentials;
using DeviceInfo = Xamarin.Essentials.DeviceInfo;

namespace Dordenor.Sdk.Portable.AppStart
{
    public abstract class BootstrapShared : IBootstrap
    {
        /// <summary>
        /// Collects tasks started during start-up that the start-up path itself does not await,
        /// such as the cache cleanup, so a subclass can observe or await them later.
        /// </summary>
        protected List<Task> backgroundTasks = new List<Task>();
        protected DeviceIdiom DeviceIdiom { get; set; } = DeviceIdiom.Phone;
        protected bool isConfigured;

        public abstract Task ConfigureEngineAsync(AppSettings appSettings, params IStartupModule[] modulesToLoad);

        protected abstract Task ConfigureModulesAsync(ILifetimeScope scope, AppSettings appSettings,
                                                      params IStartupModule[] modules);

        /// <summary>
        /// The scope is short-lived, but TilesManager is registered as a single instance, so the
        /// tiles, layouts and maps registered here outlive it. A profile that also implements
        /// ITilesMap contributes its serialization types map as well.
        /// </summary>
        public void ConfigureTiles(params ITilesConfiguration[] tilesProfiles)
        {
            using (var scope = AppContainer.Container.BeginLifetimeScope())
            {
                var tilesManager = scope.Resolve<ITilesManager>();
                foreach (var profile in tilesProfiles)
                {
                    tilesManager.RegisterTiles(profile.LoadTilesDescription());
                    tilesManager.RegisterTilesLayouts(profile.LoadTilesLayouts());
                    if (profile is ITilesMap tilesMap)
                    {
                        tilesManager.RegisterSerializationTypesMap(tilesMap.LoadSerializationTypesMap());
                    }
                }
            }
        }

        protected void ConfigureMappers(ILifetimeScope scope)
        {
            // Resolves every IProfile registered by the modules' RegisterMapperProfiles scans, and
            // lets each one set up its mappings.
            var profiles = scope.Resolve<IEnumerable<IProfile>>();
            foreach (var profile in profiles)
            {
                profile.Configure();
            }
        }

        /// <summary>
        /// SentryClient is a single instance, so the plugins stay registered after this scope is
        /// disposed.
        /// </summary>
        public void RegisterTagPlugins(params Abstractions.Definitions.ITagPlugin[] tagPlugins)
        {
            using (var scope = AppContainer.Container.BeginLifetimeScope())
            {
                var sentryClient = scope.Resolve<ISentryClient>();
                sentryClient.RegisterPlugins(tagPlugins);
            }
        }


        /// <summary>
        /// Clears the whole cache when the update service asks for it, and otherwise removes only
        /// the expired entries.
        /// </summary>
        protected async Task ClearCacheAsync(
            ICacheProvider cacheProvider,
            IAppUpdateService appUpdateService,
            params IStartupModule[] modules)
        {
            if (appUpdateService.ShouldClearChacheOnAppUpdate())
            {
                await cacheProvider.ClearAsync();
            }
            else
            {
                await cacheProvider.ClearExpiredAsync();
            }
        }

        protected virtual async Task ConfigureUsingScopeAsync(
            AppSettings appSettings,
            params IStartupModule[] modulesToLoad)
        {
            using (var scope = AppContainer.Container.BeginLifetimeScope())
            {
                var tasks = new List<Task>();

                

                // Device info is initialised off the calling thread and awaited just before
                // ConfigureModulesAsync, so module configuration can rely on it while Sentry and
                // mapper set-up run in parallel.
                var deviceInfoInitialized = Task.Run(() =>
                {
                    scope.Resolve<IDeviceInfo>().Initialize();
                });
                tasks.Add(deviceInfoInitialized);

                var sentryClient = scope.Resolve<ISentryClient>();
                SetupSentry(sentryClient, appSettings);

                // OneSignal set-up is not awaited here. It overlaps the remaining steps and is
                // only joined by the WhenAll at the end.
                tasks.Add(Task.Run(() =>
                {
                    scope.Resolve<IOneSignalService>().Init(appSettings.OneSignalAppId);
                }));

                ConfigureMappers(scope);

                await deviceInfoInitialized;
                await ConfigureModulesAsync(scope, appSettings, modulesToLoad);

                // Runs after ConfigureModulesAsync, so error profiles registered during module
                // configuration are included.
                RegisterErrorManager(scope);

                var cacheProvider = scope.Resolve<ICacheProvider>();
                var appUpdateService = scope.Resolve<IAppUpdateService>();
                // Both services are resolved before Task.Run, so the background work does not
                // resolve anything from the scope. The task goes into backgroundTasks instead of
                // tasks, so start-up does not wait for the cache cleanup.
                var clearCacheTask = Task.Run(() => ClearCacheAsync(cacheProvider, appUpdateService));
                backgroundTasks.Add(clearCacheTask);
                

                // Each module's start action is invoked in module order, and the returned tasks
                // run concurrently until the WhenAll.
                foreach (var module in modulesToLoad)
                {
                    tasks.Add(module.OnModuleStartActionAsync(scope));
                }

                // Awaits device info (already complete), OneSignal and all module start tasks.
                // ConfigureAwait(false) lets the rest of the method continue off the original
                // context.
                await Task.WhenAll(tasks).ConfigureAwait(false);

            }
        }

        /// <summary>
        /// Virtual so a platform bootstrap can change Sentry settings. The platform name is fixed,
        /// and every other value comes from AppSettings.
        /// </summary>
        protected virtual void SetupSentry(ISentryClient sentryClient, AppSettings appSettings)
        {
            sentryClient.Environment = appSettings.Environment;
            sentryClient.Release = appSettings.AppVersion;
            sentryClient.Platform = "csharp";
            sentryClient.IgnoreBreadcrumbs = appSettings.IgnoreBreadcrumbs;
            sentryClient.LogScrubber = new LogScrubber();
        }

        /// <summary>
        /// Builds the list of configuration keys to fetch: app-level keys first, then each module's
        /// keys in module order, with duplicates kept. Along the way it registers each module's
        /// string files from that module's own assembly and calls the optional per-module action.
        /// </summary>
        protected List<string> ConfigureModulesShared(
            AppSettings appSettings,
            IStringsService stringsService,
            Action<Assembly, IStartupModule> additionalModuleAction,
            params IStartupModule[] modules)
        {
            var configurationKeys = new List<string>();

            if (appSettings.AppConfigurationKeys != null && appSettings.AppConfigurationKeys.Any())
            {
                configurationKeys.AddRange(appSettings.AppConfigurationKeys);
            }

            // The stored locale is looked up by app name and API host. For example, AppName "Shop"
            // and ApiHost "prod" give "Shop-prod-selectedCultureInfoLanguage". When nothing is
            // stored under that key, ForceCultureInfoLanguage is used.
            var localeKey = $"{appSettings.AppName}-{appSettings.ApiHost}-selectedCultureInfoLanguage";
            var selectedLocales = Preferences.Get(
                localeKey,
                appSettings.ForceCultureInfoLanguage);

            foreach (var module in modules)
            {
                var currentAssembly = module.GetType().GetTypeInfo().Assembly;
                
                if (module.StringFilesDefinitions != null)
                {
                    foreach (var definition in module.StringFilesDefinitions)
                    {
                        stringsService.RegisterStrings(
                            definition.RegisterKey,
                            currentAssembly, selectedLocales,
                            definition.AssemblyPathToStringsDir);
                    }
                }

                var moduleConfigurationKeys = module.ConfigurationSettingsKeys;
                if (moduleConfigurationKeys != null && moduleConfigurationKeys.Any())
                {
                    configurationKeys.AddRange(moduleConfigurationKeys);
                }

                // A null additionalModuleAction is skipped, so callers with no extra per-module
                // work can pass null.
                if (additionalModuleAction is object)
                {
                    additionalModuleAction(currentAssembly, module);
                }
            }

            return configurationKeys;
        }


        /// <summary>
        /// Passes the keys collected by ConfigureModulesShared to the configuration manager, which
        /// fetches and registers them.
        /// </summary>
        protected async Task GetAndRegisterConfigurationAsync(ILifetimeScope scope,
                                                              List<string> configurationKeys)
        {
            
            await scope.Resolve<IBootstrapConfigurationManager>()
                       .GetAndRegisterConfigurationAsync(configurationKeys)
                       .ConfigureAwait(false);
            
        }

        protected void ConfigureCacheProvider(AppSettings appSettings)
        {
            // The application name is set first so that it is in place when EnsureInitialized
            // runs.
            BlobCache.ApplicationName = appSettings.AppName;
            var jsonAndTypeSettings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All
            };

            // TypeNameHandling.All writes type names into the JSON, so cached objects come back as
            // their concrete types. The settings are registered in Splat's locator, where Akavache
            // looks for serializer settings.
            Locator.CurrentMutable.RegisterConstant(jsonAndTypeSettings, typeof(JsonSerializerSettings));
            BlobCache.EnsureInitialized();
        }
        

        /// <summary>
        /// Loads error definitions from every registered IErrorsProfile into the single
        /// IErrorsManager instance.
        /// </summary>
        protected void RegisterErrorManager(ILifetimeScope scope)
        {
            var profiles = scope.Resolve<IEnumerable<IErrorsProfile>>();
            var errorsManager = scope.Resolve<IErrorsManager>();
            foreach (var profile in profiles)
            {
                errorsManager.RegisterErrors(profile.LoadErrorDefinitions());
            }
        }
    }
}
