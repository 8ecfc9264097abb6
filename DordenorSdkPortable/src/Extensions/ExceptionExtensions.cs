/*
 * Reports exceptions to Sentry, either synchronously or asynchronously, through an ISentryClient
 * resolved from the app container in a short-lived lifetime scope. Both paths first force a
 * garbage collection for Fatal events, which is the default level. They then build a SentryEvent
 * from the exception and its level. Reporting is best effort: with no container nothing is sent,
 * and any failure while resolving or capturing is swallowed, so the caller's own error handling is
 * not disturbed.
 */
using Autofac;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Sdk.Portable.Services;
using System;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Portable.Extensions
{
    public static class ExceptionExtensions
    {
        public static void SendToSentry(this Exception ex, ErrorLevel errorLevel = ErrorLevel.Fatal)
        {
            ClearGC(errorLevel);
            if (AppContainer.Container != null)
            {
                using (var scope = AppContainer.Container.BeginLifetimeScope())
                {
                    try
                    {
                        scope.Resolve<ISentryClient>().Capture(new SentryEvent(ex, errorLevel));
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                }
            }
        }

        public static async Task SendToSentryAsync(this Exception ex, ErrorLevel errorLevel = ErrorLevel.Fatal)
        {
            ClearGC(errorLevel);
            if (AppContainer.Container != null)
            {
                using (var scope = AppContainer.Container.BeginLifetimeScope())
                {
                    try
                    {
                        // ConfigureAwait(false) means the continuation does not need the caller's
                        // synchronization context.
                        await scope.Resolve<ISentryClient>().CaptureAsync(new SentryEvent(ex, errorLevel))
                            .ConfigureAwait(false);
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                }
            }
        }

        private static void ClearGC(ErrorLevel errorLevel)
        {
            try
            {
                // Only Fatal triggers a collection; Warning and the other levels skip it.
                if (errorLevel == ErrorLevel.Fatal)
                {
                    GC.Collect();
                }
            }
            catch (Exception) { }
        }
    }
}
