/*
 * Configures the BelberelSdkPortable startup module. It names the module, lists the configuration
 * keys and string resources it needs, and registers its services in an Autofac ContainerBuilder.
 * It also adds one tablet-only player state, starts the region manager once a lifetime scope
 * exists, and hands out an EPG cache object. The two registration methods fill the builder, while
 * OnModuleStartActionAsync resolves from an already built scope, so registration has to finish
 * before start-up runs. Most registrations use one instance per lifetime scope. A few are
 * container-wide singletons, and those with no lifetime call get a new instance on every resolve.
 */
using System;
using Autofac;
using Dordenor.Sdk.Portable.AppStart;
using Dordenor.Sdk.Portable.Data;
using Dordenor.Sdk.Portable.Definitions;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Belberel.Sdk.Portable.Extensions;
using Belberel.Sdk.Portable.PlayerStatesConfigurations;
using Belberel.Sdk.Portable.Services;
using Belberel.Sdk.Portable.Services.Implementations;
using Belberel.Sdk.Portable.Services.Implementations.MediaServices;
using Belberel.Sdk.Portable.TracksManagers;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Portable.Infrastructure;

namespace Belberel.Sdk.Portable.AppStart
{
	/// <summary>
	/// Besides the StartupModule overrides, the class implements ICacheModule through
	/// GetCacheObject at the end of the file.
	/// </summary>
	public class BelberelSdkPortableModule : StartupModule, ICacheModule
	{
		#region Overrides of StartupModule

		public override string ModuleName => "BelberelSdkPortable";

		/// <summary>
		/// A new array is built on every read. Five entries end in ".*", and two name a single
		/// setting in full. A new setting this module reads has to appear here in one of those two
		/// forms.
		/// </summary>
		public override string[] ConfigurationSettingsKeys => new []
		{
			"Belberel.Epg.*",
			"Video.Urls.*",
			"Dordenor.Go.*",
			"Belberel.Player.*",
			"Dordenor.Belberel.User.*",
			"Video.Analytics.PlatformAnalyticsClientConfig",
			"Video.Protection.General.FairPlayCertificateBase64"
		};

		/// <summary>
		/// Each read returns a fresh one-element array. It ties the register key "BelberelSdk" to
		/// the assembly path "Strings.BelberelSdk", where this module's string files are found.
		/// </summary>
		public override Dordenor.Sdk.Abstractions.Data.StringFileDefinition[] StringFilesDefinitions
		{
			get
			{
				return new[]
				{
					new Dordenor.Sdk.Abstractions.Data.StringFileDefinition {RegisterKey = "BelberelSdk", AssemblyPathToStringsDir = "Strings.BelberelSdk"}
				};
			}
		}

