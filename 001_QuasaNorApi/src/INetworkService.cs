/*
 * Abstracts HTTP POST requests, in blocking and task-based forms, sending either raw HttpContent
 * or an object to be sent as JSON.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace QuasaNor.Api
{
    public interface INetworkService
    {
        HttpResponseMessage Post(string url, HttpContent httpContent);

        /// <summary>
        /// The cancellation token is optional and nullable, so callers can leave it out entirely.
        /// </summary>
        Task<HttpResponseMessage> PostAsync(string url, HttpContent httpContent, CancellationToken? cancellationToken = null);

        /// <summary>
        /// The JSON variants take extra request headers as name-to-value pairs alongside the
        /// payload.
        /// </summary>
        HttpResponseMessage PostJson(string url, object jsonData, IDictionary<string, string> additionalHeaders);

        Task<HttpResponseMessage> PostJsonAsync(string url, object jsonData, IDictionary<string, string> additionalHeaders, CancellationToken? cancellationToken = null);
    }
}
