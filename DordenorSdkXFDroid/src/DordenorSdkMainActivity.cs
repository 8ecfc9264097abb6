/*
 * Forms activity base: lets the platform add its start-up modules once and passes orientation changes to the screen service.
 */
using System.Linq;
using Android.Content.Res;
using Autofac;
using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.XF.AppStart;
using Dordenor.Sdk.XF.Droid.Infrastructure;
using Dordenor.Sdk.XF.Droid.Services.Implementations;
using Xamarin.Forms.Platform.Android;

namespace Dordenor.Sdk.XF.Droid
{
    public class DordenorSdkMainActivity : FormsAppCompatActivity
    {
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            if (AppContainer.Container == null)
            {
                return;
            }

            using (var scope = AppContainer.Container.BeginLifetimeScope())
            {
                (scope.ResolveOptional<IScreenService>() as DroidScreenService)?.NotifyOrientationChanged(DroidUtils.GetPageOrientation(newConfig));
            }
        }

        protected static void AddPlatformModules(params IStartupModule[] modules)
        {
            foreach (var module in modules.Where(m => BootstrapXF.PlatformModules.All(p => p.GetType() != m.GetType())))
            {
                BootstrapXF.PlatformModules.Add(module);
            }
        }
    }
}
