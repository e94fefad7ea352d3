/*
 * Request that creates a case from a performing physician and a map of field names to values.
 */
using System.Collections.Generic;

namespace QuasaNor.Api.Requests.Core.Cases
{
    public class InsertCaseRequest : BaseRequest, IAuthenticationRequired
    {
        public string PerformingPhysician { get; set; }

        public Dictionary<string, object> Values { get; set; }
    }
}
