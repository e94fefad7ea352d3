/*
 * Tests the API client's network layer: a JSON POST against a local HTTP listener, refusal of a
 * TLS server whose certificate is self-signed, and a discovery record passed through the
 * serializer helpers and back. Each network test runs its server side on a background task, drives
 * NetworkService from the test thread, then awaits the server task so that any server-side
 * exception fails the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using QuasaNor.Api;
using QuasaNor.Api.Network;
using Xunit;

namespace MelvaNor.Tests
{
    public class ApiTests
    {
        [Fact]
        public async Task PostJsonAsync_sends_the_body_and_headers_and_returns_the_answer()
        {
            // HttpListener needs a concrete port in its prefix and cannot bind port 0, so a free
            // port is found first.
            var port = FreePort();
            using var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // The server replies with the body, the "token" header and the HTTP method joined by
            // '|', so one string comparison checks all three.
            var served = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var answer = Encoding.UTF8.GetBytes(body + "|" + context.Request.Headers["token"] + "|" + context.Request.HttpMethod);
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            });

            var service = new NetworkService(new JsonSerializer());
            var response = await service.PostJsonAsync("http://127.0.0.1:" + port + "/version", new { CaseId = "7" },
                new Dictionary<string, string> { { "token", "abc" } });
            // Awaiting the server task here rethrows anything that failed on the server side.
            await served;

            Assert.True(response.IsSuccessStatusCode);
            // The expected text is the compact JSON of the anonymous object, then the header
            // value, then the method.
            Assert.Equal("{\"CaseId\":\"7\"}|abc|POST", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task A_recorder_whose_certificate_is_not_trusted_is_refused()
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            // The validity window runs from a day before to a day after now, so the only thing the
            // client can refuse is the untrusted self-signed issuer.
            using var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            // Port 0 lets the system choose the port, which is read back from LocalEndpoint when
            // the URL is built.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var served = Task.Run(async () =>
            {
                using var tcp = await listener.AcceptTcpClientAsync();
                using var ssl = new SslStream(tcp.GetStream());
                await ssl.AuthenticateAsServerAsync(certificate);
                var requestLine = await new StreamReader(ssl).ReadLineAsync();
                // A minimal valid HTTP reply is written so that, if a request ever got through,
                // the client would complete rather than hang.
                await ssl.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\n\r\n{}"));
                return requestLine;
            });

            var service = new NetworkService(new JsonSerializer());
            var url = "https://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/version";
            await Assert.ThrowsAsync<HttpRequestException>(() => service.PostJsonAsync(url, new { }, new Dictionary<string, string>()));
            // Under TLS 1.3 the server's side of the handshake may end before the client refuses
            // the certificate; either way no request reaches the server.
            Assert.Null(await served.ContinueWith(t => t.IsFaulted ? null : t.Result));
            listener.Stop();
        }

        [Fact]
        public void Discovery_datagrams_keep_text_that_is_not_ASCII()
        {
            var info = new ServiceInfo { IPAddress = "127.0.0.2" };
            info.Endpoints.Add(new ServiceEndpoint { Name = "core", DisplayName = "Salle d'opération 5" });

            // The accented display name must survive SerializeObject and DeserializeObject
            // unchanged, so text outside ASCII is not lost on the way.
            var read = (ServiceInfo)Helpers.DeserializeObject(Helpers.SerializeObject(info, typeof(ServiceInfo)), typeof(ServiceInfo));

            Assert.Equal("Salle d'opération 5", read.Endpoints[0].DisplayName);
        }

        /// <summary>
        /// Binds port 0, reads the port the system assigned, then stops, leaving the port unbound
        /// for the caller. It is internal so other test classes can use it.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
