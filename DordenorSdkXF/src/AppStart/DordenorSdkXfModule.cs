/*
 * Registers the Xamarin.Forms layer's services in an Autofac container as a startup module, after
 * the base module's registrations. There are three lifetimes: the navigation service, page names,
 * page cache, page tracker, pages manager and command factories are single instances shared by the
 * whole container. Modal, page and popup navigators, external links, state manager and tile
 * initializer get one instance per lifetime scope. ProxyCommand is created anew on every resolve.
 */
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.Portable.AppStart;
using Dordenor.Sdk.XF.Commands;
using Dordenor.Sdk.XF.Navigation;
using Dordenor.Sdk.XF.Services;
using Dordenor.Sdk.XF.Services.Implementations;
using Dordenor.Sdk.XF.Tiles;

namespace Dordenor.Sdk.XF.AppStart
{
    public class DordenorSdkXfModule : StartupModule
    {
        public override string ModuleName => "DordenorSdkXf";

        protected override void RegisterServices(ContainerBuilder builder)
        {
            // Base registrations come first, so any service registered again below wins, since
            // Autofac resolves the last registration by default.
            base.RegisterServices(builder);

            builder.RegisterType<CommandFactory>().As<ICommandFactory>().SingleInstance();
            builder.RegisterType<ExternalLinksService>().As<IExternalLinksService>().InstancePerLifetimeScope();

            builder.RegisterType<NavigationModals>().As<INavigationModals>().InstancePerLifetimeScope();
            builder.RegisterType<NavigationPages>().As<INavigationPages>().InstancePerLifetimeScope();
            builder.RegisterType<NavigationPopups>().As<INavigationPopups>().InstancePerLifetimeScope();

            builder.RegisterType<NavigationService>().As<INavigationService>().SingleInstance();
            builder.RegisterType<PageNamesManager>().As<IPageNamesManager>().SingleInstance();
            builder.RegisterType<PageCacheProvider>().As<IPageCacheProvider>().SingleInstance();
            builder.RegisterType<PageTrackerService>().As<IPageTrackerService>().SingleInstance();
            // One registration exposed under two interfaces, so both resolve to the same single
            // object and share its state.
            builder.RegisterType<PagesManager>().As<IPagesManager>().As<IInternalPagesManager>().SingleInstance();

            // InstancePerDependency gives a new ProxyCommand each time one is resolved.
            builder.RegisterType<ProxyCommand>().AsSelf().InstancePerDependency();
            builder.RegisterType<ProxyCommandFactory>().As<IProxyCommandFactory>().SingleInstance();

            builder.RegisterType<StatePlatformManagerXf>().As<IStatePlatformManager>().InstancePerLifetimeScope();
            builder.RegisterType<TileModelInitializer>().As<ITileModelInitializer>().InstancePerLifetimeScope();
        }
    }
}
