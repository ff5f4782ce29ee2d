// Stand-in of Xamarin.Android.Net.AndroidClientHandler: opens a stand-in connection, lets SetupRequest
// adjust it, then sends through the ordinary HttpClientHandler.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Java.Net;
using Javax.Net.Ssl;

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            HttpURLConnection conn = request.RequestUri.Scheme == "https" ? new HttpsURLConnection() : new HttpURLConnection();
            await SetupRequest(request, conn);
            return await base.SendAsync(request, cancellationToken);
        }

        protected virtual Task SetupRequest(HttpRequestMessage request, HttpURLConnection conn) => Task.CompletedTask;
    }
}
