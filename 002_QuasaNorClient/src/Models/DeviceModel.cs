/*
 * Wraps a device for display, combining what was found on the network (ServiceInfo) with what was
 * saved locally (StoredDevice). A device seen on the network is Online, while one known only from
 * storage starts as Pending. Each setter raises change notifications, including one for
 * DisplayName, which depends on both sources.
 */
using QuasaNor.Api.Network;
using QuasaNor.Client.Domain;
using System;

namespace QuasaNor.Client.Models
{
    public class DeviceModel : ViewModelBase
    {
        private DeviceOnlineStatus _status;
        private ServiceInfo _serviceInfo;
        private StoredDevice _storedDevice;

        public DeviceModel(ServiceInfo serviceInfo)
        {
            ServiceInfo = serviceInfo;
            Status = DeviceOnlineStatus.Online;
            Console.WriteLine("ServiceInfo param constructor");
        }

        /// <summary>
        /// Chains to the network constructor, so ServiceInfo is set and Status is Online before the
        /// saved record is attached.
        /// </summary>
        public DeviceModel(ServiceInfo serviceInfo, StoredDevice storedDevice) : this(serviceInfo)
        {
            StoredDevice = storedDevice;
            Status = DeviceOnlineStatus.Online;
            Console.WriteLine("ServiceInfo, StoredDevice param constructor");
        }

        public DeviceModel(StoredDevice storedDevice)
        {
            StoredDevice = storedDevice;
            // The device has not yet been seen on the network. Setting ServiceInfo to a non-null
            // value later switches it to Online.
            Status = DeviceOnlineStatus.Pending;
            Console.WriteLine("StoredDevice param constructor");
        }

        public ServiceInfo ServiceInfo
        {
            get { return _serviceInfo; }
            set
            {
                _serviceInfo = value;
                // Assigning null leaves Status unchanged.
                if (_serviceInfo != null) { Status = DeviceOnlineStatus.Online; }
                RaisePropertyChanged("ServiceInfo");
                RaisePropertyChanged("DisplayName");
            }
        }

        public StoredDevice StoredDevice
        {
            get { return _storedDevice; }
            set
            {
                _storedDevice = value;
                RaisePropertyChanged("StoredDevice");
                RaisePropertyChanged("DisplayName");
            }
        }

        public DeviceOnlineStatus Status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged("Status");
            }
        }

        /// <summary>
        /// The display name or IP address of the device.
        /// </summary>
        public String DisplayName
        {
            get
            {
                // Prefers the saved name, then the saved IP. If neither StoredDevice nor
                // ServiceInfo is set, this throws a NullReferenceException.
                if (StoredDevice != null) { return StoredDevice.GetDisplayName(); }
                return ServiceInfo.IPAddress;
            }
        }

        public String IPAddress
        {
            get
            {
                if (StoredDevice != null) { return StoredDevice.IPAddress; }
                return ServiceInfo.IPAddress;
            }
        }
    }
}
