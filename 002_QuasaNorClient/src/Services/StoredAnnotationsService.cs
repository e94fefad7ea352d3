/*
 * Reads and writes StoredAnnotation rows, running every database access inside IDatabaseService's
 * locked connection action. An Id of 0 decides whether InsertOrUpdateAnnotation inserts or
 * updates. SyncAnnotations merges an incoming list into the local table; it only inserts missing
 * annotations and never updates or deletes rows.
 */
namespace QuasaNor.Client.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuasaNor.Api.Domain;
    using QuasaNor.Client.Data;
    using QuasaNor.Client.Domain;

    public class StoredAnnotationsService : IStoredAnnotationsService
    {
        private readonly IDatabaseService _databaseService;

        public StoredAnnotationsService(IDatabaseService databaseService)
        {
            _databaseService = databaseService;
        }

        /// <summary>
        /// Re-reads the whole table into a new list on every call.
        /// </summary>
        public List<StoredAnnotation> GetAllAnnotations()
        {
            List<StoredAnnotation> storedAnnotations = null;

            _databaseService.RunLockedActionOnConnection(connection =>
                                                         storedAnnotations =
                                                         connection.Table<StoredAnnotation>().ToList());
            return storedAnnotations;
        }

        public void InsertOrUpdateAnnotation(StoredAnnotation annotation)
        {
            _databaseService.RunLockedActionOnConnection(connection =>
                                                         {
                                                             if (annotation.Id == 0)
                                                             {
                                                                 connection.Insert(annotation);
                                                             }
                                                             else
                                                             {
                                                                 connection.Update(annotation);
                                                             }
                                                         });
        }

        public void DeleteAnnotationById(int annotationId)
        {
            _databaseService.RunLockedActionOnConnection(connection => connection.Delete(annotationId, typeof(StoredAnnotation)));
        }

        public StoredAnnotation GetAnnotationById(int annotationId)
        {
            StoredAnnotation storedAnnotation = null;

            // Returns null when no row has this Id.
            _databaseService.RunLockedActionOnConnection(
                connection =>
                storedAnnotation =
                connection.Table<StoredAnnotation>().SingleOrDefault(x => x.Id == annotationId));
            return storedAnnotation;
        }

        /// <summary>
        /// Text matching ignores case throughout. The stored list is reloaded after each insert, so
        /// a text repeated within annotations is inserted only once: of two incoming Lesion entries
        /// without specialty, the second finds the first and is skipped.
        /// </summary>
        public void SyncAnnotations(List<AnnotationDTO> annotations)
        {
            var storedAnnotations = GetAllAnnotations();

            foreach (var annotation in annotations)
            {
                // With neither specialty nor subspecialty, any stored row with the same text
                // counts as present, whatever its Tag.
                if (string.IsNullOrEmpty(annotation.Specialty) && string.IsNullOrEmpty(annotation.Subspecialty))
                {
                    if (!storedAnnotations.Any(x => x.Text.Equals(annotation.Text, StringComparison.OrdinalIgnoreCase)))
                    {
                        InsertOrUpdateAnnotation(new StoredAnnotation {Text = annotation.Text});
                        storedAnnotations = GetAllAnnotations();
                    }
                }
                else if (!
                         storedAnnotations.Any(
                             x =>
                             x.Text.Equals(annotation.Text, StringComparison.OrdinalIgnoreCase) && string.Equals(x.Tag, annotation.Subspecialty, StringComparison.OrdinalIgnoreCase)))
                {
                    // For all other entries, a match needs both the text and a Tag equal to
                    // Subspecialty, ignoring case. Specialty itself is never stored, so entries
                    // that differ only in Specialty collapse into one row.
                    InsertOrUpdateAnnotation(new StoredAnnotation {Text = annotation.Text, Tag = annotation.Subspecialty});
                    storedAnnotations = GetAllAnnotations();
                }
            }
        }
    }
}
