/*
 * Registers the SDK's core services with Autofac, one lifetime per service. Single instances hold
 * state shared by the whole app, such as the cache provider, the data and configuration
 * containers, the managers, Sentry and OneSignal. Per-scope services live as long as the lifetime
 * scope that resolves them, and per-dependency ones are created on every resolve. Plural-text
 * services and currency configurations are selected by a language code through names and keys. On
 * start, the module initialises the IP address monitor before the base start action runs.
 */
using System.Threading.Tasks;
using Autofac;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Definitions;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Mapper;
using Dordenor.Sdk.Portable.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Sdk.Portable.Services.Implementations.PluralServices;

namespace Dordenor.Sdk.Portable.AppStart
{
    public class DordenorSdkPortableModule : StartupModule
    { 
        public override string ModuleName => "DordenorSdkPortable";

        /// <summary>
        /// These keys are added to the list built by BootstrapShared.ConfigureModulesShared, which
        /// then fetches their configuration values.
        /// </summary>
        public override string[] ConfigurationSettingsKeys => new[] { "Belberel.Tiles.*", "Belberel.IpRestriction.*", "Video.Analytics.PlatformAnalyticsClientConfig" };

        protected override void RegisterServices(ContainerBuilder builder)
        {
            // The base call keeps any registrations from StartupModule.RegisterServices ahead of
            // this module's own.
            base.RegisterServices(builder);
            builder.RegisterType<AkavacheCacheProvider>()
                   .As<ICacheProvider>()
                   .SingleInstance();

            builder.RegisterType<AnaliticsService>()
                   .As<IAnaliticsService>()
                   .InstancePerLifetimeScope();

            // Per-dependency services such as this serializer, the HTTP client service and the
            // rotation service give each consumer its own instance.
            builder.RegisterType<ApiDataSerializer>()
                   .As<IApiDataSerializer>()
                   .InstancePerDependency();

            builder.RegisterType<AppDataContainer>()
                   .As<IAppDataContainer>()
                   .SingleInstance();

            // For open generic registrations, Autofac creates one single instance for each closed
            // type argument, so each IAppDataContainer<T> has its own shared container.
            builder.RegisterGeneric(typeof(AppDataContainer<>))
                   .As(typeof(IAppDataContainer<>))
                   .SingleInstance();

            builder.RegisterType<AppUpdateService>()
                   .As<IAppUpdateService>()
                   .InstancePerLifetimeScope();

            builder.RegisterType<AssemblyService>()
                   .As<IAssemblyService>()
                   .InstancePerLifetimeScope();

            builder.RegisterType<AssemblyFileService>()
                   .As<IAssemblyFileService>()
                   .SingleInstance();

            builder.RegisterType<BootstrapConfigurationManager>()
                   .As<IBootstrapConfigurationManager>()
                   .InstancePerLifetimeScope();

            builder.RegisterType<CommonApiService>()
                   .As<ICommonApiService>()
                   .InstancePerLifetimeScope();            

            builder.RegisterType<ConfigurationContainer>()
                   .As<IConfigurationContainer>()
                   .SingleInstance();

            builder.RegisterGeneric(typeof(ConfigurationContainer<>))
                   .As(typeof(IConfigurationContainer<>))
                   .SingleInstance();

            builder.RegisterType<ConnectionStateManager>()
                   .As<IConnectionStateManager>()
                   .SingleInstance();

            builder.RegisterType<ConnectivityService>()
                   .As<IConnectivityService>()
                   .InstancePerLifetimeScope();

            builder.RegisterType<CheckMyIpService>()
                   .As<ICheckMyIpService>()
                   .InstancePerLifetimeScope();

            builder.RegisterType<CurrencyFormatter>()
                   .As<ICurrencyFormatter>()
                   .InstancePerLifetimeScope();

            builder.RegisterType<DataTransferService>()
                   .As<IDataTransferService>()
                   .SingleInstance();

            // Placeholder user and restart services. Under Autofac's last-registration-wins rule,
            // a module registered later can replace them with its own implementation.
            builder.RegisterType<DummyUserManager>()
                   .As<IUserManager>()
                   .SingleInstance();

            builder.RegisterType<ErrorsManager>()
                   .As<IErrorsManager>()
                   .SingleInstance();

            builder.RegisterType<ErrorHandler>()
                   .As<IErrorHandler>()
                   .InstancePerLifetimeScope();

            builder.RegisterType<HttpClientService>()
                   .As<IHttpClientService>()
                   .InstancePerDependency();

            builder.RegisterType<DordenorSdkAppData>()
                   .As<AppData>()
                   .InstancePerLifetimeScope();

            builder.RegisterType<DordenorSdkConfiguration>()
                   .As<AppConfiguration>()
                   .InstancePerLifetimeScope();

            builder.RegisterType<DordenorSdkErrorsProfile>()
                   .As<IErrorsProfile>()
                   .InstancePerLifetimeScope();

            // Keyed by the error-code enum type, so the handler is looked up with the type of the
            // error code instead of by interface alone.
            builder.RegisterType<DordenorSdkModuleErrorHandler>()
                   .Keyed<IModuleErrorHandler>(typeof(DordenorSdkErrorCode))
                   .InstancePerLifetimeScope();

            builder.RegisterType<IpAddressMonitorService>()
                   .As<IIpAddressMonitorService>()
                   .SingleInstance();

            builder.RegisterType<LiveSearchConfiguration>()
                   .As<ILiveSearchConfiguration>()
                   .SingleInstance();

            builder.RegisterType<OneSignalService>()
                   .As<IOneSignalService>()
                   .SingleInstance();

            builder.RegisterType<ParallelTaskService>()
                   .As<IParallelTaskService>()
                   .InstancePerDependency();

            builder.RegisterType<RepeatActionService>()
                   .As<IRepeatActionService>()
                   .InstancePerLifetimeScope();

            builder.RegisterType<ResponseHandler>()
                   .As<IResponseHandler>()
                   .InstancePerLifetimeScope();

            builder.RegisterType<DummyRestartAppService>()
                   .As<IRestartAppService>()
                   .InstancePerLifetimeScope();

            builder.RegisterType<RotationService>()
                   .As<IRotationService>()
                   .InstancePerDependency();

            builder.RegisterType<ScreenDimensionsManager>()
                   .As<IScreenDimensionsManager>()
                   .SingleInstance();

            // A single instance, so the Environment, Release and plugin set-up done in
            // BootstrapShared applies to every consumer.
            builder.RegisterType<SentryClient>()
                   .As<ISentryClient>()
                   .SingleInstance();

            builder.RegisterType<SettingsManager>()
                   .As<ISettingsManager>()
                   .SingleInstance();            

            builder.RegisterType<SpeedTestService>()
                   .As<ISpeedTestService>()
                   .InstancePerLifetimeScope();

            builder.RegisterType<StringsService>()
                   .As<IStringsService>()
                   .SingleInstance();

            builder.RegisterType<TaskManager>()
                   .As<ITaskManager>()
                   .SingleInstance();

            builder.RegisterType<TileModelFactory>()
                   .As<ITileModelFactory>()
                   .InstancePerLifetimeScope();

            builder.RegisterType<TilesApiConnector>()
                   .As<ITilesApiConnector>()
                   .InstancePerLifetimeScope();
            
            builder.RegisterType<TilesApiService>()
                   .As<ITilesApiService>()
                   .InstancePerLifetimeScope();

            // A single instance, so tiles registered in BootstrapShared.ConfigureTiles stay
            // available after that short-lived scope ends.
            builder.RegisterType<TilesManager>()
                   .As<ITilesManager>()
                   .SingleInstance();

            builder.RegisterType<TokenManager>()
                   .As<ITokenManager>()
                   .SingleInstance();

            builder.RegisterType<TracerService>()
                   .As<ITracerService>()
                   .SingleInstance();

            builder.RegisterType<TypePairCreator>()
                   .As<ITypePairCreator>()
                   .InstancePerLifetimeScope();

            builder.RegisterType<UnknownErrorManager>()
                   .As<IUnknownErrorManager>()
                   .InstancePerDependency();

            // The named variants are resolved by language code. These registrations set no
            // lifetime, so Autofac creates a new instance on every resolve.
            builder.RegisterType<PolishPluralTextService>()
                   .Named<IPluralTextService>("pl");

            builder.RegisterType<StandardPluralTextService>()
                   .Named<IPluralTextService>("en");

            builder.RegisterType<StandardPluralTextService>()
                   .Named<IPluralTextService>("de");

            // The unnamed registration answers plain IPluralTextService resolves, which named
            // registrations do not satisfy.
            builder.RegisterType<StandardPluralTextService>()
                   .As<IPluralTextService>();

            builder.RegisterType<Definitions.PolishCurrencyConfiguration>()
                   .Keyed<ICurrencyConfiguration>("pl")
                   .SingleInstance();

            builder.RegisterType<Definitions.GermanCurrencyConfiguration>()
                   .Keyed<ICurrencyConfiguration>("de")
                   .SingleInstance();

            // The English configuration is registered under two keys: "en" and the empty key shown
            // here.
            builder.RegisterType<Definitions.EnglishCurrencyConfiguration>()
                   .Keyed<ICurrencyConfiguration>("")
                   .Keyed<ICurrencyConfiguration>("en")
                   .SingleInstance();

            // The mapper configuration is a single instance, while each lifetime scope gets its
            // own MapperService.
            builder.RegisterType<MapperConfiguration>()
                   .As<Abstractions.Mapper.IMapperConfiguration>()
                   .SingleInstance();

            builder.RegisterType<MapperService>()
                   .As<Abstractions.Mapper.IMapper>()
                   .InstancePerLifetimeScope();
        }

        /// <summary>
        /// IIpAddressMonitorService is a single instance, so the state set up by Init outlives the
        /// scope passed in here.
        /// </summary>
        public override Task OnModuleStartActionAsync(ILifetimeScope scope)
        {
            scope.Resolve<IIpAddressMonitorService>().Init();

            return base.OnModuleStartActionAsync(scope);
        }
    }
}
