/*
 * Provides a fixed sample list of cases, built once when the class is first used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace QuasaNor.Api.Domain
{
    public static class Samples
    {
        static Samples()
        {
            // Wrapped in ReadOnlyCollection, so Add or Remove through Cases throws
            // NotSupportedException; the single CaseDTO inside can still be changed, and that
            // change is visible to every caller.
            Cases = new ReadOnlyCollection<CaseDTO>(new List<CaseDTO>() {
                new CaseDTO {
                    FirstName = "Jane", LastName = "Sampleton",
                    PatientId = "Pid",
                    StudyDate = new DateTime(2013, 10, 17), BirthDate = new DateTime(1988, 09, 3)
                }
            });
        }
        
        public static IList<CaseDTO> Cases { get; private set; }
    }
}
