/*
 * Checks whether a device at an IP address is reachable and gets its service info, all inside one
 * background task. A direct broadcast goes out first, with up to 5 seconds of waiting. Otherwise a
 * CoreClient asks for the version, and a 401 Unauthorized answer leads to a second broadcast. If
 * the version call takes more than 6 seconds, it is cancelled and a translated
 * "DeviceDidntRespond" error is reported.
 */
using System;
using System.Collections.Generic;
using Newtonsoft;
using Newtonsoft.Json;
using QuasaNor.Api;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Requests.Core.General;
using QuasaNor.Api.Requests.Core.Media;
using QuasaNor.Api.Network;
using Noodle;
using System.Net;
using System.Net.Http;
using QuasaNor.Client.Network;
using QuasaNor.Client.Domain;
using System.Threading;

namespace QuasaNor.Client.Services
{
	public class DeviceStatusService : IDeviceStatusService
	{
		private readonly INetworkService _networkService;

		private readonly IJsonSerializer _serializer;

		private readonly IBroadCaster _broadCaster;


		public DeviceStatusService (
			INetworkService networkService, 
			IJsonSerializer serializer,
			IBroadCaster broadCaster
		)
		{
			_networkService = networkService;
			_serializer = serializer;
			_broadCaster = broadCaster;
		}

		public System.Threading.Tasks.Task GetStatus (string ipAddress, Action<ServiceInfo> success, Action<Exception> error)
		{
			return System.Threading.Tasks.Task.Factory.StartNew (delegate {
				ServiceInfo broadCastInfo = null;

				_broadCaster.SendBroadcastToIP (
					IPAddress.Parse (ipAddress),
					delegate (System.Net.IPAddress address, ServiceInfo info) {
						// A null answer leaves broadCastInfo null, which leads to the CoreClient
						// path with a default endpoint. Errors from this broadcast are ignored.
						if (info != null)
							broadCastInfo = info;
					},
					delegate (System.Net.IPAddress address, Exception exception) {
					},
					3000,
					true
				).Wait (5000);

				// A device that answers without a core service has no version to ask for, and the
				// client below couldn't connect for it; its answer is its status.
				if (broadCastInfo != null && !broadCastInfo.HasService ("core")) {
					// Success goes through App.RunOnUIThread here, and the task ends without
					// contacting any core service.
					App.RunOnUIThread (delegate {
						if (success != null)
							success.Invoke (broadCastInfo);
					});
					return;
				}

				var client = new CoreClient (_networkService, _serializer);

				// With no broadcast answer, this uses a ServiceInfo that names only a core
				// endpoint on port 4949 at the given address.
				client.ConnectFor (new ConnectionSession (
					new StoredDevice { IPAddress = ipAddress },
					broadCastInfo ?? new ServiceInfo {
						IPAddress = ipAddress,
						Endpoints = new List<ServiceEndpoint> { new ServiceEndpoint {
							Name = "core",
							Port = 4949
						} }
					},
					""
				));

				var worker_cts = new CancellationTokenSource ();

				// Wait returns false when GetVersion hasn't completed within 6 seconds, and that
				// false is what enters the timeout branch.
				if (!client.GetVersion (
					delegate (GetVersionResponse response) {
						Console.WriteLine ("Service info for " + ipAddress + " returned without a ping! Newer!");

						if (success != null)
							success.Invoke (response.ServiceInfo);
					}, 
					delegate(Exception connectionException) {
						if (connectionException is RequestException && (connectionException as RequestException).StatusCode == System.Net.HttpStatusCode.Unauthorized) {
							Console.WriteLine ("Authentiation exception for " + ipAddress + ". Device is online, but we need to ping the older way.");

							// This catch covers only a synchronous throw from SendBroadcastToIP,
							// since callback failures arrive through the error delegate. The call
							// isn't waited on.
							try {
								_broadCaster.SendBroadcastToIP (
									IPAddress.Parse (ipAddress),
									delegate (IPAddress address, ServiceInfo info) {
										Console.WriteLine ("Pinged old way for " + ipAddress + ".");

										if (success != null)
											success.Invoke (info);
									},
									delegate (IPAddress address, Exception exception) {
										Console.WriteLine ("Failed to ping old way for " + ipAddress + ".");

										if (error != null)
											error.Invoke (exception);
									},
									3000,
									false
								);
							} catch (Exception ex) {
								if (error != null)
									error.Invoke (ex);
							}
						} else if (connectionException is RequestException) {
							Console.WriteLine ("Request exception for " + ipAddress + ".");

							if (error != null)
								error.Invoke (connectionException);
						} else {
							Console.WriteLine ("Unkown exception for " + ipAddress + ".");

							if (error != null)
								error.Invoke (connectionException);
						}
					}, 
					worker_cts.Token
				).Wait(TimeSpan.FromSeconds (6))) {
					// Cancels the token given to GetVersion before the timeout error is reported.
					worker_cts.Cancel ();

					App.RunOnUIThread (delegate {
						if (error != null) {
							error.Invoke (new Exception ("DeviceDidntRespond".Translate ()));
						}
					});
				}
			});
		}
	}
}
