// Stands in for the recorder device: its HTTP services (core, evo, recordingdevice) on one port,
// and its discovery answers over UDP (broadcast) and TCP (direct), all on loopback.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using QuasaNor.Api;
using QuasaNor.Api.Network;
using QuasaNor.Api.Requests;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Api.Requests.Core.General;
using QuasaNor.Api.Requests.Core.Licensing;
using QuasaNor.Api.Requests.Core.Media;
using QuasaNor.Api.Requests.Core.PatientFields;
using QuasaNor.Api.Requests.Core.Physicians;
using QuasaNor.Api.Requests.Core.RecordingDevice;
using QuasaNor.Api.Requests.Evo;

namespace Recorder
{
    public sealed class RecorderServer : IDisposable
    {
        private readonly RecorderSettings _settings;
        private readonly CancellationTokenSource _stopping = new CancellationTokenSource();
        private WebApplication _app;
        private UdpClient _udpListener;
        private TcpListener _tcpListener;

        private RecorderServer(RecorderSettings settings)
        {
            _settings = settings;
            State = new RecorderState(settings);
        }

        /// <summary>
        /// The recorder's memory: configuration, cases and media, changed only by requests.
        /// </summary>
        public RecorderState State { get; }

        public ServiceInfo ServiceInfo { get; private set; }

        public int Port { get; private set; }

        public string IPAddress
        {
            get { return _settings.IPAddress; }
        }

        /// <summary>
        /// The broadcast address of the recorder's /24 (127.0.0.255 for 127.0.0.2).
        /// </summary>
        public string BroadcastAddress
        {
            get
            {
                var bytes = System.Net.IPAddress.Parse(_settings.IPAddress).GetAddressBytes();
                bytes[3] = 255;
                return new System.Net.IPAddress(bytes).ToString();
            }
        }

        /// <summary>
        /// Returns once HTTP, UDP and TCP are listening.
        /// </summary>
        public static RecorderServer Start(RecorderSettings settings)
        {
            var server = new RecorderServer(settings);
            try
            {
                server.StartHttp();
                server.StartDiscovery();
            }
            catch
            {
                server.Dispose();
                throw;
            }
            return server;
        }

