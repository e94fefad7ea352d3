// Stand-in for ModernHttpClient's NativeMessageHandler (served by no registry): a plain
// HttpClientHandler that, as on a phone, reports a refused connection as a Java.Net.ConnectException.
// The Android stand-in's host waits for requests under way (Android.Host.BackgroundWork).
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            try
            {
                using (Android.Host.BackgroundWork.Begin())
                    return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }
            catch (HttpRequestException ex) when (ex.InnerException is SocketException)
            {
                throw new Java.Net.ConnectException(ex.Message);
            }
        }
    }
}
