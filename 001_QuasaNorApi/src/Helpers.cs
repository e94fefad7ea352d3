using System;
using System.Text;
using Newtonsoft.Json;
using Noodle;

namespace QuasaNor.Api
{
    /// <summary>
    /// Discovery ports and byte-level JSON helpers shared by network code.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// Gets the UDP port being used for broadcasting service discovery messages.
        /// </summary>
        /// <value>
        /// The broadcast UDP port.
        /// </value>
        public static readonly int BroadcastUdpPort = 8199;

        /// <summary>
        /// Gets the TCP port being used for connecting to services on the same subnet directly.
        /// </summary>
        /// <value>
        /// The direct broadcast TCP port.
        /// </value>
        public static readonly int DirectBroadcastTcpPort = 8198;

        /// <summary>
        /// Writes the object as JSON and returns its UTF-8 bytes, the form DeserializeObject reads
        /// back.
        /// </summary>
        public static byte[] SerializeObject(object objectToSerialize, Type type)
        {
            var json = JsonConvert.SerializeObject(objectToSerialize);
            return Encoding.UTF8.GetBytes(json);
        }

        /// <summary>
        /// Expects UTF-8 JSON bytes; a JSON null yields null rather than an instance.
        /// </summary>
        public static object DeserializeObject(byte[] data, Type type)
        {
            var jsonString = Encoding.UTF8.GetString(data);
            return JsonConvert.DeserializeObject(jsonString, type);
        }

        public static bool IsSimulator
        {
            get
            {
                return true;
            }
        }
    }
}