        private void StartHttp()
        {
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            // The host's console lifetime would take over Ctrl+C of whoever starts the recorder.
            builder.Services.AddSingleton<IHostLifetime, NoLifetime>();
            builder.WebHost.UseKestrel(options => options.Listen(System.Net.IPAddress.Parse(_settings.IPAddress), _settings.Port));
            _app = builder.Build();

            var core = _settings.CoreVersion;
            Post<GetVersionRequest>(CoreServiceUrls.Version, core, r => new GetVersionResponse { ServiceInfo = ServiceInfo });
            Post<AuthenticateRequest>(CoreServiceUrls.Authenticate, core, r => State.Authenticate(r));
            Post<GetAvailableDrivesRequest>(CoreServiceUrls.GetAvailableDrives, core, r => State.GetAvailableDrives());
            Post<GetModuleStatusRequest>(CoreServiceUrls.ModuleStatus, core, r => State.GetModuleStatus(r));
            Post<GetLiveStreamingStatusRequest>(CoreServiceUrls.GetLiveStreamingStatus, core, r => State.GetLiveStreamingStatus());
            Post<GetAllCasesRequest>(CoreServiceUrls.GetAllCases, core, r => State.GetAllCases(r));
            Post<GetReviewCasesRequest>(CoreServiceUrls.GetReviewCases, core, r => State.GetReviewCases(r));
            Post<GetWorklistCasesRequest>(CoreServiceUrls.GetWorklistCases, core, r => State.GetWorklistCases(r));
            Post<GetCurrentCaseRequest>(CoreServiceUrls.GetCurrentCase, core, r => new GetCurrentCaseResponse { CurrentCase = State.CurrentCase });
            Post<InsertCaseRequest>(CoreServiceUrls.InsertCase, core, r => State.InsertCase(r.PerformingPhysician, r.Values));
            Post<UpdateCaseRequest>(CoreServiceUrls.UpdateCase, core, r => State.UpdateCase(r.CaseId, r.PerformingPhysician, r.Values));
            Post<UpdateAndStartCaseRequest>(CoreServiceUrls.UpdateAndStartCase, core, r => State.UpdateAndStartCase(r));
            Post<CloseCaseRequest>(CoreServiceUrls.CloseCase, core, r => State.CloseCase());
            Post<DeleteCaseRequest>(CoreServiceUrls.DeleteCase, core, r => State.DeleteCase(r.CaseId));
            Post<GetCaseByIdRequest>(CoreServiceUrls.GetCaseById, core, r => new GetCaseByIdResponse { Case = State.FindCase(r.CaseId) });
            Post<GetCaseForEditRequest>(CoreServiceUrls.GetCaseForEdit, core, r => State.GetCaseForEdit(r.CaseId));
            Post<GetPatientFieldsRequest>(CoreServiceUrls.GetPatientFields, core, r => State.GetPatientFields(r));
            Post<GetAllPhysiciansRequest>(CoreServiceUrls.GetAllPhysicians, core, r => new GetAllPhysiciansResponse { Physicians = State.Physicians.ToList() });
            Post<GetPhysicianByIdRequest>(CoreServiceUrls.GetPhysicianById, core, r => new GetPhysicianByIdResponse { Physician = State.Physicians.FirstOrDefault(x => x.Id == r.PhysicianId) });
            Post<GetAnnotationsRequest>(CoreServiceUrls.GetAnnotations, core, r => State.GetAnnotations(r));
            Post<GetMediaItemsForCaseRequest>(CoreServiceUrls.GetMediaItemsForCase, core, r => State.GetMediaItemsForCase(r));
            Post<DeleteMediaItemRequest>(CoreServiceUrls.DeleteMediaItem, core, r => State.DeleteMediaItems(r.MediaItemIds));
            // From core 2.0.0 on, clients send the credentials as headers here (or the token); older
            // recorders asked for neither.
            Post<RecentMediaItemsRequest>(CoreServiceUrls.RecentMediaItems, core, r => State.GetRecentMediaItems(r), c => Version.Parse(core) < new Version(2, 0, 0) ? null
                : !c.Request.Headers.ContainsKey("Username") ? CheckToken(c)
                : State.AreCredentials(c.Request.Headers["Username"], c.Request.Headers["Password"]) ? null : UnauthorizedResponse.Create(3, "The username or password is incorrect."));
            Post<GetRecordingStatusRequest>(CoreServiceUrls.GetRecordingStatus, core, r => new GetRecordingStatusResponse { ChannelNumber = r.ChannelNumber, IsRecording = State.IsRecording(r.ChannelNumber) });
            Post<StartRecordingRequest>(CoreServiceUrls.StartRecording, core, r => { State.StartRecording(r.ChannelNumber); return new StartRecordingResponse { ChannelNumber = r.ChannelNumber }; });
            Post<StopRecordingRequest>(CoreServiceUrls.StopRecording, core, r => { State.StopRecording(r.ChannelNumber); return new StopRecordingResponse { ChannelNumber = r.ChannelNumber }; });
            Post<ToggleRecordingRequest>(CoreServiceUrls.ToggleRecording, core, r => { State.ToggleRecording(r.ChannelNumber); return new ToggleRecordingResponse { ChannelNumber = r.ChannelNumber }; });
            Post<CaptureStillRequest>(CoreServiceUrls.CaptureStill, core, r => { State.CaptureStill(r.ChannelNumber); return new CaptureStillResponse { ChannelNumber = r.ChannelNumber }; });
            Post<NumberOfChannelsRequest>(CoreServiceUrls.NumberOfChannels, core, r => new NumberOfChannelsResponse { NumberOfChannels = RecorderState.NumberOfChannels });
            if (!_settings.NoEvo)
            {
                Post<KeyPressedRequest>(EvoServiceUrls.KeyPress, _settings.EvoVersion, r =>
                {
                    // What the recorder's screen got, for whoever watches its console.
                    Console.WriteLine("Key pressed: " + (r.KeyType.HasValue ? r.KeyType + (r.WasDoublePressed ? " (double)" : "") + (r.WasPressedAndHeld ? " (held)" : "") : "'" + r.Character + "'"));
                    return State.KeyPressed(r);
                });
            }

            _app.MapGet("/media/thumbnail/{id}", c => SendMedia(c, true));
            _app.MapGet("/media/thumbnail/{id}/{path}.{extension}", c => SendMedia(c, true));
            _app.MapGet("/media/file/{id}", c => SendMedia(c, false));
            _app.MapGet("/media/file/{id}/{path}.{extension}", c => SendMedia(c, false));

            _app.StartAsync().GetAwaiter().GetResult();
            var address = _app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            Port = new Uri(address).Port;

            ServiceInfo = new ServiceInfo { IPAddress = _settings.IPAddress };
            ServiceInfo.Endpoints.Add(Endpoint("core", "Core service", _settings.CoreVersion));
            if (!_settings.NoEvo)
            {
                ServiceInfo.Endpoints.Add(Endpoint("evo", "Evo service", _settings.EvoVersion));
            }
            ServiceInfo.Endpoints.Add(Endpoint("recordingdevice", "Recording device", _settings.CoreVersion));
        }

