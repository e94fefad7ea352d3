/*
 * Parameters for fetching a media file, filling the MediaItemId, Path and Extension route
 * placeholders.
 */
namespace QuasaNor.Api.Requests.Core.Media
{
    public class GetMediaItemFileRequest : BaseRequest
    {
        public string MediaItemId { get; set; }

        public string Path { get; set; }

        public string Extension { get; set; }
    }
}
