/*
 * Shows the details of a connected device: display name, user, address and the service endpoints
 * from the session's status. InitializeFor copies these from a ConnectionSession, and
 * AutoDownloadStills can be set only after that call. Changing that flag writes it to the stored
 * device record and to the session's device, and turns on the auto download service.
 */
using System;
using System.Collections.ObjectModel;
using QuasaNor.Api.Network;
using QuasaNor.Client.Domain;
using QuasaNor.Client.Models;
using QuasaNor.Client.Services;

namespace QuasaNor.Client.ViewModels
{
    public class DeviceInfoViewModel : ViewModelBase
    {
        private IStoredDevicesService _storedDevicesService;
        private AutoDownloadService _autoDownloadService;
        private string _displayName;
        private string _ipAddress;
        private string _username;
        private bool _autoDownloadStills;
        private ConnectionSession _connectionSession;
        /// <summary>
        /// Filled by InitializeFor. The collection is observable, so added endpoints show up in
        /// bound views.
        /// </summary>
        private ObservableCollection<ServiceEndpoint> _endpoints = new ObservableCollection<ServiceEndpoint>();

        public DeviceInfoViewModel(IStoredDevicesService storedDevicesService, AutoDownloadService autoDownloadService)
        {
            _storedDevicesService = storedDevicesService;
            _autoDownloadService = autoDownloadService;
        }

        public ObservableCollection<ServiceEndpoint> Endpoints
        {
            get
            {
                return _endpoints;
            }
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }

            private set
            {
                _displayName = value;
                RaisePropertyChanged("DisplayName");
            }
        }

        public string IPAddress
        {
            get
            {
                return _ipAddress;
            }

            private set
            {
                _ipAddress = value;
                RaisePropertyChanged("IPAddress");
            }
        }

        public string Username
        {
            get
            {
                return _username;
            }

            private set
            {
                _username = value;
                RaisePropertyChanged("Username");
            }
        }

        public bool AutoDownloadStills
        {
            get
            {
                return _autoDownloadStills;
            }

            set
            {
                // The session supplies the id of the device record the flag is written to.
                if (_connectionSession == null)
                {
                    throw new InvalidOperationException("You can only set AutoDownloadStills when you initialized this viewmodel for a device.");
                }

                // An unchanged value skips the store write and the notification.
                if (_autoDownloadStills == value)
                {
                    return;
                }

                _autoDownloadStills = value;
                // The stored record is reloaded and updated, and so is the session's copy, so both
                // hold the new flag.
                var device = _storedDevicesService.GetDeviceById(_connectionSession.Device.Id, true);
                device.AutoDownloadStills = value;
                _connectionSession.Device.AutoDownloadStills = value;
                _storedDevicesService.UpdateDevice(device);

                // The service is switched on if needed, but this class never switches it off, even
                // when the flag is cleared.
                if (!_autoDownloadService.Enabled)
                {
                    _autoDownloadService.Enabled = true;
                }
                
                RaisePropertyChanged("AutoDownloadStills");
            }
        }

        public void InitializeFor(ConnectionSession connectionSession)
        {
            _connectionSession = connectionSession;
            DisplayName = _connectionSession.Device.GetDisplayName();
            Username = _connectionSession.Device.Username;
            IPAddress = _connectionSession.ServiceInfo.IPAddress;
            // The backing field is set directly so loading the value does not run the setter's
            // store write; the change is raised by hand.
            _autoDownloadStills = _connectionSession.Device.AutoDownloadStills;
            RaisePropertyChanged("AutoDownloadStills");

            // Endpoints are appended to the collection as it stands, without clearing it first.
            foreach (var endpoint in _connectionSession.ServiceInfo.Endpoints)
            {
                Endpoints.Add(endpoint);
            }
        }

        public override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            _connectionSession = null;
            _autoDownloadService = null;
            _endpoints = null;
            _storedDevicesService = null;
        }
    }
}
