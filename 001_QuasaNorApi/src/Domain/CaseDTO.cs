/*
 * Holds one patient case (demographics, study details, physicians and media counts) as a plain
 * data object that implements ICaseDTO. It adds members beyond the interface: AutoPrint, Archive,
 * the computed StudyDateSorted and a display-oriented ToString. The media counts start at zero and
 * UserDefined starts as an empty dictionary, so a new instance never has a null UserDefined unless
 * a caller assigns one.
 */
using System;
using System.Collections.Generic;

namespace QuasaNor.Api.Domain
{
    public class CaseDTO : ICaseDTO
    {
        public CaseDTO()
        {
            NumberOfStills = 0;
            NumberOfVideos = 0;
            UserDefined = new Dictionary<string, object>();
        }

        /// <summary>
        /// Static and assignable, so replacing this delegate changes the fallback text that
        /// ToString returns for every instance that has no name.
        /// </summary>
        public static Func<string> UnknownTextBuilder = () => "Unknown";

        public string Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public int Index { get; set; }

        public string PatientId { get; set; } // Medical Record Num

        public string Sex { get; set; }

        public string AccessionNumber { get; set; }

        public DateTime? BirthDate { get; set; }

        public string RefPhysician { get; set; }

        public string SchPhysician { get; set; }

        public string ProdId { get; set; }

        public string ProdDescription { get; set; }

        public string Modality { get; set; }

        public DateTime? StudyDate { get; set; }

        /// <summary>
        /// Read-only sort key: StudyDate when it has a value, otherwise DateCreated, so cases
        /// without a study date still order by when they were created.
        /// </summary>
        public DateTime? StudyDateSorted
        {
            get { return StudyDate.HasValue ? StudyDate.Value : DateCreated; }
        }

        public string Facility { get; set; }

        public string Notes { get; set; }

        public bool IsOpen { get; set; }

        public string PerformaingPhysicianId { get; set; }

        public string UserId { get; set; }

        public string PerformingPhysician { get; set; }

        /// <summary>
        /// AutoPrint and Archive are not on ICaseDTO, so code holding only the interface cannot
        /// read them.
        /// </summary>
        public bool AutoPrint { get; set; }

        public bool Archive { get; set; }

        public DateTime DateCreated { get; set; }

        public int NumberOfVideos { get; set; }

        public int NumberOfStills { get; set; }

        public Dictionary<string, object> UserDefined { get; set; }

        public DateTime? LastStartedOn { get; set; }

        public DateTime? LastClosedOn { get; set; }

        /// <summary>
        /// Picks the first non-empty form: "Last, First", then last name alone, then first name
        /// alone, then UnknownTextBuilder(). Each name part is shortened separately, so the result
        /// for two long names can reach 50+3+2+50+3 = 108 characters.
        /// </summary>
        public override string ToString()
        {
            int maxNameLength = 50;

            if (!string.IsNullOrEmpty(FirstName) && !string.IsNullOrEmpty(LastName))
                return string.Format("{0}, {1}", Ellipses(LastName, maxNameLength), Ellipses(FirstName, maxNameLength));

            if (!string.IsNullOrEmpty(LastName))
                return Ellipses(LastName, maxNameLength);

            if (!string.IsNullOrEmpty(FirstName))
                return Ellipses(FirstName, maxNameLength);

            return UnknownTextBuilder();
        }

        /// <summary>
        /// Cuts a value longer than max to its first max characters and appends "...", so the
        /// output can be max+3 long; for example, a 60-character name with max 50 becomes 53
        /// characters. Null or empty input is returned unchanged.
        /// </summary>
        private string Ellipses(string value, int max = 50)
        {
            return string.IsNullOrEmpty(value) ? value : value.Length > max ? value.Substring(0, max) + "..." : value;
        }
    }
}
