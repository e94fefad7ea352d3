/*
 * Abstracts converting objects to and from JSON text.
 */
using System;

namespace QuasaNor.Api
{
    public interface IJsonSerializer
    {
        string Serialize(object value);
        
        object Deserialize(string content, Type type);
    }
}
