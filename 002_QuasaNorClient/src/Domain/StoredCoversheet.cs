using System;
using QuasaNor.Api.Domain;
using SQLite;

namespace QuasaNor.Client.Domain
{
    [Table("StoredCoversheet")]
    public class StoredCoversheet
    {
        [PrimaryKey, AutoIncrement]                
        public Int32 Id { get; set; }       

        /// <summary>
        /// The name of the coversheet.
        /// </summary>
        [Column("CaseId")]
        public String Name { get; set; }

        /// <summary>
        /// If this is the selected default coversheet type for a procedure.
        /// </summary>
        [Column("IsDefault")]
        public Boolean IsDefault { get; set; }

        /// <summary>
        /// The location of the on-device pdf to be sent back to the site.
        /// </summary>
        [Column("LocalPDFLocation")]
        public String LocalPDFLocation { get; set; }
    }
}
