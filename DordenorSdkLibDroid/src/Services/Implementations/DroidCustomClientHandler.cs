/*
 * HttpClient handler that installs a custom SSL socket factory on every HTTPS connection before
 * the base class prepares the request.
 */
using Dordenor.Sdk.Lib.Droid.Infrastructure;
using Javax.Net.Ssl;
using System.Net.Http;
using System.Net.Security;
using System.Threading.Tasks;
using Xamarin.Android.Net;
using Java.Net;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidCustomClientHandler : AndroidClientHandler
    {
        /// <summary>
        /// One factory instance is shared by all requests sent through this handler.
        /// </summary>
        CustomTlsSSLSocketFactory customTlsSSLSocketFactory = new CustomTlsSSLSocketFactory();

        protected override Task SetupRequest(HttpRequestMessage request, HttpURLConnection conn)
        {
            if (conn is HttpsURLConnection)
            {
                ((HttpsURLConnection)conn).SSLSocketFactory = customTlsSSLSocketFactory;
            }
            return base.SetupRequest(request, conn);
        }
    }
}
