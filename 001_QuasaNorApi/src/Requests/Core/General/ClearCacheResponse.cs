/*
 * Result of a cache-clear request; an empty ErrorMessage signals success.
 */
using QuasaNor.Api.Network;

namespace QuasaNor.Api.Requests.Core.General
{
    public class ClearCacheResponse : ValidatingResponse
    {
    }
}
