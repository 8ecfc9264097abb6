/*
 * Registers this Android Xamarin.Forms layer's service implementations and player events with
 * Autofac through a StartupModule subclass. RegisterServices binds service interfaces and the
 * window-focus event, and RegisterServicesForPhone adds further player events. Events are keyed by
 * a string, so consumers resolve an IPlayerEvent by name. Every registration is
 * InstancePerLifetimeScope, giving one shared instance per lifetime scope.
 */
using Autofac;
using Dordenor.Sdk.Portable.AppStart;
using Dordenor.Sdk.XF.Droid.Services;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Lib.Droid.Infrastructure;
using Belberel.Sdk.XF.Droid.Infrastructure;
using Belberel.Sdk.XF.Droid.PlayerEventActions;
using Belberel.Sdk.XF.Droid.Services.Implementations;

namespace Belberel.Sdk.XF.Droid.AppStart
{
	public class BelberelSdkXfDroidModule : StartupModule
	{
		public override string ModuleName => "BelberelSdkXfDroid";

		protected override void RegisterServices(ContainerBuilder builder)
		{
			// The base registrations go first; in Autofac the last registration for a service
			// becomes its default, so these bindings take precedence over any base binding of the
			// same interface.
			base.RegisterServices(builder);

			builder.RegisterType<CastNavigationPageService>().As<INavigationPageService>().InstancePerLifetimeScope();
			// A single DeviceMeasurementsProvider per scope answers both measurement interfaces.
			builder.RegisterType<DeviceMeasurementsProvider>().As<IDeviceMeasurementsProvider>().As<XF.Services.IDeviceXFMeasurementsProvider>().InstancePerLifetimeScope();
			builder.RegisterType<PlayerLayerProvider>().As<IPlayerLayerProvider>().InstancePerLifetimeScope();
			builder.RegisterType<DroidPlayerViewLayer>().As<IDroidPlayerViewLayer>().InstancePerLifetimeScope();

			// The key must match the name used at resolution time; a keyed resolve for an
			// unregistered key fails.
			builder.RegisterType<WindowFocusChangedEvent>().Keyed<IPlayerEvent>("WindowFocusChanged").InstancePerLifetimeScope();
		}

		protected override void RegisterServicesForPhone(ContainerBuilder builder)
		{
			base.RegisterServicesForPhone(builder);

			builder.RegisterType<OnAppResumedPhoneEvent>().Keyed<IPlayerEvent>("OnAppResumed").InstancePerLifetimeScope();
			// Qualified with the XF namespace to take this event from the shared XF layer rather
			// than the imported Droid event namespace.
			builder.RegisterType<XF.PlayerEventActions.OnOrientationChangePhoneEvent>().Keyed<IPlayerEvent>("OnOrientationChange").InstancePerLifetimeScope();
			builder.RegisterType<TransformToFloatingCommandPhoneEvent>().Keyed<IPlayerEvent>("TransformToFloatingCommand").InstancePerLifetimeScope();
			builder.RegisterType<TransformToFullscreenCommandDroidPhoneEvent>().Keyed<IPlayerEvent>("TransformToFullscreenCommand").InstancePerLifetimeScope();
			builder.RegisterType<TransformToWindowedModeCommandDroidPhoneEvent>().Keyed<IPlayerEvent>("TransformToWindowedModeCommand").InstancePerLifetimeScope();
		}
	}
}
