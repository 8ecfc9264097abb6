// Stand-in for Xamarin.Android.Net (Mono.Android): the Android HTTP handler, here a plain HttpClientHandler.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Java.Net;

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
        protected virtual Task SetupRequest(HttpRequestMessage request, HttpURLConnection conn) => Task.CompletedTask;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            await this.SetupRequest(request, new Connection()).ConfigureAwait(false);
            return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
        }

        sealed class Connection : Javax.Net.Ssl.HttpsURLConnection
        {
        }
    }
}
