/*
 * Declares the enumerations used by the case, media and patient-field types. Each member has an
 * explicit value, so the number it stores as is fixed.
 */
namespace QuasaNor.Api.Domain
{
    public enum CasesSortByDTO
    {
        Newest = 0,
        Latest = 1
    }

    public enum MediaTypeEnumDTO
    {
        Image = 0, Video = 1
    }

    /// <summary>
    /// Stored as a byte whose value is the ASCII code of a letter; for example, VideoOverIP is 'V',
    /// which is 86.
    /// </summary>
    public enum ModuleTypeDTO : byte
    {
        VideoOverIP = (byte)'V',
        Fluorescence = (byte)'F',
        Dicom = (byte)'D',
        Phaco = (byte)'P'
    }

    public enum PatientFieldDateTypeEnumDTO
    {
        String = 0,
        Date = 1,
        DateTime = 2,
        Integer = 3,
        Boolean = 4,
        Option = 5
    }
}
