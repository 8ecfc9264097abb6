/*
 * Serves as the base for every feature module, whose Load method runs the registration steps in a
 * fixed order. The steps are controllers, general services and mapper profiles, then the
 * registrations for the current device idiom. Controllers and mapper profiles are found by naming
 * convention in the derived module's assembly. Profiles are registered as IProfile for
 * BootstrapShared.ConfigureMappers to configure. Subclasses override the virtual hooks, and the
 * keys and string definitions they expose are read during bootstrap.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Portable.Logging;
using Xamarin.Essentials;

namespace Dordenor.Sdk.Portable.AppStart
{
    public abstract class StartupModule : Autofac.Module, IStartupModule
    {
        public abstract string ModuleName { get; }

        /// <summary>
        /// Defaults to null, and bootstrap code skips null or empty key arrays.
        /// </summary>
        public virtual string[] ConfigurationSettingsKeys { get; }

        public virtual StringFileDefinition[] StringFilesDefinitions { get; }

        public virtual async Task OnModuleStartActionAsync(ILifetimeScope scope)
        {            
            // The base start action does nothing and completes at once.
            await Task.FromResult(0); 
        }

        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            RegisterControllers(builder);
            RegisterServices(builder);
            RegisterMapperProfiles(builder);

            // Device Idiom
            builder.Properties.TryGetValue("DeviceIdiom", out var deviceIdiomObject);
            // The idiom comes from builder.Properties under "DeviceIdiom". The check demands that
            // the property exists, holds a DeviceIdiom and is not Unknown.
            var deviceIdiom = deviceIdiomObject is DeviceIdiom idiom ? idiom : default(DeviceIdiom);
            Contract.Requires<ArgumentException>(
                deviceIdiomObject is DeviceIdiom && deviceIdiom != DeviceIdiom.Unknown,
                "Make sure that DeviceIdiom is properly set in Bootstrap");

            // Idiom-specific registrations come after the general ones, so under Autofac's
            // last-wins rule they override them. Idioms other than Phone and Tablet get no extra
            // registrations.
            if (deviceIdiom == DeviceIdiom.Phone)
            {
                RegisterServicesForPhone(builder);
            }
            else if (deviceIdiom == DeviceIdiom.Tablet)
            {
                RegisterServicesForTablet(builder);
            }
        }

        protected virtual void RegisterControllers(ContainerBuilder builder)
        {
            // GetType() is the derived module, so the scan covers that module's assembly. Only
            // types in a namespace ending ".Controllers" whose names end in "Controller" are
            // included.
            builder.RegisterAssemblyTypes(GetType().GetTypeInfo().Assembly)
                    .Where(t => t.Namespace != null
                                && t.Namespace.EndsWith(".Controllers")
                                && t.Name.EndsWith("Controller"))
                    .InstancePerLifetimeScope();
        }

        protected virtual void RegisterServices(ContainerBuilder builder)
        {
        }

        protected virtual void RegisterServicesForPhone(ContainerBuilder builder)
        {
        }

        protected virtual void RegisterServicesForTablet(ContainerBuilder builder)
        {
        }

        protected virtual void RegisterMapperProfiles(ContainerBuilder builder)
        {
            // Only concrete classes in a namespace ending ".Profiles" whose names end in "Profile"
            // are picked up.
            builder.RegisterAssemblyTypes(GetType().GetTypeInfo().Assembly)
                .Where(t => t.IsAbstract == false
                            && t.IsInterface == false
                            && t.Namespace != null
                            && t.Namespace.EndsWith(".Profiles")
                            && t.Name.EndsWith("Profile"))
                .As<IProfile>()
                .InstancePerLifetimeScope();
        }

    }
}
