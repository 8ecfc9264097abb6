/*
 * Registers the Android services of the Forms layer.
 */
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.AppStart;
using Dordenor.Sdk.XF.Droid.Services.Implementations;

namespace Dordenor.Sdk.XF.Droid.AppStart
{
    public class DordenorSdkXfDroidModule : StartupModule
    {
        public override string ModuleName => "DordenorSdkXfDroid";

        protected override void RegisterServices(ContainerBuilder builder)
        {
            base.RegisterServices(builder);

            builder.RegisterType<DroidScreenService>().As<IScreenService>().SingleInstance();
        }
    }
}
