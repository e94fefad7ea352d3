/*
 * Defines the data contract for a patient case. It includes identity and demographic fields, study
 * and physician details, open state, media counts and free-form user-defined values. CaseDTO
 * implements it and adds members that callers holding only this interface cannot see.
 */
using System;
using System.Collections.Generic;

namespace QuasaNor.Api.Domain
{
    public interface ICaseDTO
    {
        string Id { get; set; }

        string FirstName { get; set; }

        string LastName { get; set; }

        int Index { get; set; }

        string PatientId { get; set; }

        string Sex { get; set; }

        string AccessionNumber { get; set; }

        /// <summary>
        /// Nullable, so a case can exist without a known birth or study date; DateCreated, by
        /// contrast, is always present.
        /// </summary>
        DateTime? BirthDate { get; set; }

        string RefPhysician { get; set; }

        string SchPhysician { get; set; }

        string ProdId { get; set; }

        string ProdDescription { get; set; }
 
        string Modality { get; set; }

        DateTime? StudyDate { get; set; }

        string Facility { get; set; }

        string Notes { get; set; }

        bool IsOpen { get; set; }

        string PerformaingPhysicianId { get; set; }

        string UserId { get; set; }

        string PerformingPhysician { get; set; }

        /// <summary>
        /// CaseDTO.StudyDateSorted falls back to this value when StudyDate is null.
        /// </summary>
        DateTime DateCreated { get; set; }

        int NumberOfVideos { get; set; }

        int NumberOfStills { get; set; }

        /// <summary>
        /// Extra values keyed by name; values are untyped objects, so readers must cast them
        /// themselves.
        /// </summary>
        Dictionary<string, object> UserDefined { get; set; }

        /// <summary>
        /// Both are nullable and stay null until the case has been started or closed.
        /// </summary>
        DateTime? LastStartedOn { get; set; }

        DateTime? LastClosedOn { get; set; }
    }
}
