/*
 * Parameterless request for every physician; the response does not derive from BaseResponse, so it
 * carries no service version.
 */
using System.Collections.Generic;
using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.Physicians
{
    public class GetAllPhysiciansRequest : BaseRequest
    {
        
    }

    public class GetAllPhysiciansResponse
    {
        public GetAllPhysiciansResponse()
        {
            Physicians = new List<PhysicianDTO>();
        }

        public List<PhysicianDTO> Physicians { get; set; }
    }
}
