/*
 * Stores a surgical description with an optional title and produces a short display text for it.
 */
using System;
using SQLite;

namespace QuasaNor.Client.Domain
{
    [Table("StoredSurgicalDescription")]
    public class StoredSurgicalDescription
    {
        [PrimaryKey, AutoIncrement]
        public Int32 Id { get; set; }

        public String Title { get; set; }
        public String Description { get; set; }

        public override String ToString()
        {
            if (!String.IsNullOrEmpty(Title)) { return Title; }
            if (String.IsNullOrEmpty(Description)) { return ""; }
            // A 45-character description shows its first 30 characters plus "...", giving 33
            // characters. A description of exactly 30 characters is returned whole.
            if (Description.Length > 30) { return Description.Substring(0, 30) + "..."; }

            return Description;
        }
    }
}
