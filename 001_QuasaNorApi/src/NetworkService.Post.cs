/*
 * Posting half of the partial NetworkService. It serializes request objects to JSON with the
 * injected serializer and sends them through a new HttpClient from GetClient. Only the async
 * methods reach the network: the synchronous Post throws NotSupportedException, and PostJson ends
 * by calling it. A cancellation token is passed on only when one is supplied.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using QuasaNor.Api;
using Noodle;

namespace QuasaNor.Api
{
    public partial class NetworkService : INetworkService
    {
        /// <summary>
        /// Injected through the container and used to turn request objects into JSON text.
        /// </summary>
        private readonly IJsonSerializer _jsonSerializer;

        public NetworkService(IJsonSerializer jsonSerializer)
        {
            _jsonSerializer = jsonSerializer;
        }

        public HttpResponseMessage Post(string url, HttpContent httpContent)
        {
            throw new NotSupportedException("You async methods!");
        }

        public Task<HttpResponseMessage> PostAsync(string url, HttpContent httpContent, CancellationToken? cancellationToken = null)
        {
            // GetClient builds a new client and native handler on every call, so no client is
            // shared between posts.
            var client = GetClient();
            return cancellationToken == null ? 
                client.PostAsync(new Uri(url), httpContent) : 
                client.PostAsync(new Uri(url), httpContent, cancellationToken.Value);
        }

        public HttpResponseMessage PostJson(string url, object jsonData, IDictionary<string, string> additionalHeaders)
        {
            // The body is UTF-8 JSON with content type application/json.
            var httpContent = new StringContent(_jsonSerializer.Serialize(jsonData), Encoding.UTF8, "application/json");

            if (additionalHeaders != null)
            {
                foreach (var header in additionalHeaders)
                {
                    // Extra headers are added to the content, not to the request; a null
                    // dictionary adds none.
                    httpContent.Headers.Add(header.Key, header.Value);
                }
            }

            return Post(url, httpContent);
        }

        public Task<HttpResponseMessage> PostJsonAsync(string url, object jsonData, IDictionary<string, string> additionalHeaders, CancellationToken? cancellationToken = null)
        {
            var httpContent = new StringContent(_jsonSerializer.Serialize(jsonData), Encoding.UTF8, "application/json");

            if (additionalHeaders != null)
            {
                foreach (var header in additionalHeaders)
                {
                    httpContent.Headers.Add(header.Key, header.Value);
                }
            }

            // A null token picks the overload without a token; otherwise the token's value is
            // passed through.
            return cancellationToken == null
                ? PostAsync(url, httpContent)
                : PostAsync(url, httpContent, cancellationToken.Value);
        }
    }
}
