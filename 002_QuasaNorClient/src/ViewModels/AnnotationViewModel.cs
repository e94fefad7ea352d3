/*
 * Edit form state for a single stored annotation. LoadForNew or LoadFor sets the mode and fields,
 * the view binds Text and Tag, and Save validates and writes through IStoredAnnotationsService. A
 * null ForAnnotationId means a new annotation is being inserted and a value means an existing one
 * is being edited. The private setter raises the IsEditing and IsInserting notifications along
 * with it.
 */
using System;
using System.Linq;
using QuasaNor.Api.Domain;
using QuasaNor.Client.Domain;
using QuasaNor.Client.Models;
using QuasaNor.Client.Services;

namespace QuasaNor.Client.ViewModels
{
    public class AnnotationViewModel : ViewModelBase
	{
		#region Fields
        private readonly IStoredAnnotationsService _storedAnnotationsService;
		private int? _forAnnotationId;
		private string _text;
	    private string _tag;
		#endregion

        #region Constructor
        public AnnotationViewModel(IStoredAnnotationsService storedAnnotationsService)
		{
            _storedAnnotationsService = storedAnnotationsService;
		}
		#endregion

		#region Properties
		public int? ForAnnotationId
		{
			get
			{
				return _forAnnotationId;
			}

            private set
			{
                _forAnnotationId = value;

                RaisePropertyChanged("ForAnnotationId");
                RaisePropertyChanged("IsEditing");
                RaisePropertyChanged("IsInserting");
			}
		}

		public string Text
		{
			get
			{
				return _text;
			}

			set
			{
				_text = value;

                RaisePropertyChanged("Text");
			}
		}

        public string Tag
        {
            get
            {
                return _tag;
            }

            set
            {
                _tag = value;

                RaisePropertyChanged("Tag");
            }
        }

		public bool IsEditing
		{
			get
			{
                return ForAnnotationId.HasValue;
			}
		}

        public bool IsInserting
        {
            get
            {
                return !ForAnnotationId.HasValue;
            }
        }
		#endregion

        #region Methods
        public void LoadForNew()
        {
            ForAnnotationId = null;
            Text = null;
            Tag = null;
        }

        /// <summary>
        /// Throws InvalidOperationException when the service returns null for the id, before any
        /// field of this view model is changed.
        /// </summary>
        public void LoadFor(int annotationId)
        {
            var annotation = _storedAnnotationsService.GetAnnotationById(annotationId);
            if (annotation == null)
                throw new InvalidOperationException("Annotation id is not found");

            ForAnnotationId = annotation.Id;
             
            Text = annotation.Text;
            Tag = annotation.Tag;
        }

        /// <summary>
        /// Returns an error message if there was an error saving the anntotation
        /// or null if no error occured.
        /// </summary>
        /// <returns>The error message, or null.</returns>
        public string Save()
        {
            // Null or empty text fails first, before any lookup in the store.
            if (string.IsNullOrEmpty(Text))
                return LocalizationExtensions.Translate("TheTextIsRequired");

			// Duplicates are found by exact, case-sensitive text match, and when editing, the
			// record itself is excluded. For example, if annotation 4 already has the text Bleed,
			// editing annotation 4 with Bleed passes. Inserting a new Bleed returns the duplicate
			// message, and bleed in lower case passes.
			var annotations = ForAnnotationId.HasValue ?
				_storedAnnotationsService.GetAllAnnotations().Where(x => x.Text.Equals(Text) && x.Id != ForAnnotationId.Value).ToList() :
				_storedAnnotationsService.GetAllAnnotations().Where(x => x.Text.Equals(Text)).ToList();

            if (annotations.Count() > 0)
            {
                return LocalizationExtensions.Translate("ThereIsAlreadyAnAnnotationWithThisText");
            }

            // Editing refetches the stored record so the change is applied to it, and the code
            // throws if that record can no longer be found.
            var annotation = ForAnnotationId.HasValue ? _storedAnnotationsService.GetAnnotationById(ForAnnotationId.Value) : new StoredAnnotation();
            if (annotation == null) 
            {
                throw new Exception("Couldn't get annotation to update.");
            }

            annotation.Text = Text;
            annotation.Tag = Tag;

            _storedAnnotationsService.InsertOrUpdateAnnotation(annotation);

            // Takes the Id from the saved object, so IsEditing and IsInserting reflect the record
            // just written.
            ForAnnotationId = annotation.Id;

            return null;
        }
	    #endregion
    }
}
