/*
 * Implements IMediaItemDTO and adds two read-only paths derived from FilePath: one swaps a DICOM
 * file for a bitmap beside it, and one normalises separators to forward slashes.
 */
using System;

namespace QuasaNor.Api.Domain
{
    public class MediaItemDTO : IMediaItemDTO
    {
        public string Id { get; set; }

        public MediaTypeEnumDTO MediaType { get; set; }

        public string CaseId { get; set; }

        public string FilePath { get; set; }

        public bool IsFLLoop { get; set; }

        public string AnnotationText { get; set; }

        public DateTime DateCreated { get; set; }

        public int Index { get; set; }

        public int SessionNumber { get; set; }

        public string SOPInstanceUID { get; set; }

        public long MediaFileSize { get; set; }

        public bool DicomStored { get; set; }

        public bool DicomCommited { get; set; }

        /// <summary>
        /// Returns FilePath with its extension changed to .bmp when it ends in ".dcm"; for example,
        /// "x/a.dcm" becomes "x/a.bmp". The check is case-sensitive, so ".DCM" passes through
        /// unchanged, as do null and empty paths.
        /// </summary>
        public string ImagePath
        {
            get
            {
                if (string.IsNullOrEmpty(FilePath))
                    return FilePath;

                return FilePath.EndsWith(".dcm") ? System.IO.Path.ChangeExtension(FilePath, ".bmp") : FilePath;
            }            
        }

        /// <summary>
        /// First collapses each doubled backslash to one, then turns every backslash into "/"; for
        /// example, "C:\\\\a\\b.bmp" becomes "C:/a/b.bmp". FilePath must be non-null, because
        /// Replace is called on it directly.
        /// </summary>
        public string ConvertedFilePath
        {
            get { return FilePath.Replace("\\\\", "\\").Replace("\\", "/"); }
        }        
    }
}
