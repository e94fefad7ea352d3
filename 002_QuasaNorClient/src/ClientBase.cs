/*
 * Base for service clients that post JSON requests to a connected device and pass parsed results
 * or errors back through callbacks. The ConnectionSession accepted by ConnectFor sets which device
 * endpoint relative URLs resolve to and which token header is sent, so ConnectFor must succeed
 * before any relative-path request. Every PerformAsync overload ends in the eight-parameter one,
 * which builds the URL and headers, posts through INetworkService and continues on
 * App.UITaskScheduler. There, HandleHttpResponse turns the response into an object or a
 * RequestException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using QuasaNor.Api;
using QuasaNor.Api.Requests;
using Newtonsoft.Json;

namespace QuasaNor.Client
{
    public abstract class ClientBase : IDisposable
    {
        private INetworkService _networkService;
        private IJsonSerializer _jsonSerializer;
        /// <summary>
        /// Null when disconnected, or when the last session passed to ConnectFor had no endpoint
        /// named after this client; IsAvailable, BaseUrl and relative URLs all depend on it.
        /// </summary>
        private ConnectionSession _currentDevice;

        /// <summary>
        /// Lowercased, this must equal an endpoint Name in the session's ServiceInfo exactly, so
        /// endpoint names are matched case-sensitively.
        /// </summary>
        public abstract string ServiceName { get; }

        protected ClientBase(INetworkService networkService, IJsonSerializer jsonSerializer)
        {
            _networkService = networkService;
            _jsonSerializer = jsonSerializer;
        }

        /// <summary>
        /// These three overloads pass null for whichever of the token and extra headers they lack.
        /// </summary>
        protected Task PerformAsync(string url, HttpMethod method, object request, Type typeOfResponse, Action<object, HttpResponseMessage> success, Action<Exception, HttpResponseMessage> error)
        {
            return PerformAsync(url, method, request, typeOfResponse, success, error, null, null);
        }

        protected Task PerformAsync(string url, HttpMethod method, object request, Type typeOfResponse, Action<object, HttpResponseMessage> success, Action<Exception, HttpResponseMessage> error, List<KeyValuePair<string, string>> additionalHeaders)
        {
            return PerformAsync(url, method, request, typeOfResponse, success, error, null, additionalHeaders);
        }

        protected Task PerformAsync(string url, HttpMethod method, object request, Type typeOfResponse, Action<object, HttpResponseMessage> success, Action<Exception, HttpResponseMessage> error, CancellationToken? token)
        {
            return PerformAsync(url, method, request, typeOfResponse, success, error, token, null);
        }

        protected Task PerformAsync(string url, HttpMethod method, object request, Type typeOfResponse, Action<object, HttpResponseMessage> success, Action<Exception, HttpResponseMessage> error, CancellationToken? token, List<KeyValuePair<string, string>> additionalHeaders)
        {
            if (!url.StartsWith("http"))
            {
                if (_currentDevice == null)
                {
                    throw new Exception("You can't post to a partial path when not connected to a device.");
                }

                // The endpoint is the one ConnectFor accepted, named ServiceName.ToLower().
                var endpoint = _currentDevice.ServiceInfo.Endpoints.First(x => x.Name == ServiceName.ToLower());

                url =
                    (endpoint.SupportsHttps ? "https://" : "http://") +
                    _currentDevice.ServiceInfo.IPAddress + ":" + endpoint.Port + url;
            }

            var headers = new Dictionary<string, string>();
            // The token header is added only when the session holds a non-empty token.
            if (_currentDevice != null && !string.IsNullOrEmpty(_currentDevice.AuthenticationToken))
            {
                headers.Add("token", _currentDevice.AuthenticationToken);
            }
            if (additionalHeaders != null)
            {
                foreach (var item in additionalHeaders)
                {
                    // Dictionary.Add throws ArgumentException when an additional header repeats a
                    // key, including "token" when the session token was already added.
                    headers.Add(item.Key, item.Value);
                }
            }

            // Any other method reaches the NotSupportedException below synchronously, before a
            // task exists.
            if (method == HttpMethod.Post)
            {
                var postTask = _networkService.PostJsonAsync(url, request, headers, token);
                // A canceled request invokes neither callback, so callers see cancellation only
                // through the returned task.
                return postTask.ContinueWith(task =>
                {
                    try
                    {
                        if (!task.IsCanceled)
                        {
                            if (task.IsFaulted)
                            {
                                // Only the first inner exception's message is surfaced, and no
                                // response is passed to the error callback.
                                error(new RequestException(task.Exception.InnerExceptions[0].Message, task.Exception.InnerExceptions[0]), null);
                            }
                            else
                            {
                                // If HandleHttpResponse or the success callback throws, the catch
                                // below hands that exception to error along with the response.
                                success(HandleHttpResponse(task.Result, typeOfResponse), task.Result);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        error(e, task.Result);
                    }
                    finally
                    {
                        // The response is disposed after the callbacks return, so a callback that
                        // keeps the HttpResponseMessage cannot read it later.
                        if (!task.IsCanceled && !task.IsFaulted && task.Result != null)
                        {
                            task.Result.Dispose();
                        }
                    }
                }, App.UITaskScheduler);
            }

            throw new NotSupportedException("Only POST is supported right now.");
        }

        /// <summary>
        /// These adapters drop the HttpResponseMessage argument and let callers pass null for
        /// either callback.
        /// </summary>
        protected Task PerformAsync(string url, HttpMethod method, object request, Type typeofResponse, Action<object> success, Action<Exception> error)
        {
            return PerformAsync(url, method, request, typeofResponse, (o, r) => { if (success != null) success(o); }, (e, r) => { if (error != null) error(e); });
        }

        protected Task PerformAsync(string url, HttpMethod method, object request, Type typeofResponse, Action<object> success, Action<Exception> error, CancellationToken? token)
        {
            return PerformAsync(url, method, request, typeofResponse, (o, r) => { if (success != null) success(o); }, (e, r) => { if (error != null) error(e); }, token);
        }

        public bool IsAvailable
        {
            get { return _currentDevice != null; }
        }

        /// <summary>
        /// Gives the same scheme, host and port as relative URLs, without a path; throws when no
        /// session is held.
        /// </summary>
        public string BaseUrl
        {
            get
            {
                if (_currentDevice == null)
                {
                    throw new Exception("You aren't connected to a device.");
                }

                return
                    (_currentDevice.ServiceInfo.Endpoints.First(x => x.Name == ServiceName.ToLower()).SupportsHttps ? "https://" : "http://") +
                    _currentDevice.ServiceInfo.IPAddress + ":" + _currentDevice.ServiceInfo.Endpoints.First(x => x.Name == ServiceName.ToLower()).Port;
            }
        }

        public ConnectionSession ConnectionSession
        {
            get { return _currentDevice; }
        }

        /// <summary>
        /// Passing null, or a session without a matching endpoint, silently clears the connection;
        /// check IsAvailable afterwards to see whether it was accepted.
        /// </summary>
        public void ConnectFor(ConnectionSession connectionSession)
        {
            if (connectionSession == null)
            {
                _currentDevice = null;
                return;
            }

            if (connectionSession.ServiceInfo.Endpoints.Any(x => x.Name == ServiceName.ToLower()))
            {
                _currentDevice = connectionSession;
                return;
            }

            _currentDevice = null;
        }

        /// <summary>
        /// Afterwards IsAvailable is false and relative-path requests throw.
        /// </summary>
        public void Dispose()
        {
            _currentDevice = null;
            _jsonSerializer = null;
            _networkService = null;
        }

        /// <summary>
        /// Reads the body synchronously; a success status is deserialized into the expected type
        /// with the injected serializer, and every other status ends in a RequestException carrying
        /// the reason, status code and raw body.
        /// </summary>
        private object HandleHttpResponse(HttpResponseMessage response, Type responseTypeExpected)
        {
            if (response.IsSuccessStatusCode)
            {
                return _jsonSerializer.Deserialize(response.Content.ReadAsStringAsync().Result, responseTypeExpected);
            }

            var content = response.Content.ReadAsStringAsync().Result;
            var reason = response.ReasonPhrase;

            // For 401 the body is parsed as UnauthorizedResponse; a non-empty ErrorMessage gives
            // "Unauthorized: " plus that message, and an empty message or an unparseable body
            // gives plain "Unauthorized".
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                try
                {
                    var unauthorizedResponse = JsonConvert.DeserializeObject(content, typeof(UnauthorizedResponse)) as UnauthorizedResponse;
                    if (unauthorizedResponse != null && !string.IsNullOrEmpty(unauthorizedResponse.ErrorMessage))
                    {
                        reason = "Unauthorized: " + unauthorizedResponse.ErrorMessage;
                    }
                    else
                    {
                        reason = "Unauthorized";
                    }
                }
                catch (Exception)
                {
                    reason = "Unauthorized";
                }
            }

            // Statuses other than 401 keep the server's ReasonPhrase, such as "Not Found" for 404.
            throw new RequestException(reason, response.StatusCode, content);
        }
    }
}
