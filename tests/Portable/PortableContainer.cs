using System;
using System.Globalization;
using Autofac;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.AppStart;
using Dordenor.Sdk.Portable.Services;
using Xamarin.Essentials;

namespace Jaldavel.Tests.Portable
{
    // Builds the container the way the app's start code does for the portable SDK, with the platform pieces a phone would add.
    public static class PortableContainer
    {
        public static IContainer Build(string language, Action<ContainerBuilder> platform = null)
        {
            var builder = new ContainerBuilder();
            builder.Properties["DeviceIdiom"] = DeviceIdiom.Phone;
            builder.RegisterInstance(new AppSettings { AppName = "PortableTests-" + Guid.NewGuid().ToString("n"), ApiHost = "http://127.0.0.1/", ForceCultureInfoLanguage = language });
            builder.RegisterModule(new DordenorSdkPortableModule());
            builder.RegisterType<TestLocalizationService>().As<ILocalizationService>().SingleInstance();
            platform?.Invoke(builder);
            return builder.Build();
        }

        private class TestLocalizationService : BaseLocalizationService
        {
            public TestLocalizationService(AppSettings appSettings, IRestartAppService restartAppService)
                : base(appSettings, restartAppService)
            {
            }

            public override CultureInfo GetCurrentCultureInfo() => CultureInfo.InvariantCulture;
        }
    }
}
