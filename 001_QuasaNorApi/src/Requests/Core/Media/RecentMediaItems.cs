using System;
using System.Collections.Generic;
using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.Media
{
    public class RecentMediaItemsRequest : BaseRequest
    {
        public RecentMediaItemsRequest()
        {
            // int.MaxValue leaves the count effectively unlimited unless a caller sets a smaller
            // cap.
            MaximumNumber = int.MaxValue;
        }

        /// <summary>
        /// The maximum number of minutes in the past a media item must have been created to be considered recent.
        /// </summary>
        public long MinutesAgo { get; set; }

        /// <summary>
        /// The maximum number of media items to be generated.
        /// The default value is <see cref="Int32.MaxValue"/>
        /// </summary>
        public int MaximumNumber { get; set; }

        /// <summary>
        /// Filter only for media items of this type.
        /// </summary>
        public MediaTypeEnumDTO? MediaType { get; set; }

    }

    /// <summary>
    /// Does not derive from BaseResponse, so it has no ServiceVersion; both lists start empty.
    /// </summary>
    public class RecentMediaItemsResponse
    {
        public RecentMediaItemsResponse()
        {
            MediaItems = new List<MediaItemDTO>();
            Cases = new List<CaseDTO>();
        }
    
        public List<MediaItemDTO> MediaItems { get; set; } 

        public List<CaseDTO> Cases { get; set; } 
    }
}
