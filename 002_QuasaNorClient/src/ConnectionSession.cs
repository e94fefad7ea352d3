/*
 * Holds one device connection: the stored device, its advertised service info and the
 * authentication token that ClientBase sends as the "token" header. All three must be non-null
 * when it is constructed, and only the token can change later.
 */
using System;
using QuasaNor.Api.Network;
using QuasaNor.Client.Domain;

namespace QuasaNor.Client
{
    public class ConnectionSession
    {
        private readonly StoredDevice _device;
        private readonly ServiceInfo _serviceInfo;
        private string _authenticationToken;

        public ConnectionSession(StoredDevice device, ServiceInfo serviceInfo, string authenticationToken)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (serviceInfo == null)
            {
                throw new ArgumentNullException("serviceInfo");
            }

            if (authenticationToken == null)
            {
                throw new ArgumentNullException("authenticationToken");
            }

            _device = device;
            _serviceInfo = serviceInfo;
            _authenticationToken = authenticationToken;
        }

        public string AuthenticationToken
        {
            get { return _authenticationToken; }
            // Unlike the constructor, the setter accepts null or empty, and ClientBase then stops
            // sending the token header on later requests.
            set { _authenticationToken = value; }
        }

        public ServiceInfo ServiceInfo
        {
            get { return _serviceInfo; }
        }

        public StoredDevice Device
        {
            get { return _device; }
        }
    }
}
