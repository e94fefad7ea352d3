/*
 * Finds the stored device accessed most recently and reconnects to it through a
 * ConnectToDeviceViewModel that this view model owns. Its IsLoading mirrors the connection view
 * model's. Dispose unsubscribes from that view model and disposes it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using QuasaNor.Api.Requests.Core.General;
using QuasaNor.Client.Domain;
using QuasaNor.Client.Models;
using QuasaNor.Client.Services;

namespace QuasaNor.Client.ViewModels
{
	public class SplashViewModel : ViewModelBase
	{
		private IStoredDevicesService _storedDevicesService;
		private ConnectToDeviceViewModel _connectToDeviceViewModel;
		private StoredDevice _lastDevice;

		public SplashViewModel(IStoredDevicesService storedDevicesService, ConnectToDeviceViewModel connectToDeviceViewModel)
		{
			_storedDevicesService = storedDevicesService;
			_connectToDeviceViewModel = connectToDeviceViewModel;
			_connectToDeviceViewModel.PropertyChanged += ConnectToDeviceViewModelOnPropertyChanged;
		}

		public StoredDevice LastDevice
		{
			get { return _lastDevice; }
			protected set
			{
				_lastDevice = value;
				RaisePropertyChanged();
			}
		}

		public void Refresh()
		{
			// Devices never accessed are dropped first, so every remaining key is a real
			// timestamp. The latest one wins, and an empty result gives null.
			LastDevice = _storedDevicesService
				.GetAllDevices(true)
				.Where(x => x.LastAccessedOn.HasValue)
				.OrderByDescending(x => x.LastAccessedOn.HasValue ? x.LastAccessedOn.Value : new DateTime())
				.FirstOrDefault();
		}

		public void ConnectToLastDevice(Action<AuthenticateResponse, ConnectionSession> completedHandler, Action<Exception> exceptionHandler)
		{
			// The device is looked up only while none is held, so a newer device is picked up only
			// after an explicit Refresh.
			if (_lastDevice == null)
			{
				Refresh();
			}

			if (_lastDevice == null)
			{
				// With no device at all, the failure is reported through completedHandler as an
				// AuthenticateResponse carrying an error and a null session. exceptionHandler is
				// not called.
				if (completedHandler != null)
				{
					completedHandler(new AuthenticateResponse { ErrorMessage = "You have not connected to any device yet." }, null);
				}

				return;
			}

			_connectToDeviceViewModel.LoadFor(_lastDevice.Id);
			_connectToDeviceViewModel.Connect(completedHandler, exceptionHandler);
		}

		private void ConnectToDeviceViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			if (propertyChangedEventArgs.PropertyName == "IsLoading")
			{
				IsLoading = _connectToDeviceViewModel.IsLoading;
			}
		}

		public override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (_connectToDeviceViewModel != null)
			{
				_connectToDeviceViewModel.PropertyChanged -= ConnectToDeviceViewModelOnPropertyChanged;
				_connectToDeviceViewModel.Dispose();
				_connectToDeviceViewModel = null;
			}

			_storedDevicesService = null;
		}
	}
}
