/*
 * Maps a locally stored case to its SQLite table and converts it to the API's CaseDTO. Besides the
 * case fields, it keeps a StudyDateSorted column, derived from the study and creation dates, so
 * that cases can be ordered by a single value.
 */
using System;
using QuasaNor.Api.Domain;
using SQLite;

namespace QuasaNor.Client.Domain
{
    [Table("StoredCase")]
    public class StoredCase
    {
        /// <summary>
        /// The local row id. It is distinct from CaseId, which ToCase copies into the DTO's Id.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public Int32 Id { get; set; }
        /// <summary>
        /// Has no Column attribute, so the column takes the property name.
        /// </summary>
        public Int32 StoredDeviceId { get; set; }

        [Column("CaseId")]
        public String CaseId { get; set; }
        [Column("FirstName")]
        public String FirstName { get; set; }
        [Column("LastName")]
        public String LastName { get; set; }
        [Column("PatientId")]
        public String PatientId { get; set; }
        [Column("Sex")]
        public String Sex { get; set; }

        [Column("StudyDateSorted")]
        public DateTime StudyDateSorted
        {
            // Falls back to DateCreated when there is no study date, so a case with StudyDate null
            // sorts by its creation date. The value is computed on each read, and the column gets
            // whatever the getter returns when the row is inserted or updated.
            get { return StudyDate == null ? DateCreated : StudyDate.Value; }
            // Values loaded from the table are dropped, so the getter's computed date is what the
            // object reports.
            set { }
        }
        [Column("DateCreated")]
        public DateTime DateCreated { get; set; }
        [Column("StudyDate")]
        public DateTime? StudyDate { get; set; }
        [Column("IsOpen")]
        public Boolean IsOpen { get; set; }
        [Column("AccessionNumber")]
        public String AccessionNumber { get; set; }
        [Column("BirthDate")]
        public DateTime? BirthDate { get; set; }
        [Column("RefPhysician")]
        public String RefPhysician { get; set; }
        [Column("SchPhysician")]
        public String SchPhysician { get; set; }
        [Column("PerformingPhysician")]
        public String PerformingPhysician { get; set; }
        [Column("ProdId")]
        public String ProdId { get; set; }
        [Column("ProdDescription")]
        public String ProdDescription { get; set; }
        [Column("Modality")]
        public String Modality { get; set; }
        [Column("Facility")]
        public String Facility { get; set; }
        [Column("Notes")]
        public String Notes { get; set; }
        [Column("LastStartedOn")]
        public DateTime? LastStartedOn { get; set; }
        [Column("LastClosedOn")]
        public DateTime? LastClosedOn { get; set; }

        /// <summary>
        /// Builds the DTO from this row's fields. The local Id and StoredDeviceId stay on the
        /// client and are not copied.
        /// </summary>
        public CaseDTO ToCase()
        {
            return new CaseDTO
            {
                Id = CaseId,
                FirstName = FirstName,
                LastName = LastName,
                PatientId = PatientId,
                DateCreated = DateCreated,
                StudyDate = StudyDate,
                IsOpen = IsOpen,
                AccessionNumber = AccessionNumber,
                BirthDate = BirthDate,
                RefPhysician = RefPhysician,
                SchPhysician = SchPhysician,
                ProdId = ProdId,
                ProdDescription = ProdDescription,
                Modality = Modality,
                Facility = Facility,
                Notes = Notes,
                LastStartedOn = LastStartedOn,
                LastClosedOn = LastClosedOn,
                Sex = Sex,
            };
        }
    }
}
