using System.Collections.Generic;
using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.General
{
    public class GetAvailableDrivesRequest : BaseRequest, IAuthenticationRequired
    {
    }

    /// <summary>
    /// AllDrives has no constructor default, so it is null unless the JSON sets it.
    /// </summary>
    public class GetAvailableDrivesResponse : BaseResponse
    {
        /// <summary>
        /// Gets all drives.
        /// </summary>
        /// <value>
        /// All drives.
        /// </value>
        public List<string> AllDrives { get; set; }
    }
}
