/*
 * Finds devices on the local network by broadcasting this client's address and collecting
 * pingbacks, and checks the online status of devices saved in the store. StartPinging sets the
 * shared _isPinging flag, starts the pingback monitor and sends the broadcast. Each pingback then
 * updates or adds a DeviceModel in Devices. A broadcast failure, a monitor timeout or StopPinging
 * ends the scan. Refresh reloads Devices from the store and then queries each device, and
 * _isRefreshing keeps a second status pass from starting until all queries finish.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using QuasaNor.Api;
using QuasaNor.Api.Network;
using QuasaNor.Client.Models;
using QuasaNor.Client.Network;
using QuasaNor.Client.Services;

namespace QuasaNor.Client.ViewModels
{
	public class ScanForDevicesViewModel : ViewModelBase
	{
		private readonly IDeviceContext _deviceContext;
		private readonly IPingBackMonitor _pingBackMonitor;
		private readonly IBroadCaster _broadcaster;
		private readonly IStoredDevicesService _storedDevicesService;
		private readonly IDeviceStatusService _deviceStatusService;

		private bool _isPinging;
		private bool _isRefreshing;

		public ScanForDevicesViewModel(IDeviceContext deviceContext,
			IPingBackMonitor pingBackMonitor,
			IBroadCaster broadcaster,
			IStoredDevicesService storedDevicesService,
			IDeviceStatusService deviceStatusService)
		{
			_deviceStatusService = deviceStatusService;
			_deviceContext = deviceContext;
			_pingBackMonitor = pingBackMonitor;
			_broadcaster = broadcaster;
			_storedDevicesService = storedDevicesService;

			_pingBackMonitor.PingbackReceived += HandlePingbackReceived;
			_pingBackMonitor.TimedOut += HandlePingBackTimedOut;

			Devices = new ObservableCollection<DeviceModel>();
			PingTimeout = 50000;
		}

		public int PingTimeout { get; set; }

		public ObservableCollection<DeviceModel> Devices { get; set; }

		public event EventHandler PingingStarted;
		public event EventHandler PingingStopped;
		public event EventHandler DeviceResponded;

		/// <summary>
		/// When a device responds to a pingback; so the server response with it's meta info.
		/// </summary>
		void HandlePingbackReceived(object sender, EventArgs e)
		{
			// Any other argument type throws. Pingbacks that arrive after the scan has stopped are
			// ignored.
			var args = e as PingBackReceivedEventArgs;
			if (args == null)
			{
				throw new InvalidOperationException("Arguements must be PingBackReceivedEventArgs");
			}

			if (!_isPinging)
			{
				return;
			}

			// A device already listed, from the store or an earlier pingback, is matched by IP
			// address and only gets fresh service info. An unknown address becomes a new
			// DeviceModel linked to any stored device with that address. Both changes run on the
			// UI thread.
			var storedDevice = Devices.FirstOrDefault(x => x.IPAddress == args.ServiceInfo.IPAddress);

			if (storedDevice != null)
			{
				App.RunOnUIThread(() =>
				{
					storedDevice.ServiceInfo = args.ServiceInfo;
				});
			}
			else
			{
				App.RunOnUIThread(() =>
				{
					storedDevice = new DeviceModel(args.ServiceInfo)
					{
						StoredDevice = _storedDevicesService.GetDeviceByIpAddress(args.ServiceInfo.IPAddress, true)
					};

					Devices.Add(storedDevice);
				});
			}

			if (DeviceResponded != null)
			{
				DeviceResponded(this, args);
			}
		}

		private void HandlePingBackTimedOut(object sender, EventArgs e)
		{
			StopPinging();
		}

		/// <summary>
		/// Sends a broadcast to find out which services are serving on the local network
		/// </summary>
		public void StartPinging()
		{
			if (_isPinging)
			{
				return;
			}

			// Without a current IP address there is no reply address to broadcast, so the scan
			// does not start and no event is raised.
			var currentAddress = _deviceContext.GetCurrentIPAddress();
			if (currentAddress == null)
			{
				return;
			}

			_isPinging = true;
			if (PingingStarted != null)
			{
				PingingStarted(this, EventArgs.Empty);
			}

			var clientInfo = new ServiceClientInfo(currentAddress.ToString(), Helpers.BroadcastUdpPort);
			// The monitor starts listening before the broadcast is sent, so replies to the
			// broadcast can be received.
			_pingBackMonitor.StartListening(clientInfo, 10000d);

			// SendServerBroadcast returns false on failure. The scan is then stopped, which raises
			// PingingStopped right after PingingStarted.
			var broadcastError = !_broadcaster.SendServerBroadcast(clientInfo);
			if (broadcastError)
			{
				StopPinging();
			}
		}

		public void StopPinging()
		{
			if (!_isPinging)
			{
				return;
			}

			_isPinging = false;
			_pingBackMonitor.StopListening();

			if (PingingStopped != null)
			{
				PingingStopped(this, EventArgs.Empty);
			}
		}

		public void TogglePinging()
		{
			if (_isPinging)
			{
				StopPinging();
				return;
			}
			else
			{
				StartPinging();
				return;
			}
		}

		/// <summary>
		/// Refresh all devices
		/// </summary>
		/// <returns></returns>
		public List<Task> Refresh()
		{
			App.RunOnUIThread(() =>
			{
				Devices.Clear();
				foreach (var device in _storedDevicesService.GetAllDevices(true))
				{
					Devices.Add(new DeviceModel(device));
				}
			});

			return RefreshAvailableService();
		}

		public List<Task> RefreshAvailableService()
		{
			// Returns null rather than an empty list while a pass is running.
			if (_isRefreshing)
			{
				return null;
			}

			_isRefreshing = true;

			foreach (var device in Devices)
			{
				device.Status = DeviceOnlineStatus.Pending;
			}

			// ToList snapshots Devices, so the failure callback can remove entries without
			// changing the sequence being projected. A responding device becomes Online with new
			// info. A failing saved device becomes Offline with its info cleared. A failing device
			// known only from a pingback is removed.
			var tasks = Devices
				.ToList()
				.Select(device =>
					_deviceStatusService.GetStatus(
						device.IPAddress,
						info =>
						{
							device.Status = DeviceOnlineStatus.Online;
							device.ServiceInfo = info;
						},
						exception =>
							{
								Console.WriteLine("Exception in refresh available services: " + exception.Message);
								if (device.StoredDevice != null)
								{
									device.Status = DeviceOnlineStatus.Offline;
									device.ServiceInfo = null;
								}
								else
								{
									Devices.Remove(device);
								}
							}))
				.ToList();

			// The flag is reset in a background continuation only after every status task has
			// finished.
			Task.Factory
				.StartNew(() => Task.WaitAll(tasks.ToArray()))
				.ContinueWith(task => _isRefreshing = false);

			return tasks;
		}

		/// <summary>
		/// Gets the first device in Device that matches the given address
		/// </summary>
		/// <param name="address"></param>
		public DeviceModel GetDeviceModelByIPAddress(string address)
		{
			// Saved devices are matched on their stored address, which still works after a failed
			// refresh has cleared their ServiceInfo.
			return Devices
				.FirstOrDefault(x =>
					(x.StoredDevice != null)
						? x.StoredDevice.IPAddress == address
						: x.ServiceInfo.IPAddress == address);
		}
	}

}
