using System;
using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.Cases
{
    public class GetReviewCasesRequest : BaseRequest, IAuthenticationRequired
    {
        /// <summary>
        /// Defaults to page 0 with PageSize int.MaxValue, so one page holds all results.
        /// </summary>
        public GetReviewCasesRequest()
        {
            PageIndex = 0;
            PageSize = Int32.MaxValue;
        }

        /// <summary>
        /// An optional value of text to filter results for.
        /// </summary>
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets the index of the page to be provided by the service.  Default is 0.
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets the size of a page.  Setting value to "0" will disable paging.
        /// </summary>
        public int PageSize { get; set; }
    }

    /// <summary>
    /// Reuses the paged CaseDTO list shape of GetAllCasesResponse.
    /// </summary>
    public class GetReviewCasesResponse : GetAllCasesResponse
    {
    }
}
