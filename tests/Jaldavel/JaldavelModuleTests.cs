/*
 * App module of 009: its registrations win over the SDK's, the Collection page opens in the recommended layout, and
 * the Polish sdk strings ship in the app.
 */
using Autofac;
using Belberel.Sdk.Lib.Droid.AppStart;
using Belberel.Sdk.Portable.AppStart;
using Belberel.Sdk.XF.AppStart;
using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Lib.Droid.AppStart;
using Dordenor.Sdk.XF.AppStart;
using DordenorGo.Sdk.Abstractions.Models;
using DordenorGo.Sdk.XF.AppStart;
using DordenorGo.Sdk.XF.Pages;
using DordenorGo.Sdk.XF.Services.Implementations;
using Jaldavel.Mobile;
using Jaldavel.Mobile.AppStart;
using Jaldavel.Mobile.Services;
using Jaldavel.Tests.Portable;
using Xunit;

namespace Jaldavel.Tests.Jaldavel
{
    public class JaldavelModuleTests
    {
        private static IContainer BuildAppContainer()
        {
            return PortableContainer.Build("pl", b =>
            {
                b.RegisterInstance(new JaldavelAppSettings()).As<AppSettings>();
                b.RegisterModule(new DordenorSdkXfModule());
                b.RegisterModule(new BelberelSdkPortableModule());
                b.RegisterModule(new BelberelSdkXfModule());
                b.RegisterModule(new DordenorSdkLibDroidModule());
                b.RegisterModule(new BelberelSdkLibDroidModule());
                b.RegisterModule(new IgoSdkModule());
                b.RegisterModule(new JaldavelModule());
            });
        }

        [Fact]
        public void CollectionPageOpensFirstWithRecommendedVodLayout()
        {
            using (var scope = BuildAppContainer().BeginLifetimeScope())
            {
                var pagesConfiguration = scope.Resolve<FormsPagesConfigurationManager>();

                Assert.IsType<JaldavelPagesConfigurationManager>(pagesConfiguration);
                Assert.Equal("Collection", pagesConfiguration.FirstPageType);
                var (pageType, parameter) = pagesConfiguration.PageTypesMap["Collection"];
                Assert.Equal(typeof(CollectionPage), pageType);
                Assert.Equal("recommended-vod-asset", Assert.IsType<VodsPageParameters>(parameter).LayoutKind);
            }
        }

        [Fact]
        public void AppStartActionsAndBootstrapManagerReplaceTheSdkOnes()
        {
            using (var scope = BuildAppContainer().BeginLifetimeScope())
            {
                var startActions = scope.Resolve<IStartActions>();

                Assert.IsType<JaldavelStartActions>(startActions);
                Assert.Same(startActions, scope.Resolve<IBootstrapData>());
                Assert.IsType<JaldavelBootstrapConfigurationManager>(scope.Resolve<IBootstrapConfigurationManager>());
            }
        }

        [Fact]
        public void SdkStringsAreRegisteredFromTheAppInPolish()
        {
            using (var scope = BuildAppContainer().BeginLifetimeScope())
            {
                var strings = scope.Resolve<IStringsService>();
                var module = new JaldavelModule();
                var definition = module.StringFilesDefinitions[0];
                strings.RegisterStrings(definition.RegisterKey, typeof(JaldavelModule).Assembly, "pl", definition.AssemblyPathToStringsDir);

                Assert.Equal("Zarejestrowane urządzenia: 2 z 5.", strings.Format("sdk.registeredDevices", new { devicesCount = 2, devicesLimit = 5 }));
            }
        }
    }
}
