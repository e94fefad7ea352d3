/*
 * Request that deletes several media items in one call, listed by their IDs.
 */
using System.Collections.Generic;

namespace QuasaNor.Api.Requests.Core.Media
{
    public class DeleteMediaItemRequest : BaseRequest, IAuthenticationRequired
    {
        public DeleteMediaItemRequest()
        {
            // Starts as an empty list so IDs can be added directly.
            MediaItemIds = new List<string>();
        }

        public List<string> MediaItemIds { get; set; }
    }

    public class DeleteMediaItemResponse : ValidatingResponse
    {
    }
}
