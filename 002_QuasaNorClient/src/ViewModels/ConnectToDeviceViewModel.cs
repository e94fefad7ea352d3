/*
 * Holds the connection form for one device: address, display name, credentials and a
 * remember-password flag. The form is filled from a stored device, a discovered service record, an
 * IP address, or left blank. Connect fetches the device's status when none is cached, checks that
 * the core service is running and refuses admin/admin, then authenticates against the core
 * endpoint. On success it merges the form into the stored-device list, builds a ConnectionSession
 * and enables auto download. Results reach the caller only through the two callbacks, and
 * IsLoading is cleared at the end of every path after the matching callback.
 */
using System;
using QuasaNor.Api.Network;
using QuasaNor.Api.Requests.Core.General;
using QuasaNor.Client.Domain;
using QuasaNor.Client.Models;
using QuasaNor.Client.Services;

namespace QuasaNor.Client.ViewModels
{
    public class ConnectToDeviceViewModel : ViewModelBase
    {
        private readonly IStoredDevicesService _storedDevicesService;
        private readonly CoreClient _coreClient;
        private string _ipAddress;
        private string _displayName;
        private string _username;
        private string _password;
        private bool _rememberPassword;
        /// <summary>
        /// Id of the stored device the form edits. Null means a successful Connect creates or
        /// reuses a record by address, and Forget does nothing.
        /// </summary>
        private int? _editingForDeviceId;
        /// <summary>
        /// Cached status of the device. Null makes Connect query the device status service before
        /// anything else.
        /// </summary>
        private ServiceInfo _serviceInfo;
        private AutoDownloadService _autoDownloadService;
        private readonly IDeviceStatusService _deviceStatusService;

        public ConnectToDeviceViewModel(IStoredDevicesService storedDevicesService, CoreClient coreClient,
            AutoDownloadService autoDownloadService, IDeviceStatusService deviceStatusService)
        {
            _autoDownloadService = autoDownloadService;
            _storedDevicesService = storedDevicesService;
            _coreClient = coreClient;
            _deviceStatusService = deviceStatusService;
        }

        public int? EditingForDeviceId
        {
            get
            {
                return _editingForDeviceId;
            }

            set
            {
                _editingForDeviceId = value;

                RaisePropertyChanged("EditingForDeviceId");
                // IsEditing is computed from this field, so bindings on it are notified here too.
                RaisePropertyChanged("IsEditing");
            }
        }

        public bool IsEditing
        {
            get { return _editingForDeviceId.HasValue; }
        }

        public string IPAddress
        {
            get
            {
                return _ipAddress;
            }

            set
            {
                _ipAddress = value;
                // A new address invalidates the cached status, so the next Connect queries the
                // device again.
                _serviceInfo = null;

                RaisePropertyChanged("IPAddress");
            }
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }

            set
            {
                _displayName = value;
                RaisePropertyChanged("DisplayName");
            }
        }

        public string Username
        {
            get
            {
                return _username;
            }

            set
            {
                _username = value;
                RaisePropertyChanged("Username");
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }

            set
            {
                _password = value;
                RaisePropertyChanged("Password");
            }
        }

        public bool RememberPassword
        {
            get
            {
                return _rememberPassword;
            }

            set
            {
                _rememberPassword = value;
                RaisePropertyChanged("RememberPassword");
            }
        }

        /// <summary>
        /// Fills the form from a discovered device. A stored entry with the same address supplies
        /// the credentials and edit mode; otherwise only the address is kept and the other fields
        /// are cleared.
        /// </summary>
        public void LoadFor(ServiceInfo serviceInfo)
        {
            var device = _storedDevicesService.GetDeviceByIpAddress(serviceInfo.IPAddress, true);

            if (device != null)
            {
                Username = device.Username;
                Password = device.Password;
                DisplayName = device.DisplayName;
                IPAddress = device.IPAddress;
                RememberPassword = device.RememberPassword;
                EditingForDeviceId = device.Id;
            }
            else
            {
                Username = null;
                Password = null;
                DisplayName = null;
                IPAddress = serviceInfo.IPAddress;
                RememberPassword = false;
                EditingForDeviceId = null;
            }

            // Assigned last because setting IPAddress above clears the cached status; Connect then
            // reuses this record without a second query.
            _serviceInfo = serviceInfo;
        }

        /// <summary>
        /// Loads a stored device for editing. When the id is not stored it throws
        /// InvalidOperationException, with the translated text followed by the id.
        /// </summary>
        public void LoadFor(int deviceId)
        {
            var device = _storedDevicesService.GetDeviceById(deviceId, true);

            if (device == null)
            {
                throw new InvalidOperationException("TheDeviceIdDoesntExist".Translate() + deviceId);
            }

            EditingForDeviceId = device.Id;
            Username = device.Username;
            Password = device.Password;
            DisplayName = device.DisplayName;
            IPAddress = device.IPAddress;
            RememberPassword = device.RememberPassword;

            // No status is known for a device loaded by id, so Connect will fetch it.
            _serviceInfo = null;
        }

        public void LoadFor(string ipAddress)
        {
            var device = _storedDevicesService.GetDeviceByIpAddress(ipAddress, true);

            if (device != null)
            {
                Username = device.Username;
                Password = device.Password;
                DisplayName = device.DisplayName;
                IPAddress = device.IPAddress;
                RememberPassword = device.RememberPassword;
                EditingForDeviceId = device.Id;
            }
            else
            {
                Username = null;
                Password = null;
                DisplayName = null;
                IPAddress = ipAddress;
                RememberPassword = false;
                EditingForDeviceId = null;
            }

            _serviceInfo = null;
        }

