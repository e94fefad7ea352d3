/*
 * Plain data object for one physician annotation: its text, sharing flag, voice-activation
 * settings and specialty tags, with no behaviour of its own.
 */
using System.Diagnostics.CodeAnalysis;

namespace QuasaNor.Api.Domain
{
    public class AnnotationDTO : IAnnotationDTO
    {
        public string Id { get; set; }

        public string PhysicianId { get; set; }

        public string Text { get; set; }

        public bool IsShared { get; set; }

        public bool IsVoiceActivated { get; set; }

        public string VoiceActivationKey { get; set; }

        public string Specialty { get; set; }

        public string Subspecialty { get; set; }
    }
}
