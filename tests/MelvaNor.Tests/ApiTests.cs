using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using QuasaNor.Api;
using Xunit;

namespace MelvaNor.Tests
{
    public class ApiTests
    {
        [Fact]
        public async Task PostJsonAsync_sends_the_body_and_headers_and_returns_the_answer()
        {
            var port = FreePort();
            using var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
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
            await served;

            Assert.True(response.IsSuccessStatusCode);
            Assert.Equal("{\"CaseId\":\"7\"}|abc|POST", await response.Content.ReadAsStringAsync());
        }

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
