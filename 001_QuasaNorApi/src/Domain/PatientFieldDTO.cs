/*
 * Implements IPatientFieldDTO as a plain data object with defaults for a new field.
 */
using System.Collections.Generic;

namespace QuasaNor.Api.Domain
{
    public class PatientFieldDTO : IPatientFieldDTO
    {
        public PatientFieldDTO()
        {
            // Options starts as an empty dictionary rather than null, so entries can be added
            // without a check.
            Options = new Dictionary<string, string>();
            // Any caller that shows fields must treat this -1 default specially; a field only gets
            // a real position once DisplayOrder is set.
            DisplayOrder = -1; // Do not display
        }

        public string Id { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public object DefaultValue { get; set; }

        public PatientFieldDateTypeEnumDTO DataType { get; set; }

        public bool IsRequired { get; set; }

        public int DisplayOrder { get; set; }

        public Dictionary<string, string> Options { get; set; }
    }
}
