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
            response.StatusErrorMessage = null;

            if (exceptionType == typeof(UnknownHostException))
            {
                response.StatusCode = RequestStatusCode.ConnectionError;
            }
            else if (exceptionType == typeof(SocketException))
            {
                response.StatusCode = RequestStatusCode.NetworkError;
            }
            else if (exceptionType == typeof(SocketTimeoutException))
            {
                response.StatusCode = RequestStatusCode.TimeoutError;
            }
            else
            {
                response.StatusCode = RequestStatusCode.UnexpectedException;
                response.StatusErrorMessage = base.stringsService.Format("sdk.unhandledException",
                    new { code = (int)RequestStatusCode.UnexpectedException });
            }

            return base.HandleAsync(ex);
        }
    }
}
