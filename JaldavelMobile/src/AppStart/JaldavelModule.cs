/*
 * Startup module that names the app module, registers the SDK string resources, and swaps in the
 * app's own bootstrap manager, start actions, page configuration and SDK configuration.
 */
using Autofac;
using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.AppStart;
using DordenorGo.Sdk.Portable.Data;
using DordenorGo.Sdk.XF.Services.Implementations;
using Jaldavel.Mobile.Services;

namespace Jaldavel.Mobile.AppStart
{
    public class JaldavelModule: StartupModule
    {
        public override string ModuleName => "Jaldavel";
        
        /// <summary>
        /// Strings load from the Strings.Sdk folder of the assembly under the sdk key.
        /// </summary>
        public override StringFileDefinition[] StringFilesDefinitions => new[]
        {
            new StringFileDefinition()
            {
                RegisterKey = "sdk",
                AssemblyPathToStringsDir = "Strings.Sdk"
            }
        };

        protected override void RegisterServices(ContainerBuilder builder)
        {
            // Base registrations go first. Autofac resolves the last registration by default, so
            // the two registrations below take precedence.
            base.RegisterServices(builder);

            builder.RegisterType<JaldavelBootstrapConfigurationManager>()
                .As<IBootstrapConfigurationManager>()
                .InstancePerLifetimeScope();
            
            // A single shared instance serves both services.
            builder.RegisterType<JaldavelStartActions>()
                .As<IStartActions>()
                .As<IBootstrapData>()
                .SingleInstance();

            builder.RegisterType<JaldavelPagesConfigurationManager>()
                .As<FormsPagesConfigurationManager>()
                .InstancePerLifetimeScope();

            // The app's configuration: guests may play free titles, and it casts (its CastAppId).
            builder.RegisterInstance(new IgoSdkConfiguration { CanGuestPlay = true, IsChromecastEnabled = true })
                .As<AppConfiguration>();
        }
    }
}
