/*
 * HTTP message handler that, before the base setup of each request, puts a custom TLS socket
 * factory on HTTPS connections on Android versions older than Lollipop; newer versions and plain
 * HTTP keep the defaults.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Android.OS;
using Dordenor.Sdk.Lib.Droid.Infrastructure;
using Java.Net;
using Javax.Net.Ssl;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidCustomClientHandler : Xamarin.Android.Net.AndroidClientHandler
    {
        private CustomTlsSSLSocketFactory customTlsSSLSocketFactory = new CustomTlsSSLSocketFactory();

        protected override Task SetupRequest(HttpRequestMessage request, HttpURLConnection conn)
        {
            if (conn is HttpsURLConnection && Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                ((HttpsURLConnection)conn).SSLSocketFactory = customTlsSSLSocketFactory;
            }

            return base.SetupRequest(request, conn);
        }
    }
}
