using SQLite;
using System;

namespace QuasaNor.Client.Domain
{
    [Table("StoredAnnotation")]
    public class StoredAnnotation
    {
        [PrimaryKey, AutoIncrement]
        public Int32 Id { get; set; }

        /// <summary>
        /// The text displayed along with the annotation.
        /// </summary>
        [Column("Text")]
        public String Text { get; set; }

        /// <summary>
        /// The tag used to represent it in the annotation.
        /// </summary>
        [Column("Tag")]
        public String Tag { get; set; }

        /// <summary>
        /// Throws a NullReferenceException if the first annotation's Text is null.
        /// </summary>
        public static Int32 CompareByText(StoredAnnotation annotation1, StoredAnnotation annotation2)
        {
            return annotation1.Text.CompareTo(annotation2.Text);
        }
    }
}
