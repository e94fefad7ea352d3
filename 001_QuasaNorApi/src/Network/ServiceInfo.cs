/*
 * Describes a discovered service host: its IP and MAC address plus the named endpoints it exposes.
 * It builds a base URL for an endpoint picked by name, comparing names without regard to case
 * through ToLower.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace QuasaNor.Api.Network
{
    [Serializable]
    public class ServiceInfo
    {
        public ServiceInfo()
        {
            Endpoints = new List<ServiceEndpoint>();
        }

        public List<ServiceEndpoint> Endpoints { get; set; }

        public string IPAddress { get; set; }

        public string MacAddress { get; set; }

        public string GetEndpointUrl(string serviceName)
        {
            if (string.IsNullOrEmpty(serviceName))
            {
                throw new ArgumentNullException("serviceName");
            }

            if (Endpoints == null || Endpoints.Count == 0)
            {
                throw new Exception("No endpoints to get urls for.");
            }

            // The first match wins if two endpoints share a name, and an endpoint with a null Name
            // throws here.
            var endpoint = Endpoints.FirstOrDefault(x => x.Name.ToLower() == serviceName.ToLower());
            if (endpoint == null)
            {
                throw new Exception("Could not find a service with the name " + serviceName);
            }
            var protocol = endpoint.SupportsHttps ? "https://" : "http://";
            return protocol + IPAddress + ":" + endpoint.Port;
        }

        public bool HasService(string serviceName)
        {
            if (string.IsNullOrEmpty(serviceName))
            {
                throw new ArgumentNullException("serviceName");
            }

            // Unlike GetEndpointUrl, a missing or empty endpoint list reports false here instead
            // of throwing.
            if (Endpoints == null || Endpoints.Count == 0)
            {
                return false;
            }

            return Endpoints.Any(x => x.Name.ToLower() == serviceName.ToLower());
        }
    }
}
