/*
 * Describes the data for an annotation: its text, optional voice-activation key, and specialty and
 * subspecialty classification.
 */
namespace QuasaNor.Api.Domain
{
    public interface IAnnotationDTO
    {
        string Id { get; set; }

        string Text { get; set; }

        bool IsVoiceActivated { get; set; }

        string VoiceActivationKey { get; set; }

        string Specialty { get; set; }

        string Subspecialty { get; set; }    
    }
}
