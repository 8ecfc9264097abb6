/*
 * Builds the container from the app's modules (the platform's modules go before the app's last one), then configures
 * the SDK: strings, pages of every module assembly, connection state, backend configuration and app state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.AppStart;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.XF.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.AppStart
{
    public class BootstrapXF : BootstrapShared, IBootstrapXF
    {
        public static List<IStartupModule> PlatformModules { get; } = new List<IStartupModule>();

        public override async Task ConfigureEngineAsync(AppSettings appSettings, params IStartupModule[] modulesToLoad)
        {
            var modules = modulesToLoad.Take(modulesToLoad.Length - 1)
                                       .Concat(PlatformModules)
                                       .Concat(modulesToLoad.Skip(modulesToLoad.Length - 1))
                                       .ToArray();

            this.ConfigureCacheProvider(appSettings);

            this.DeviceIdiom = DeviceInfo.Idiom;
            var builder = new ContainerBuilder();
            builder.Properties["DeviceIdiom"] = this.DeviceIdiom;
            builder.RegisterInstance(appSettings);
            foreach (var module in modules)
            {
                builder.RegisterModule(module);
            }

            AppContainer.Container = builder.Build();

            await this.ConfigureUsingScopeAsync(appSettings, modules);

            StateManager.InitStateManager();
            this.isConfigured = true;
        }

        protected override async Task ConfigureModulesAsync(ILifetimeScope scope, AppSettings appSettings, params IStartupModule[] modules)
        {
            var stringsService = scope.Resolve<IStringsService>();
            var pagesManager = scope.Resolve<IPagesManager>();
            var configurationKeys = this.ConfigureModulesShared(
                appSettings,
                stringsService,
                (assembly, module) => pagesManager.RegisterPages(assembly),
                modules);

            Application.Current.Resources["Strings"] = stringsService;

            await scope.Resolve<IConnectionStateManager>().InitializeAsync();
            await this.GetAndRegisterConfigurationAsync(scope, configurationKeys);
        }
    }
}
