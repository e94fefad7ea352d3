/*
 * Empty request and response types for inserting a physician; neither carries any data.
 */
namespace QuasaNor.Api.Requests
{
    public class InsertPhysicianRequest
    {
    }

    public class InsertPhysicianResponse
    {
    }
}
