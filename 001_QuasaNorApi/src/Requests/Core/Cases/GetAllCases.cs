using System;
using System.Collections.Generic;
using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.Cases
{
    public class GetAllCasesRequest : BaseRequest, IAuthenticationRequired
    {
        /// <summary>
        /// Defaults ask for everything at once: page 0 with PageSize int.MaxValue, sorted Latest.
        /// </summary>
        public GetAllCasesRequest()
        {
            SortBy = CasesSortByDTO.Latest;
            PageIndex = 0;
            PageSize = Int32.MaxValue;
        }

        /// <summary>
        /// An optional value of text to filter results for.
        /// </summary>
        public string SearchText { get; set; }

        /// <summary>
        /// Determines the sorting to be performed on the results. Default is <see cref="CasesSortByDTO.Latest"/>.
        /// </summary>
        public CasesSortByDTO SortBy { get; set; }

        /// <summary>
        /// Provide the option of whether or not to include cases which are open. The default is <c>false</c>.
        /// </summary>
        public bool ExcludeOpen { get; set; }

        /// <summary>
        /// Provide the option of whether or not to include cases which are closed. The default is <c>false</c>.
        /// </summary>
        public bool ExcludeClosed { get; set; }

        /// <summary>
        /// Gets or sets the index of the page to be provided by the service.  Default is 0.
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets the size of a page. <see cref="int.MaxValue"/> will return all rows.
        /// </summary>
        public int PageSize { get; set; }
    }

    /// <summary>
    /// Generic so the paging shape can carry other case types; the non-generic subclass fixes T to
    /// CaseDTO.
    /// </summary>
    public class GetAllCasesResponse<T>
    {
        /// <summary>
        /// No constructor creates this list, so it stays null if the JSON omits it.
        /// </summary>
        public List<T> Cases { get; set; }

        /// <summary>
        /// Gets or sets the index of the page returned by the service.
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets the size of a page returned by the service.  Note: paging is disabled when set to "0".
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// Gets or sets the total number of results found for the query ignoring paged results.
        /// </summary>
        public int TotalCount { get; set; }

        /// <summary>
        /// Gets or sets the total number of pages.
        /// </summary>
        public int TotalPages { get; set; }
    }

    /// <summary>
    /// Used directly and as the base of the review and worklist responses, so changes here reach
    /// all three.
    /// </summary>
    public class GetAllCasesResponse : GetAllCasesResponse<CaseDTO>
    {
    }
}
