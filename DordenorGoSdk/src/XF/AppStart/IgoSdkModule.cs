/*
 * Startup module of the DordenorGo layer: its bootstrap manager, start actions, page configuration (the Collection
 * page first, for guests and users alike), start-up pages, metadata service and deep link navigation. Its profiles and
 * pages are found by name.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.AppStart;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using DordenorGo.Sdk.Abstractions.Infrastructure;
using DordenorGo.Sdk.Abstractions.Models;
using DordenorGo.Sdk.Abstractions.Services;
using DordenorGo.Sdk.Portable.Services.Implementations;
using DordenorGo.Sdk.Portable.Utils;
using DordenorGo.Sdk.XF.Data;
using DordenorGo.Sdk.XF.Pages;
using DordenorGo.Sdk.XF.Services.Implementations;

namespace DordenorGo.Sdk.XF.AppStart
{
    public class IgoSdkModule : StartupModule
    {
        public override string ModuleName => "DordenorGo";

        protected override void RegisterServices(ContainerBuilder builder)
        {
            base.RegisterServices(builder);

            builder.RegisterType<IgoBootstrapConfigurationManager>()
                .As<IBootstrapConfigurationManager>()
                .InstancePerLifetimeScope();

            builder.RegisterType<IgoStartActions>()
                .As<IStartActions>()
                .As<IBootstrapData>()
                .SingleInstance();

            builder.RegisterType<StartupPagesManager>()
                .As<IStartupPagesManager>()
                .SingleInstance();

            builder.RegisterInstance(new PlayerConfig { AssetPageKey = "Asset" });

            builder.RegisterType<MetadataService>()
                .As<IMetadataService>()
                .SingleInstance();

            builder.RegisterType<FormsPagesConfigurationManager>()
                .AsSelf()
                .InstancePerLifetimeScope();

            builder.RegisterType<DeepLinkNavigationService>()
                .As<IDeepLinkNavigationService>()
                .InstancePerLifetimeScope();

            var pagesConfig = new PagesConfig("Collection", new Dictionary<string, (Type PageType, object Parameter)>
            {
                ["Collection"] = (typeof(CollectionPage), new VodsPageParameters("Collection")
                {
                    LayoutKind = AssetLayoutUtil.GetLayoutKind(AssetLayoutUtil.VodAsset)
                })
            });
            builder.RegisterInstance(pagesConfig)
                .Keyed<IPagesConfig>("Guest")
                .Keyed<IPagesConfig>("User");
        }
    }
}
