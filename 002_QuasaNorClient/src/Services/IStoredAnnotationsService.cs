/*
 * Stored annotation access: listing, insert-or-update, lookup and deletion by int id, and syncing
 * from a list of AnnotationDTO values.
 */
using Noodle;
using System.Collections.Generic;
using QuasaNor.Client.Data;
using QuasaNor.Client.Domain;
using SQLite;
using QuasaNor.Api.Domain;

namespace QuasaNor.Client.Services
{
    public interface IStoredAnnotationsService
    {
        List<StoredAnnotation> GetAllAnnotations();
        void InsertOrUpdateAnnotation(StoredAnnotation annotation);
        void DeleteAnnotationById(int annotationId);
        StoredAnnotation GetAnnotationById(int annotationId);
        void SyncAnnotations(List<AnnotationDTO> annotations);
    }
}
