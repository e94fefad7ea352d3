/*
 * The other half of the partial NetworkService. It supplies the HttpClient factory used by the
 * post methods, plus a helper that returns an HttpWebResponse even when the server answers with an
 * error status.
 */
using System.Net;
using System.Net.Http;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Text.Format;
using QuasaNor.Api;
using Newtonsoft.Json;
using Noodle;
using Noodle.Engine;

namespace QuasaNor.Api
{
    /// <summary>
    /// Uses ModernHttpClient in place of HttpWebRequest.
    /// </summary>
    public partial class NetworkService : INetworkService
    {
        private HttpWebResponse GetRawResponse(HttpWebRequest request)
        {
            HttpWebResponse response;

            try
            {
                response = (HttpWebResponse) request.GetResponse();
            }
            catch (WebException ex)
            {
                // An HTTP error status raises WebException. Its attached response is returned so
                // the caller can read the status and body; failures with no response are rethrown.
                if (ex.Response is HttpWebResponse)
                {
                    return ex.Response as HttpWebResponse;
                }

                throw;
            }

            return response;
        }

        private HttpClient GetClient()
        {
            var nativeHandler = new ModernHttpClient.NativeMessageHandler();

            var client = new HttpClient(nativeHandler);
            // Every client asks for JSON responses through the Accept header.
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

            return client;
        }
    }
}
