/*
 * Request for the patient fields tied to a physician, with a flag for including native fields.
 */
using System.Collections.Generic;
using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.PatientFields
{
    public class GetPatientFieldsRequest : BaseRequest, IAuthenticationRequired
    {
        public string PhysicianId { get; set; }

        public bool IncludeNative { get; set; }
    }

    public class GetPatientFieldsResponse : BaseResponse
    {
        public GetPatientFieldsResponse()
        {
            // Starts empty rather than null, so callers can iterate it straight away.
            PatientFields = new List<PatientFieldDTO>();
        }

        public List<PatientFieldDTO> PatientFields { get; set; }
    }
}
