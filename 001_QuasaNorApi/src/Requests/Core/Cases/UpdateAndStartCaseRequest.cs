using System.Collections.Generic;
using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.Cases
{
    /// <summary>
    /// Carries the same fields as UpdateCaseRequest but is sent to the updatestart route.
    /// </summary>
    public class UpdateAndStartCaseRequest : BaseRequest, IAuthenticationRequired
    {
        /// <summary>
        /// Case Id of the case to be updated.
        /// </summary>
        public string CaseId { get; set; }

        /// <summary>
        /// Physician performing the examination.
        /// </summary>
        public string PerformingPhysician { get; set; }

        /// <summary>
        /// A collection of field names and field values.
        /// </summary>
        public Dictionary<string, object> Values { get; set; }
    }
}
