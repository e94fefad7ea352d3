/*
 * Request that lists a case's media items, optionally filtered to one media type, and a response
 * that holds them.
 */
using System.Collections.Generic;
using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.Media
{
    public class GetMediaItemsForCaseRequest : BaseRequest, IAuthenticationRequired
    {
        public string ForCaseId { get; set; }

        /// <summary>
        /// Filter only for media items of this type.
        /// </summary>
        public MediaTypeEnumDTO? MediaType { get; set; }
    }

    public class GetMediaItemsForCaseResponse : BaseResponse
    {
        public GetMediaItemsForCaseResponse()
        {
            // Starts empty, so a response that was never filled yields no items instead of null.
            MediaItems = new List<MediaItemDTO>();
        }

        public List<MediaItemDTO> MediaItems { get; set; }
    }
}