        /// <summary>
        /// A model with a stored device loads by id, otherwise by the discovered address. Both
        /// paths clear the cached status, so the model's service record is put back afterwards.
        /// </summary>
        public void LoadFor(DeviceModel deviceModel)
        {
            if (deviceModel.StoredDevice != null)
            {
                LoadFor(deviceModel.StoredDevice.Id);
            }
            else
            {
                LoadFor(deviceModel.ServiceInfo.IPAddress);
            }

            _serviceInfo = deviceModel.ServiceInfo;
        }

        public void LoadForNew()
        {
            EditingForDeviceId = null;
            Username = null;
            Password = null;
            DisplayName = null;
            IPAddress = null;
            RememberPassword = false;

        }

        public void Connect(Action<AuthenticateResponse, ConnectionSession> completedHandler, Action<Exception> exceptionHandler)
        {
            IsLoading = true;

            if (_serviceInfo == null)
            {
                // Fetches the status, caches it and calls Connect again, which then runs the
                // checks below on the fresh record. A status error goes to the exception handler
                // and ends loading.
                _deviceStatusService.GetStatus(IPAddress, info =>
                    {
                        _serviceInfo = info;
                        Connect(completedHandler, exceptionHandler);
                    }, exception =>
                    {
                        if (exceptionHandler != null)
                        {
                            exceptionHandler.Invoke(exception);
                        }

                        IsLoading = false;
                    });

                return;
            }

            // Without a core service there is no endpoint to authenticate against, so the attempt
            // stops before any request.
            if (!_serviceInfo.HasService("core"))
            {
                if (exceptionHandler != null)
                {
                    exceptionHandler.Invoke(new InvalidOperationException("TheDeviceDoesntHaveTheRequiredServicesRunning".Translate()));
                }

                IsLoading = false;

                return;
            }

            // The name and password are compared ignoring case, so Admin/ADMIN is refused as well;
            // an empty or null field skips this check.
            if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password) && Username.Equals("admin", StringComparison.OrdinalIgnoreCase) &&
                    Password.Equals("admin", StringComparison.OrdinalIgnoreCase))
            {
                if (exceptionHandler != null)
                {
                    exceptionHandler.Invoke(new InvalidOperationException("YouMustConfigureANonDefaultPasswordForTheDefaultAdminAccount".Translate()));
                }

                IsLoading = false;
                
                return;
            }

            _coreClient.Authenticate(_serviceInfo.GetEndpointUrl("core"), Username, Password, response =>
                {
                    ConnectionSession session = null;

                    if (response.IsSuccessful)
                    {
                        StoredDevice existingDevice = null;
                        StoredDevice matchingIpDevice = null;

                        // The address and the edited id may point at different stored records when
                        // the address was changed, so both are looked up.
                        matchingIpDevice = _storedDevicesService.GetDeviceByIpAddress(IPAddress, true);

                        if (EditingForDeviceId.HasValue)
                        {
                            existingDevice = _storedDevicesService.GetDeviceById(EditingForDeviceId.Value, true);
                        }

                        // Merge rules: editing device 3 with an address held by device 5 deletes
                        // device 5, and device 3 takes the address. Not editing, with the address
                        // held by device 5, updates device 5. No match at all creates a new
                        // record.
                        if (matchingIpDevice != null)
                        {
                            if (existingDevice == null)
                            {
                                existingDevice = matchingIpDevice;
                            }
                            else if (existingDevice.Id != matchingIpDevice.Id)
                            {
                                _storedDevicesService.DeleteDevice(matchingIpDevice.Id);
                            }
                        }

                        if (existingDevice == null)
                        {
                            existingDevice = new StoredDevice();
                        }

                        existingDevice.Username = Username;
                        existingDevice.RememberPassword = RememberPassword;
                        // The password is persisted only when remember is ticked; otherwise the
                        // stored copy is set to null.
                        existingDevice.Password = existingDevice.RememberPassword ? Password : null;
                        existingDevice.IPAddress = IPAddress;
                        existingDevice.DisplayName = DisplayName;

                        _storedDevicesService.InsertOrUpdate(existingDevice);

                        // The session holds the saved record, the status used for this login and
                        // the token from the response.
                        session = new ConnectionSession(existingDevice, _serviceInfo, response.AuthenticationToken);

                        _storedDevicesService.MarkDeviceAsAccessed(existingDevice.Id);

                        _autoDownloadService.Enabled = true;
                    }

                    // On an unsuccessful response the handler still runs, with a null session.
                    if (completedHandler != null)
                    {
                        completedHandler.Invoke(response, session);
                    }

                    IsLoading = false;
                }, exception =>
                    {
                        if (exceptionHandler != null)
                        {
                            exceptionHandler.Invoke(exception);
                        }

                        IsLoading = false;
                    });
        }

        /// <summary>
        /// Removes the stored record being edited and resets the form to a new, empty entry. It
        /// does nothing when no record is being edited.
        /// </summary>
        public void Forget()
        {
            if (EditingForDeviceId.HasValue)
            {
                _storedDevicesService.DeleteDevice(EditingForDeviceId.Value);
                LoadForNew();
            }
        }
    }
}