		/// <summary>
		/// In Autofac the last registration of a service becomes its default. The base
		/// registrations therefore come first, and any service registered again below takes over as
		/// the default. Where two registrations here share a service, the later one wins unless it
		/// says otherwise.
		/// </summary>
		protected override void RegisterServices(ContainerBuilder builder)
		{
			// Must stay first so that the registrations below can replace base defaults of the
			// same service.
			base.RegisterServices(builder);

		            builder.RegisterType<AcquireContentManager>()
		                .As<IAcquireContentManager>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<AcquireContentParser>()
		                .As<IAcquireContentParser>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<ActionProvider>()
		                .As<IActionProvider>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<AgreementApiService>()
		                .As<IAgreementApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<AudioManager>()
		                .As<IAudioManager>()
		                .InstancePerLifetimeScope();
	                    
					// No lifetime is given, so Autofac's default applies and each resolve builds a
					// new AudioTrackDescriptionService.
					builder.RegisterType<AudioTrackDescriptionService>()
		                .As<IAudioTrackDescriptionService>();
	                    
					builder.RegisterType<BannersApiService>()
		                .As<IBannersApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<BannersFactory>()
		                .As<IBannersFactory>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<BannersService>()
		                .As<IBannersService>()
		                .InstancePerLifetimeScope();
	                    
					// Also has no lifetime call, so the mapper is created anew per resolve.
					builder.RegisterType<BannerLayoutTemplateMapper>()
		                .As<IBannerLayoutTemplateMapper>();

					// One keyed registration is made for every value of BannerDataServiceType, all
					// backed by the same BannerDataService class. A consumer picks one by its enum
					// key. A value added to the enum later gets a registration with no change
					// here.
					foreach (BannerDataServiceType type in Enum.GetValues(typeof(BannerDataServiceType)))
					{
						builder.RegisterType<BannerDataService>()
							.Keyed<IBannerDataService>(type);
					}

					// Each string returned for the Layout constants type becomes a key for
					// IBannerLayoutSizeService. Every layout key maps to a
					// BannerLayoutSizeWithRatio with the same settings.
					foreach (var layout in IndexExtensions.GetFieldValues<string>(typeof(BelberelConstants.Banners.Layout)))
					{
						builder.RegisterType<BannerLayoutSizeWithRatio>()
							.WithParameter(TypedParameter.From(new BannerLayoutData(16 / 9d)))
							.Keyed<IBannerLayoutSizeService>(layout);
					}
	                    
					builder.RegisterType<BlockedAuditionOnPlayerManager>()
		                .As<IBlockedAuditionOnPlayerManager>()
		                .InstancePerLifetimeScope();
	                    
					// SingleInstance gives one object for the whole container, so its state
					// survives across lifetime scopes. Its own dependencies are resolved from the
					// root scope rather than from the caller's scope.
					builder.RegisterType<BlockedContentManager>()
		                .As<IBlockedContentManager>()
		                .SingleInstance();
	                    
					// Explicitly per dependency, so every consumer gets its own
					// BootstrapApiService and none is shared inside a scope.
					builder.RegisterType<BootstrapApiService>()
		                .As<IBootstrapApiService>()
		                .InstancePerDependency();
	                    
					builder.RegisterType<CapApiService>()
		                .As<ICapApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<CapService>()
		                .As<ICapService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<CastAcquireContentManager>()
		                .As<ICastAcquireContentManager>()
		                .InstancePerLifetimeScope();
	                    
					// Player services are told apart by VideoType key. This method registers
					// Catchup, Live and Vod. Resolving a VideoType key that has no registration
					// fails in Autofac.
					builder.RegisterType<CatchupPlayerService>()
		                .Keyed<IAssetPlayerService>(VideoType.Catchup)
		                .InstancePerLifetimeScope();
	                    
					// The permission services are keyed by EpgAssetPermissionType: Catchup, Live,
					// Ppv and Recording. None is given a lifetime, so each resolve creates a new
					// one.
					builder.RegisterType<CatchupAssetPermissionService>()
		                .Keyed<IEpgAssetPermissionService>(EpgAssetPermissionType.Catchup);
	                    
					builder.RegisterType<CatchupPermissionService>()
		                .As<ICatchupPermissionService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<ChannelStatusService>()
		                .As<IChannelStatusService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<ChromecastModelUpdater>()
		                .As<IChromecastModelUpdater>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<ContinueContentsManager>()
		                .As<IContinueContentsManager>()
		                .SingleInstance();
	                    
					builder.RegisterType<ContentRightsService>()
		                .As<IContentRightsService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<CredentialsService>()
		                .As<ICredentialsService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<DayFormatService>()
		                .As<IDayFormatService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<DeviceApiService>()
		                .As<IDeviceApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<EpgSettingsParserService>()
		                .As<IEpgSettingsParserService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<EpgTileApiConnector>()
		                .As<IEpgTileApiConnector>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<EpgTileApiService>()
		                .As<IEpgTileApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<FavoritesContentManager>()
		                .As<IFavoritesContentManager>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<HandlePvrErrorsService>()
		                .As<IHandlePvrErrorsService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<DordenorGoAccountApiService>()
		                .As<IDordenorGoAccountApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<DordenorGoCmsApiService>()
		                .As<IDordenorGoCmsApiService>()
		                .InstancePerLifetimeScope();
	                    
					// The Belberel types from here to BelberelSdkConfiguration are registered
					// against the shared Dordenor SDK abstractions. Because they come after the
					// base registrations, they become the default for those services.
					builder.RegisterType<BelberelBootstrapConfigurationManager>()
		                .As<Dordenor.Sdk.Abstractions.Services.IBootstrapConfigurationManager>()
		                .InstancePerLifetimeScope();
	                    
					// Any consumer asking for the base AppData or AppConfiguration type receives
					// the Belberel subtype instead.
					builder.RegisterType<BelberelSdkAppData>()
		                .As<Dordenor.Sdk.Abstractions.Data.AppData>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<BelberelSdkConfiguration>()
		                .As<Dordenor.Sdk.Abstractions.Data.AppConfiguration>()
		                .InstancePerLifetimeScope();
	                    
					// This is the default IPageParameterFactory. The PageParameterFactory
					// registration further down keeps it as the default through
					// PreserveExistingDefaults.
					builder.RegisterType<BelberelPageParameterFactory>()
		                .As<IPageParameterFactory>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<BelberelPlaylistApiService>()
		                .As<IBelberelPlaylistApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<BelberelPushRegistration>()
		                .As<IBelberelPushRegistration>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<BelberelTransactionApiService>()
		                .As<IBelberelTransactionApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<BelberelUserApiService>()
		                .As<IBelberelUserApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<IpRegionApiService>()
		                .As<IIpRegionApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<LiveAssetPermissionService>()
		                .Keyed<IEpgAssetPermissionService>(EpgAssetPermissionType.Live);
	                    
					builder.RegisterType<LivePlayerService>()
		                .Keyed<IAssetPlayerService>(VideoType.Live)
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<LocalPvrDevicesManager>()
		                .As<ILocalPvrDevicesManager>()
		                .SingleInstance();
	                    
					builder.RegisterType<LocalPvrRecordingsManager>()
		                .As<ILocalPvrRecordingsManager>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<MediaFormatFinder>()
		                .As<IMediaFormatFinder>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<NetworkPvrRecordingsManager>()
		                .As<INetworkPvrRecordingsManager>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PageApiService>()
		                .As<IPageApiService>()
		                .InstancePerLifetimeScope();
	                    
					// PreserveExistingDefaults leaves BelberelPageParameterFactory as what a plain
					// IPageParameterFactory resolve returns. This type is still included when all
					// IPageParameterFactory registrations are resolved as a collection. Without
					// that call, this later registration would become the default.
					builder.RegisterType<PageParameterFactory>()
		                .As<IPageParameterFactory>()
		                .InstancePerLifetimeScope()
		                .PreserveExistingDefaults();
	                    
					// One ParentalControlManager for the container, so every scope sees the same
					// parental control state.
					builder.RegisterType<ParentalControlManager>()
		                .As<IParentalControlManager>()
		                .SingleInstance();
	                    
					builder.RegisterType<PermissionService>()
		                .As<IPermissionService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PinDialogService>()
		                .As<IPinDialogService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PinService>()
		                .As<IPinService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PlayAssetService>()
		                .As<IPlayAssetService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PlayerAnalitics>()
		                .As<IPlayerAnalitics>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PlayerApiService>()
		                .As<IPlayerApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PlayerErrorHandler>()
		                .As<IPlayerErrorHandler>()
		                .InstancePerLifetimeScope();
	                    
					// A single factory instance is shared container-wide.
					builder.RegisterType<PlayerEventFactory>()
		                .As<IPlayerEventFactory>()
		                .SingleInstance();
	                    
					builder.RegisterType<PlayerModelUpdater>()
		                .As<IPlayerModelUpdater>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PlayerTrackManager>()
		                .As<IPlayerTrackManager>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PlaylistManager>()
		                .As<IPlaylistManager>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PlayMediaFileService>()
		                .As<IPlayMediaFileService>()
		                .InstancePerLifetimeScope();
	                    
					// Keyed without a lifetime, like the other asset permission services: a new
					// instance per resolve.
					builder.RegisterType<PpvAssetPermissionService>()
		                .Keyed<IEpgAssetPermissionService>(EpgAssetPermissionType.Ppv);
	                    
					builder.RegisterType<PrimeTimeService>()
		                .As<IPrimeTimeService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<ProductExpirationTimeService>()
		                .As<IProductExpirationTimeService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PromoCodesApiService>()
		                .As<IPromoCodesApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PvrApiService>()
		                .As<IPvrApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PvrV2ApiService>()
		                .As<IPvrV2ApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<Belberel.Sdk.Portable.TracksManagers.QualitiesManager>()
		                .As<IQualitiesManager>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<RecordingAssetPermissionService>()
		                .Keyed<IEpgAssetPermissionService>(EpgAssetPermissionType.Recording);
	                    
					// No lifetime call, so a new RecordingPermissionService is built per resolve
					// even within one scope.
					builder.RegisterType<RecordingPermissionService>()
		                .As<IRecordingPermissionService>();
	                    
					builder.RegisterType<QueryHistoryApiService>()
		                .As<IQueryHistoryApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<QuotaApiService>()
		                .As<IQuotaApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<RecommendationApiService>()
		                .As<IRecommendationApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<RecordingErrorManager>()
		                .As<IRecordingErrorManager>()
		                .InstancePerLifetimeScope();
	                    
					// Registered as a singleton, so the instance that OnModuleStartActionAsync
					// initialises is the same one every consumer later receives.
					builder.RegisterType<RegionManager>()
		                .As<IRegionManager>()
		                .SingleInstance();
	                    
					builder.RegisterType<RestrictedContentPermissionService>()
		                .As<IRestrictedContentPermissionService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<RootService>()
		                .As<IRootService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<SearchApiService>()
		                .As<ISearchApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<SearchService>()
		                .As<ISearchService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<SubtitlesManager>()
		                .As<ISubtitlesManager>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<TimeshiftManager>()
		                .As<ITimeshiftManager>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<TouchManager>()
		                .As<ITouchManager>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<TrackersManager>()
		                .As<ITrackersManager>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<UserAgreementService>()
		                .As<IUserAgreementService>()
		                .SingleInstance();
	                    
					// Replaces the Dordenor SDK's IUserManager default with one container-wide
					// UserManager.
					builder.RegisterType<UserManager>()
		                .As<Dordenor.Sdk.Abstractions.Services.IUserManager>()
		                .SingleInstance();
	                    
					builder.RegisterType<UserProfileApiService>()
		                .As<IUserProfileApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<UserStateManager>()
		                .As<IUserStateManager>()
		                .SingleInstance();
	                    
					// Resolved only by the exact string key "UserStateProfileComparer". A
					// different spelling at the call site finds no registration. A new instance is
					// created per resolve.
					builder.RegisterType<UserStateProfileComparer>()
		                .Keyed<IUserProfileComparer>("UserStateProfileComparer");
	                    
					builder.RegisterType<UserTransactionsService>()
		                .As<IUserTransactionsService>()
		                .SingleInstance();
	                    
					builder.RegisterType<VideoProgressAnalitics>()
		                .As<IVideoProgressAnalitics>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<VodAssetPermissionService>()
		                .As<IVodAssetPermissionService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<VodPlayerService>()
		                .Keyed<IAssetPlayerService>(VideoType.Vod)
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<VodService>()
		                .As<IVodService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<VodTileApiService>()
		                .As<IVodTileApiService>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<WatchingLimitsManager>()
		                .As<IWatchingLimitsManager>()
		                .SingleInstance();
	                    
					builder.RegisterType<WatchingLimitsPlayerManager>()
		                .As<IWatchingLimitsPlayerManager>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PlayerConfigurationFactory>()
		                .As<IPlayerConfigurationFactory>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PlayerLayerConfigurationFactory>()
		                .As<IPlayerLayerConfigurationFactory>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PlayerLayerConfiguration>()
		                .As<IPlayerLayerConfiguration>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PlayerConfiguration>()
		                .As<IPlayerConfiguration>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PlayerTransformCalculator>()
		                .As<IPlayerTransformCalculator>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PlayerTransformPropertiesProvider>()
		                .As<IPlayerTransformPropertiesProvider>()
		                .InstancePerLifetimeScope();
	                    
					builder.RegisterType<PlayerTransformer>()
		                .As<IPlayerTransformer>()
		                .InstancePerLifetimeScope();
	                    
					// Registers the "Window" player state for every device. The "Fullscreen" key
					// is added only in RegisterServicesForTablet, so resolving "Fullscreen" works
					// only after that method has run.
					builder.RegisterType<PlayerWindowStateConfiguration>()
                        .Keyed<IPlayerStateConfiguration>("Window")                            
		                .InstancePerLifetimeScope();
		        }

