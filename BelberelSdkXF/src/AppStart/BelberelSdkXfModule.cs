/*
 * Registers this layer's player controller, services, a FAQ command and keyed player event
 * handlers with an Autofac container builder by overriding the hooks of StartupModule. Each
 * override calls the base method first and then adds its own registrations. Phone and tablet
 * overrides register different handler types under the same keys, such as "ClosePlayer" and
 * "SwipeToFloating", so a lookup by key returns whichever type was registered for that device
 * kind. Some keys exist for only one kind: the orientation events are phone-only, while
 * "OnAppResumed" and the transform commands are tablet-only.
 */
using System.Windows.Input;
using Autofac;
using Dordenor.Sdk.Portable.AppStart;
using Dordenor.Sdk.XF.Utils;
using Dordenor.Video.Adverts.Messages;
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Services;
using Belberel.Sdk.Portable.Services.Implementations;
using Belberel.Sdk.Portable.Utils;
using Belberel.Sdk.XF.Commands;
using Belberel.Sdk.XF.Controllers;
using Belberel.Sdk.XF.PlayerEventActions;
using Belberel.Sdk.XF.Services;
using Belberel.Sdk.XF.Services.Implementations;
using Dordenor.Sdk.Abstractions.Services;

namespace Belberel.Sdk.XF.AppStart
{
	public class BelberelSdkXfModule : StartupModule
	{
		public BelberelSdkXfModule()
		{
			// Reads the flow direction once, when the module is constructed, and stores in a
			// static flag whether layouts should be treated as right-to-left.
			LayoutFlowDirection.IsRTL = DirectionUtil.FlowDirection == Xamarin.Forms.FlowDirection.RightToLeft;
			new GetAdvertsResponse();
		}

		public override string ModuleName => "BelberelSdkXf";

		protected override void RegisterControllers(ContainerBuilder builder)
		{
			base.RegisterControllers(builder);
			// One controller instance per lifetime scope, so each scope has its own player
			// controller.
			builder.RegisterType<BelberelPlayerController>().As<IPlayerController>().InstancePerLifetimeScope();
		}

		protected override void RegisterServices(ContainerBuilder builder)
		{
			base.RegisterServices(builder);
			// Services below are scoped per lifetime scope unless marked SingleInstance.
			builder.RegisterType<AssetsFilterService>().As<IAssetsFilterService>().InstancePerLifetimeScope();
			builder.RegisterType<DevicesService>().As<IDevicesService>().InstancePerLifetimeScope();
			builder.RegisterType<OneSignalNotificationOpenedService>().As<IOneSignalNotificationOpenedService>()
				.InstancePerLifetimeScope();
			builder.RegisterType<PlayerService>().As<IPlayerService>().InstancePerLifetimeScope();
			// One PlayerManagerService is shared by the whole container and served for both
			// interfaces, so resolving either interface gives the same object and the same state.
			builder.RegisterType<PlayerManagerService>().As<IPlayerManagerServiceXf>()
				.As<IPlayerManagerService>().SingleInstance();
			builder.RegisterType<PlayerMeasurementsProvider>().As<IPlayerMeasurementsProvider>().InstancePerLifetimeScope();
			builder.RegisterType<PlayerCertificateService>().As<IPlayerCertificateService>().InstancePerLifetimeScope();
			builder.RegisterType<TvGuideService>().As<ITvGuideService>().InstancePerLifetimeScope();
			// A single container-wide instance, so all scopes share the same user message service.
			builder.RegisterType<UserMessageService>().As<IUserMessageService>().SingleInstance();
			// Registered by name, so consumers must resolve ICommand with the exact string
			// "OpenFaqCommand".
			builder.RegisterType<OpenFaqCommand>().Named<ICommand>(nameof(OpenFaqCommand)).InstancePerLifetimeScope();

			// Handlers are resolved by string key, so these keys must match the lookup strings
			// exactly, including the spelling "Incomming".
			builder.RegisterType<OnAppPausedEvent>().Keyed<IPlayerEvent>("OnAppPaused").InstancePerLifetimeScope();
			builder.RegisterType<OnIncommingCallRingEvent>().Keyed<IPlayerEvent>("OnIncommingCallRing")
				.InstancePerLifetimeScope();
		}

