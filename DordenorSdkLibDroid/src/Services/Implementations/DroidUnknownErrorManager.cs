/*
 * Maps Java network exceptions from Android HTTP calls to request status codes on the response
 * wrapper, then passes the exception to the shared error manager.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Java.Net;
using System;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidUnknownErrorManager : UnknownErrorManager
    {
        public DroidUnknownErrorManager(ISentryClient sentryClient, IStringsService stringsService):base(sentryClient, stringsService)
        {
        }

        public override Task HandleAsync<TOut>(Exception ex, ApiResponseWrapper<TOut> response)
        {
            var exceptionType = ex.GetType();
            // Cleared first so that only the unexpected case carries a message.
            response.StatusErrorMessage = null;

            // Checks run in order and the first match wins: unknown host gives connection error,
            // socket failure gives network error, socket timeout gives timeout error; anything
            // else is unexpected and gets a formatted message with its numeric code.
            if (typeof(UnknownHostException).IsAssignableFrom(exceptionType))
            {
                response.StatusCode = RequestStatusCode.ConnectionError;
            }
            else if (typeof(SocketException).IsAssignableFrom(exceptionType))
            {
                response.StatusCode = RequestStatusCode.NetworkError;
            }
            else if (typeof(SocketTimeoutException).IsAssignableFrom(exceptionType))
            {
                response.StatusCode = RequestStatusCode.TimeoutError;
            }
            else
            {
                response.StatusCode = RequestStatusCode.UnexpectedException;
                response.StatusErrorMessage = base.stringsService.Format("sdk.unhandledException",
                    new { code = (int)RequestStatusCode.UnexpectedException });
            }

            // The base handler receives only the exception, not the response.
            return base.HandleAsync(ex);
        }
    }
}
