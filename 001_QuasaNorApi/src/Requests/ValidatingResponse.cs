/*
 * Response whose success follows from ErrorMessage: null or empty means success, and any text
 * means failure.
 */
namespace QuasaNor.Api.Requests
{
    public class ValidatingResponse : BaseResponse
    {
        public string ErrorMessage { get; set; }

        public bool IsSuccessful
        {
            get { return string.IsNullOrEmpty(ErrorMessage); }
        }
    }
}
