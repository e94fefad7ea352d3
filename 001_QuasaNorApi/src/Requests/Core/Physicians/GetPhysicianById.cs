/*
 * Request that looks up one physician by ID; the response returns it as a PhysicianDTO.
 */
using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.Physicians
{
    public class GetPhysicianByIdRequest : BaseRequest
    {
        public string PhysicianId { get; set; }
    }

    public class GetPhysicianByIdResponse : BaseResponse
    {
        public PhysicianDTO Physician { get; set; }
    }
}
