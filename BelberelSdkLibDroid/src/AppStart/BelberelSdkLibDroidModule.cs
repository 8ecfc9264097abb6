/*
 * Registers the Android implementations of the SDK's player, Chromecast, DRM, tracking and
 * player-state services in an Autofac container, as a startup module identified by ModuleName.
 * RegisterServices adds the registrations shared by all devices, and RegisterServicesForPhone adds
 * the phone-only fullscreen state. Each override calls its base method before adding its own
 * registrations.
 */
using Autofac;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Lib.Droid.Data;
using Belberel.Sdk.Lib.Droid.Fragments;
using Belberel.Sdk.Lib.Droid.Infrastructure;
using Belberel.Sdk.Lib.Droid.PlayerStatesConfigurations;
using Belberel.Sdk.Lib.Droid.Services;
using Belberel.Sdk.Lib.Droid.Services.Implementations;
using Dordenor.Player.Plugins.Abstractions.Services;
using Dordenor.Player.Plugins.Trackers;
using Dordenor.Sdk.Portable.AppStart;

namespace Belberel.Sdk.Lib.Droid.AppStart
{
    public class BelberelSdkLibDroidModule : StartupModule
    {
        public override string ModuleName => "BelberelSdkLibDroid";

        protected override void RegisterServices(ContainerBuilder builder)
        {
            base.RegisterServices(builder);

            builder.RegisterType<AudioFocusListener>().As<Android.Media.AudioManager.IOnAudioFocusChangeListener>().InstancePerLifetimeScope();
            builder.RegisterType<CastSessionManagerListener>().As<ICastSessionManagerListener>().InstancePerLifetimeScope();
            builder.RegisterType<CastMetadataTranslatorService>().As<ICastMetadataTranslatorService>().InstancePerLifetimeScope();
            // Registered as one single instance under both interfaces, so resolving
            // IDroidChromecastService or IChromecastService gives the same object for the
            // container's whole lifetime.
            builder.RegisterType<ChromecastService>().As<IDroidChromecastService>().As<IChromecastService>().SingleInstance();
            builder.RegisterType<DroidDrmDescription>().As<DrmDescription>().InstancePerLifetimeScope();
            builder.RegisterType<DroidPlayerFragment>().As<IPlayerContainer>().InstancePerLifetimeScope();

            // With no lifetime given, Autofac's default applies, so every resolve creates a new
            // parser.
            builder.RegisterType<DroidErrorParser>().As<IErrorParser>();
            builder.RegisterType<DroidPlayerLogic>().As<IPlayerLogic>().InstancePerLifetimeScope();
            builder.RegisterType<ExoPlayerViewProvider>().As<IExoPlayerViewProvider>().InstancePerLifetimeScope();
            builder.RegisterType<PlayerMeasurementsCalculator>().As<IPlayerMeasurementsCalculator>().InstancePerLifetimeScope();
            // Keyed by TrackerType, so several ITrackingService implementations can coexist and
            // each is resolved by its key rather than by the interface alone.
            builder.RegisterType<NuragoTrackingService>().Keyed<ITrackingService>(TrackerType.Nurago).InstancePerLifetimeScope();
            builder.RegisterType<YouboraTrackingService>().Keyed<ITrackingService>(TrackerType.Youbora).InstancePerLifetimeScope();

            // Consumers must resolve these state configurations with exactly these string keys,
            // for example "Floating".
            builder.RegisterType<PlayerFloatingStateConfiguration>().Keyed<IPlayerStateConfiguration>("Floating").InstancePerLifetimeScope();
            builder.RegisterType<PlayerFloatingHiddenLeftStateConfiguration>().Keyed<IPlayerStateConfiguration>("FloatingHiddenLeft").InstancePerLifetimeScope();
            builder.RegisterType<PlayerFloatingHiddenRightStateConfiguration>().Keyed<IPlayerStateConfiguration>("FloatingHiddenRight").InstancePerLifetimeScope();
        }

        protected override void RegisterServicesForPhone(ContainerBuilder builder)
        {
            base.RegisterServicesForPhone(builder);

            // The "Fullscreen" key exists only when this phone registration path runs.
            builder.RegisterType<PlayerFullscreenPhoneStateConfiguration>().Keyed<IPlayerStateConfiguration>("Fullscreen").InstancePerLifetimeScope();
        }
    }
}