        private ServiceEndpoint Endpoint(string name, string displayName, string version)
        {
            return new ServiceEndpoint { Name = name, DisplayName = displayName, Version = version, IPAddress = _settings.IPAddress, Port = Port, SupportsHttps = false };
        }

        /// <summary>
        /// A POST with a JSON body of TRequest, answered with the handler's object as JSON. A request
        /// marked IAuthenticationRequired needs a token from /authenticate in the "token" header.
        /// </summary>
        private void Post<TRequest>(string url, string serviceVersion, Func<TRequest, object> handle, Func<HttpContext, UnauthorizedResponse> checkAuthorization = null) where TRequest : new()
        {
            if (checkAuthorization == null && typeof(IAuthenticationRequired).IsAssignableFrom(typeof(TRequest)))
            {
                checkAuthorization = CheckToken;
            }
            _app.MapPost(url, async context =>
            {
                TRequest request;
                try
                {
                    var body = await new StreamReader(context.Request.Body).ReadToEndAsync();
                    request = JsonConvert.DeserializeObject<TRequest>(body);
                }
                catch (JsonException e)
                {
                    await WriteJson(context, StatusCodes.Status400BadRequest, new ValidatingResponse { ErrorMessage = e.Message });
                    return;
                }
                var unauthorized = checkAuthorization == null ? null : checkAuthorization(context);
                if (unauthorized != null)
                {
                    await WriteJson(context, StatusCodes.Status401Unauthorized, unauthorized);
                    return;
                }
                object response;
                try
                {
                    lock (State)
                    {
                        response = handle(request == null ? new TRequest() : request);
                    }
                }
                catch (InvalidOperationException e)
                {
                    await WriteJson(context, StatusCodes.Status409Conflict, new ValidatingResponse { ServiceVersion = serviceVersion, ErrorMessage = e.Message });
                    return;
                }
                if (response is BaseResponse)
                {
                    ((BaseResponse)response).ServiceVersion = serviceVersion;
                }
                await WriteJson(context, StatusCodes.Status200OK, response);
            });
        }

        private UnauthorizedResponse CheckToken(HttpContext context)
        {
            var token = context.Request.Headers["token"].ToString();
            if (string.IsNullOrEmpty(token))
            {
                return UnauthorizedResponse.Create(1, "You must authenticate first.");
            }
            return State.IsToken(token) ? null : UnauthorizedResponse.Create(2, "The authentication token is not valid.");
        }

        private static Task WriteJson(HttpContext context, int statusCode, object body)
        {
            context.Response.StatusCode = statusCode;
            context.Response.ContentType = "application/json";
            return context.Response.WriteAsync(JsonConvert.SerializeObject(body));
        }