		        /// <summary>
		        /// Runs the base tablet registrations first, then adds the fullscreen state
		        /// configuration under the "Fullscreen" key of IPlayerStateConfiguration.
		        /// </summary>
		        protected override void RegisterServicesForTablet(ContainerBuilder builder)
		        {
                    base.RegisterServicesForTablet(builder);

                    builder.RegisterType<PlayerFullscreenTabletStateConfiguration>()
                        .Keyed<IPlayerStateConfiguration>("Fullscreen")
                        .InstancePerLifetimeScope();	
		        }
        
                /// <summary>
                /// Resolves the region manager from the given scope and calls Init synchronously
                /// before the base start action, whose task is returned unchanged. If the resolve
                /// or Init throws, the base start action never runs.
                /// </summary>
                public override System.Threading.Tasks.Task OnModuleStartActionAsync(Autofac.ILifetimeScope scope)
                {
                    // As IRegionManager is a singleton, this Init affects the single shared
                    // instance rather than a per-scope copy.
                    scope.Resolve<IRegionManager>().Init();

                    return base.OnModuleStartActionAsync(scope);                
                }
        
        #endregion // Overrides of StartupModule




        #region Implementation of ICacheModule
        
        /// <summary>
        /// Returns a new EpgCacheObject on each call, so callers never share a cache object through
        /// this method.
        /// </summary>
        public Dordenor.Sdk.Portable.Data.CacheObject GetCacheObject()
        {
            return new EpgCacheObject();	
        }
            
        #endregion // Implementation of ICacheModule
    }
}
