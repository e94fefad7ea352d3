/*
 * Request for one physician's annotations, narrowed by filter text; the response's list starts
 * empty rather than null.
 */
using System.Collections.Generic;
using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.Physicians
{
    public class GetAnnotationsRequest : BaseRequest
    {
        public string ForPhysicianId { get; set; }
        public string FilterText { get; set; }
    }

    public class GetAnnotationsResponse : BaseResponse
    {
        public GetAnnotationsResponse()
        {
            Annotations = new List<AnnotationDTO>();
        }

        public List<AnnotationDTO> Annotations { get; set; }
    }
}
