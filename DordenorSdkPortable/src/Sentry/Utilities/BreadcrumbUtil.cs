/*
 * Passes a breadcrumb to the ISentryClient resolved from the app container. The one-argument
 * overload drops the breadcrumb when no container exists and swallows any failure. The overload
 * taking a scope lets exceptions propagate.
 */
using System;
using Autofac;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Sdk.Portable.Services;

namespace Dordenor.Sdk.Portable.Sentry.Utilities
{
    public static class BreadcrumbUtil
    {
        public static void LogBreadcrumb(Breadcrumb breadcrumb)
        {
            if (AppContainer.Container == null)
            {
                return;
            }

            try
            {
                // A fresh lifetime scope is disposed right after the call.
                using (var scope = AppContainer.Container.BeginLifetimeScope())
                {
                    BreadcrumbUtil.LogBreadcrumb(breadcrumb, scope);
                }
            }
            catch (Exception)
            {
                // intentional lack of implementation
            }
        }

        public static void LogBreadcrumb(Breadcrumb breadcrumb, IComponentContext scope)
        {
            scope.Resolve<ISentryClient>().AddTrail(breadcrumb);
        }
    }
}
