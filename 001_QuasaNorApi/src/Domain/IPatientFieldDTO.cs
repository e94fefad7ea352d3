/*
 * Defines the data contract for a configurable patient field: its name, label, value type,
 * default, whether it is required, display order and a set of string options.
 */
using System.Collections.Generic;

namespace QuasaNor.Api.Domain
{
    public interface IPatientFieldDTO
    {
        string Id { get; set; }

        string Name { get; set; }

        string DisplayName { get; set; }

        object DefaultValue { get; set; }

        PatientFieldDateTypeEnumDTO DataType { get; set; }

        bool IsRequired { get; set; }

        int DisplayOrder { get; set; }

        Dictionary<string, string> Options { get; set; }
    }
}
