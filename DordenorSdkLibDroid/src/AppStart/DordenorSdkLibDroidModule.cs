/*
 * Registers the Android implementations of the SDK's platform services with the Autofac container,
 * layered on the registrations that the StartupModule base makes. Each service is bound either as
 * a single shared instance or as one instance per lifetime scope. The HTTP handler and the restart
 * service are the only registrations that depend on runtime state.
 */
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Lib.Droid.Services;
using Dordenor.Sdk.Lib.Droid.Services.Implementations;
using Dordenor.Sdk.Portable.AppStart;
using Dordenor.Sdk.Portable.Services;
using Plugin.CurrentActivity;

namespace Dordenor.Sdk.Lib.Droid.AppStart
{
    public class DordenorSdkLibDroidModule : StartupModule
    {
        public override string ModuleName => "DordenorSdkLibDroid";

        protected override void RegisterServices(ContainerBuilder builder)
        {
            // The base registrations run first, so that for any shared service type Autofac's
            // default of the last registration winning lets the Android bindings below take
            // effect.
            base.RegisterServices(builder);

            builder.RegisterType<DroidAlertService>().As<IAlertService>().InstancePerLifetimeScope();
            // The custom HttpClientHandler is registered only on devices older than Lollipop (API
            // 21); newer devices get no handler binding from this module.
            if ((int) global::Android.OS.Build.VERSION.SdkInt < (int) global::Android.OS.BuildVersionCodes.Lollipop)
                builder.RegisterType<DroidCustomClientHandler>().As<System.Net.Http.HttpClientHandler>().SingleInstance();

            // SingleInstance keeps one object for the whole container, while
            // InstancePerLifetimeScope creates a new one for each scope.
            builder.RegisterType<DroidDeviceInfo>().As<IDeviceInfo>().SingleInstance();
            builder.RegisterType<DroidDevicePlatform>().As<IDevicePlatform>().InstancePerLifetimeScope();
            builder.RegisterType<DroidKeyboardService>().As<IKeyboardService>().InstancePerLifetimeScope();
            builder.RegisterType<DroidLocalizationService>().As<ILocalizationService>().SingleInstance();
            builder.RegisterType<DroidMetricsService>().As<IMetricsService>().SingleInstance();
            builder.RegisterType<DroidScreenDimensionsService>().As<IScreenDimensionsService>().InstancePerLifetimeScope();
            builder.RegisterType<DroidSqLiteService>().As<ISqLiteService>().InstancePerLifetimeScope();
            builder.RegisterType<DroidStatusBarService>().As<IStatusBarService>().InstancePerLifetimeScope();
            builder.RegisterType<DroidSystemService>().As<ISystemService>().InstancePerLifetimeScope();
            builder.RegisterType<DroidThreadService>().As<IThreadService>().InstancePerLifetimeScope();
            builder.RegisterType<DroidToastService>().As<IToastService>().SingleInstance();
            builder.RegisterType<DroidUnknownErrorManager>().As<IUnknownErrorManager>().InstancePerLifetimeScope();
            builder.RegisterType<DroidUtilsService>().As<IDroidUtilsService>().InstancePerLifetimeScope();
            // The lambda runs on each resolve, so it reads whichever activity is current at that
            // moment, and the type is null when there is none.
            builder.Register(c => new DroidRestartAppService(CrossCurrentActivity.Current.Activity?.GetType(), c.Resolve<ISystemService>()))
                   .As<IRestartAppService>().InstancePerLifetimeScope();
        }
    }
}