        /// <summary>
        /// The bytes of a media item or its thumbnail, with the headers the client's download reads.
        /// </summary>
        private Task SendMedia(HttpContext context, bool thumbnail)
        {
            byte[] bytes;
            string extension;
            lock (State)
            {
                var mediaItem = State.MediaItems.FirstOrDefault(x => x.Id == (string)context.Request.RouteValues["id"]);
                if (mediaItem == null)
                {
                    context.Response.StatusCode = StatusCodes.Status404NotFound;
                    return Task.CompletedTask;
                }
                bytes = RecorderState.GetBytes(mediaItem, thumbnail, out extension);
            }
            var services = "core:" + _settings.CoreVersion + (_settings.NoEvo ? "" : ";evo:" + _settings.EvoVersion);
            context.Response.ContentType = extension == ".jpg" ? "image/jpeg" : "video/mp4";
            context.Response.ContentLength = bytes.Length;
            context.Response.Headers["MediaItemLength"] = bytes.Length.ToString();
            context.Response.Headers["MediaExtension"] = extension;
            context.Response.Headers["ServiceVersion"] = _settings.NoEvo ? _settings.CoreVersion : _settings.EvoVersion;
            context.Response.Headers["Services"] = services;
            return context.Response.Body.WriteAsync(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// UDP on the /24 broadcast address: a ServiceClientInfo datagram is answered with the
        /// ServiceInfo to its address and port. TCP on the recorder's own address: each connection
        /// is sent the ServiceInfo and closed.
        /// </summary>
        private void StartDiscovery()
        {
            var ipAddress = System.Net.IPAddress.Parse(_settings.IPAddress);
            _udpListener = new UdpClient(new IPEndPoint(System.Net.IPAddress.Parse(BroadcastAddress), Helpers.BroadcastUdpPort));
            _tcpListener = new TcpListener(ipAddress, Helpers.DirectBroadcastTcpPort);
            _tcpListener.Start();

            Task.Run(async () =>
            {
                while (!_stopping.IsCancellationRequested)
                {
                    try
                    {
                        var datagram = await _udpListener.ReceiveAsync(_stopping.Token);
                        var client = Helpers.DeserializeObject(datagram.Buffer, typeof(ServiceClientInfo)) as ServiceClientInfo;
                        System.Net.IPAddress clientAddress;
                        // Answers only on loopback: nothing leaves this machine.
                        if (client == null || !System.Net.IPAddress.TryParse(client.IPAddress, out clientAddress) || !System.Net.IPAddress.IsLoopback(clientAddress))
                        {
                            continue;
                        }
                        using (var sender = new UdpClient(new IPEndPoint(ipAddress, 0)))
                        {
                            var answer = Helpers.SerializeObject(ServiceInfo, typeof(ServiceInfo));
                            await sender.SendAsync(answer, answer.Length, new IPEndPoint(clientAddress, client.Port));
                        }
                    }
                    catch (Exception e) when (!(e is OperationCanceledException) && !(e is ObjectDisposedException))
                    {
                        // A malformed datagram gets no answer.
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            });

            Task.Run(async () =>
            {
                while (!_stopping.IsCancellationRequested)
                {
                    try
                    {
                        using (var client = await _tcpListener.AcceptTcpClientAsync(_stopping.Token))
                        {
                            var answer = Helpers.SerializeObject(ServiceInfo, typeof(ServiceInfo));
                            await client.GetStream().WriteAsync(answer, 0, answer.Length);
                        }
                    }
                    catch (Exception e) when (!(e is OperationCanceledException) && !(e is ObjectDisposedException))
                    {
                        // A client that went away gets no answer.
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            });
        }

        public void Dispose()
        {
            _stopping.Cancel();
            _udpListener?.Dispose();
            _tcpListener?.Stop();
            if (_app != null)
            {
                // Off the caller's synchronization context: a phone's UI thread that turns the
                // recorder off must not wait on itself.
                Task.Run(() => _app.StopAsync()).GetAwaiter().GetResult();
                ((IDisposable)_app).Dispose();
            }
        }

        private sealed class NoLifetime : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken cancellationToken)
            {
                return Task.CompletedTask;
            }

            public Task StopAsync(CancellationToken cancellationToken)
            {
                return Task.CompletedTask;
            }
        }
    }
}
