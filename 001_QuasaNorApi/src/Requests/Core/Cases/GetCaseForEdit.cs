/*
 * Request and response for loading a case's editable state: its ID, the performing physician and
 * per-field values.
 */
using System.Collections.Generic;
using QuasaNor.Api.Models;

namespace QuasaNor.Api.Requests.Core.Cases
{
    public class GetCaseForEditRequest : BaseRequest, IAuthenticationRequired
    {
        public string CaseId { get; set; }
    }

    public class GetCaseForEditResponse : ValidatingResponse
    {
        /// <summary>
        /// Values starts empty rather than null, so callers can iterate or add without a null
        /// check.
        /// </summary>
        public GetCaseForEditResponse()
        {
            Values = new List<EditingPatientFieldModel>();
        }

        public string PerformingPhysicianId { get; set; }

        public List<EditingPatientFieldModel> Values { get; set; }

        public string CaseId { get; set; }
    }
}