		protected override void RegisterServicesForPhone(ContainerBuilder builder)
		{
			base.RegisterServicesForPhone(builder);
			builder.RegisterType<AppearingAssetPagePhoneEvent>().Keyed<IPlayerEvent>("AppearingAssetPage")
				.InstancePerLifetimeScope();
			builder.RegisterType<ClosePlayerPhoneEvent>().Keyed<IPlayerEvent>("ClosePlayer").InstancePerLifetimeScope();
			builder.RegisterType<DestroyPlayerPhoneEvent>().Keyed<IPlayerEvent>("DestroyPlayerScope")
				.InstancePerLifetimeScope();
			builder.RegisterType<DisappearingAssetPagePhoneEvent>().Keyed<IPlayerEvent>("DisappearingAssetPage")
				.InstancePerLifetimeScope();
			builder.RegisterType<OnFloatingPlayerClickPhoneEvent>().Keyed<IPlayerEvent>("OnFloatingPlayerClick")
				.InstancePerLifetimeScope();
			builder.RegisterType<OnIncommingCallEndPhoneEvent>().Keyed<IPlayerEvent>("OnIncommingCallEnd")
				.InstancePerLifetimeScope();
			builder.RegisterType<OnLandscapeOrientationPhoneEvent>().Keyed<IPlayerEvent>("OnLandscapeOrientation")
				.InstancePerLifetimeScope();
			builder.RegisterType<OnPortraitOrientationPhoneEvent>().Keyed<IPlayerEvent>("OnPortraitOrientation")
				.InstancePerLifetimeScope();

			builder.RegisterType<SwipeToFloatingCommandPhoneEvent>().Keyed<IPlayerEvent>("SwipeToFloating")
				.InstancePerLifetimeScope();
			// Back-button handling is keyed under IPlayerEvent<string>, a separate service type
			// from IPlayerEvent, so it must be resolved with that generic type.
			builder.RegisterType<OnBackButtonPressedEventPhone>().Keyed<IPlayerEvent<string>>("OnBackButtonPressed")
				.InstancePerLifetimeScope();
		}

		protected override void RegisterServicesForTablet(ContainerBuilder builder)
		{
			base.RegisterServicesForTablet(builder);
			builder.RegisterType<AppearingAssetPageTabletEvent>().Keyed<IPlayerEvent>("AppearingAssetPage")
				.InstancePerLifetimeScope();
			builder.RegisterType<ClosePlayerTabletEvent>().Keyed<IPlayerEvent>("ClosePlayer").InstancePerLifetimeScope();
			builder.RegisterType<DestroyPlayerTabletEvent>().Keyed<IPlayerEvent>("DestroyPlayerScope")
				.InstancePerLifetimeScope();
			builder.RegisterType<DisappearingAssetPageTabletEvent>().Keyed<IPlayerEvent>("DisappearingAssetPage")
				.InstancePerLifetimeScope();
			// No phone registration uses this key, so on phones a lookup of "OnAppResumed" finds
			// nothing from this module.
			builder.RegisterType<OnAppResumedTabletEvent>().Keyed<IPlayerEvent>("OnAppResumed")
				.InstancePerLifetimeScope();
			builder.RegisterType<OnFloatingPlayerClickTabletEvent>().Keyed<IPlayerEvent>("OnFloatingPlayerClick")
				.InstancePerLifetimeScope();
			builder.RegisterType<OnIncommingCallEndTabletEvent>().Keyed<IPlayerEvent>("OnIncommingCallEnd")
				.InstancePerLifetimeScope();

			// The three transform command keys are registered only for tablets.
			builder.RegisterType<TransformToFloatingCommandTabletEvent>().Keyed<IPlayerEvent>("TransformToFloatingCommand")
				.InstancePerLifetimeScope();
			builder.RegisterType<TransformToFullscreenCommandTabletEvent>()
				.Keyed<IPlayerEvent>("TransformToFullscreenCommand")
				.InstancePerLifetimeScope();
			builder.RegisterType<TransformToWindowedModeCommandTabletEvent>()
				.Keyed<IPlayerEvent>("TransformToWindowedModeCommand")
				.InstancePerLifetimeScope();

			builder.RegisterType<SwipeToFloatingCommandTabletEvent>().Keyed<IPlayerEvent>("SwipeToFloating")
				.InstancePerLifetimeScope();
			builder.RegisterType<OnBackButtonPressedEventTablet>().Keyed<IPlayerEvent<string>>("OnBackButtonPressed")
				.InstancePerLifetimeScope();
		}
	}
}
