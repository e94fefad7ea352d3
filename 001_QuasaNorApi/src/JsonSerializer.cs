/*
 * Thin IJsonSerializer wrapper around Newtonsoft's JsonConvert with default settings, used by
 * NetworkService to build JSON request bodies.
 */
using System;
using Newtonsoft.Json;

namespace QuasaNor.Api
{
    public class JsonSerializer : IJsonSerializer
    {
        public string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public object Deserialize(string content, Type type)
        {
            return JsonConvert.DeserializeObject(content, type);
        }
    }
}
