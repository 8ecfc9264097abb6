/*
 * Reports unexpected exceptions to the Sentry client as Error-level events. The generic overload
 * first marks the API response as an SDK unhandled exception with a localized message, then
 * reports.
 */
using System;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Sentry.Data;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class UnknownErrorManager : IUnknownErrorManager
    {
        protected readonly IStringsService stringsService;
        protected readonly ISentryClient sentryClient;

        public UnknownErrorManager(ISentryClient sentryClient)
        {
            this.sentryClient = sentryClient;
        }

        public UnknownErrorManager(ISentryClient sentryClient, IStringsService stringsService)
        {
            this.sentryClient = sentryClient;
            this.stringsService = stringsService;
        }

        public virtual async Task HandleAsync(Exception ex)
        {
            await this.sentryClient.CaptureAsync(new SentryEvent(ex, ErrorLevel.Error));
        }

        public virtual Task HandleAsync<TOut>(Exception ex, ApiResponseWrapper<TOut> response) where TOut: Dordenor.Common.ServiceResponse
        {
            // The response is changed before reporting, so it already carries the error status
            // even if the capture fails.
            response.StatusCode = RequestStatusCode.SdkUnhandledException;
            // Needs the instance built with the strings service, because the one-argument
            // constructor leaves stringsService null.
            response.StatusErrorMessage = this.stringsService.Format("sdk.unhandledException", new { StatusCode = (int)RequestStatusCode.SdkUnhandledException });
            return this.HandleAsync(ex);
        }
    }
}
