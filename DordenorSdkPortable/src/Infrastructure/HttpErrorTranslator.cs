using Dordenor.Sdk.Abstractions.Services;
using System.Net;

namespace Dordenor.Sdk.Portable.Infrastructure
{
    /// <summary>
    /// Helps to find msg by <see cref="HttpStatusCode"/>.
    /// </summary>
    public static class HttpErrorTranslator
    {
        /// <summary>
        /// Gets msg using <see cref="HttpStatusCode"/>.
        /// </summary>
        /// <param name="httpCode">HTTP status code</param>
        /// <returns>Error message according to the <see cref="HttpStatusCode"/></returns>
        public static string GetErrorMsgForHttpCode(HttpStatusCode httpCode, IStringsService stringsService)
        {
            var resourceName = string.Format("sdk.http{0}", (int)httpCode);
            return stringsService.Format(resourceName);
        }
    }
}
