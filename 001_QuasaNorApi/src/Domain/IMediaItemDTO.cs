/*
 * Defines the data contract for one captured image or video that belongs to a case through CaseId.
 * It also carries capture order, session, file location and size, and DICOM storage status.
 */
using System;

namespace QuasaNor.Api.Domain
{
    public interface IMediaItemDTO
    {
        string Id { get; set; }
        
        MediaTypeEnumDTO MediaType { get; set; }

        string CaseId { get; set; }

        string FilePath { get; set; }

        bool IsFLLoop { get; set; }

        string AnnotationText { get; set; }

        DateTime DateCreated { get; set; }

        int Index { get; set; }

        int SessionNumber { get; set; }

        string SOPInstanceUID { get; set; }

        /// <summary>
        /// A long, so file sizes above the int range still fit.
        /// </summary>
        long MediaFileSize { get; set; }

        bool DicomStored { get; set; }

        bool DicomCommited { get; set; }
    }
}
