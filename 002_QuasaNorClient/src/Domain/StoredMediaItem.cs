using System;
using System.IO;
using System.Linq;
using QuasaNor.Api.Domain;
using QuasaNor.Client.Models;
using SQLite;

namespace QuasaNor.Client.Domain
{
    [Table("StoredMediaItem")]
    public class StoredMediaItem
    {
        /// <summary>
        /// A local reference to the media item.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public Int32 Id { get; set; }

        /// <summary>
        /// A reference to the media item on the remote end.
        /// </summary>
        [Column("MediaItemId")]
        public String MediaItemId { get; set; }

        /// <summary>
        /// The id of the case this is associated with.
        /// </summary>
        [Column("CaseId")]
        public String CaseId { get; set; }

        /// <summary>
        /// A reference to the local case.
        /// </summary>
        [Column("StoredCaseId")]
        public Int32 StoredCaseId { get; set; }

        /// <summary>
        /// The type of media item this is.
        /// </summary>
        [Column("MediaType")]
        public MediaTypeEnumDTO MediaType { get; set; }

        /// <summary>
        /// The local file location, either absolute or relative to the application data folder.
        /// </summary>
        [Column("LocalFileLocation")]
        public String LocalFileLocation { get; set; }

        /// <summary>
        /// The text that appears on the media item.
        /// </summary>
        [Column("AnnotationText")]
        public String AnnotationText { get; set; }

        /// <summary>
        /// The index of the media item to display it on projectors in.
        /// </summary>
        [Column("Index")]
        public Int32 Index { get; set; }

        /// <summary>
        /// The case passed in must match this item's CaseId, because the model links the two.
        /// </summary>
        public MediaItemModel ToMediaItemModel(CaseDTO caseItem)
        {
            if (caseItem.Id != CaseId) { throw new InvalidOperationException("Cannot create an offline media item model for a case that this media item isn't for."); }

            return new MediaItemModel(new MediaItemDTO { Id = MediaItemId, AnnotationText = AnnotationText, CaseId = CaseId, MediaType = MediaType, Index = Index }, caseItem, this);
        }

        public String GetLocalThumbnailLocation()
        {
            var mediaFile = new FileInfo(GetLocalLocation());
            // Searches by LocalFileLocation's base name in the folder of the resolved location.
            var thumbnailFile = mediaFile.Directory.GetFiles(Path.GetFileNameWithoutExtension(LocalFileLocation) + "-thumbnail.*").FirstOrDefault();
            // With no thumbnail, a still image serves as its own thumbnail. A video gets an empty
            // string.
            if (thumbnailFile == null) { return MediaType != MediaTypeEnumDTO.Video ? GetLocalLocation() : ""; }

            return thumbnailFile.FullName;
        }

        public String GetLocalLocation()
        {
            // Absolute paths under ApplicationData are used as they are. Anything else is joined
            // onto that folder, so "Device0/a.jpg" becomes "<ApplicationData>/Device0/a.jpg".
            if (LocalFileLocation.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))) { return LocalFileLocation; }
            return new FileInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/" + LocalFileLocation).FullName;
        }
    }
}
