/*
 * Edits one stored coversheet: a name, the location of the saved PDF, and an optional pending PDF
 * that replaces it on save. Each PDF has a JPEG preview beside it, whose path
 * GetPreviewLocationFor derives. The pending setter deletes a replaced pending PDF and its preview
 * from disk. Save inserts or updates through the coversheet store, moves the pending preview next
 * to the stored PDF, and reloads the record, which resets the pending location. LoadFor or
 * LoadForNew chooses whether Save inserts or updates.
 */
using System;
using System.IO;
using QuasaNor.Client.Domain;
using QuasaNor.Client.FileSystem;
using QuasaNor.Client.Models;
using QuasaNor.Client.Services;

namespace QuasaNor.Client.ViewModels
{
    public class CoversheetViewModel : ViewModelBase
    {
        private IStoredCoversheetService _storedCoversheetService;
        private IFileSystem _fileSystem;
        private string _name;
        private string _fileLocation;
        private string _pendingFileLocation;
        /// <summary>
        /// Id of the coversheet being edited; null makes Save insert.
        /// </summary>
        private int? _forCoversheet;

        public CoversheetViewModel(IStoredCoversheetService storedCoversheetService, IFileSystem fileSystem)
        {
            _storedCoversheetService = storedCoversheetService;
            _fileSystem = fileSystem;
        }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string FileLocation
        {
            get
            {
                return _fileLocation;
            }

            private set
            {
                _fileLocation = value;
                RaisePropertyChanged("FileLocation");
            }
        }

        public string PendingFileLocation
        {
            get
            {
                return _pendingFileLocation;
            }

            set
            {
                // The value is the same, don't bother changing it.
                if (_pendingFileLocation == value)
                {
                    return;
                }

                // A non-empty value must name an existing file; null or empty clears the pending
                // change.
                if (!string.IsNullOrEmpty(value) && !System.IO.File.Exists(value))
                {
                    throw new InvalidOperationException("You cannot set a pending PDF change to a file that doesn't exist.");
                }

                // If there was an existing pdf in the pending file location, remove it since we're 
                // changing it to a new pdf file.
                if (!string.IsNullOrEmpty(_pendingFileLocation) && System.IO.File.Exists(_pendingFileLocation))
                {
                    System.IO.File.Delete(_pendingFileLocation);

                    if (System.IO.File.Exists(GetPreviewLocationFor(_pendingFileLocation)))
                    {
                        System.IO.File.Delete(GetPreviewLocationFor(_pendingFileLocation));
                    }
                }

                _pendingFileLocation = value;
                RaisePropertyChanged("PendingFileLocation");
                RaisePropertyChanged("IsFileUpdatePending");
            }
        }

        public bool IsFileUpdatePending
        {
            get
            {
                return !string.IsNullOrEmpty(PendingFileLocation);
            }
        }

        public int? ForCoversheet
        {
            get
            {
                return _forCoversheet;
            }

            private set
            {
                _forCoversheet = value;
                RaisePropertyChanged("ForCoversheet");
                RaisePropertyChanged("IsInserting");
                RaisePropertyChanged("IsUpdating");
            }
        }

        public bool IsInserting
        {
            get
            {
                return !ForCoversheet.HasValue;
            }
        }

        public bool IsUpdating
        {
            get
            {
                return ForCoversheet.HasValue;
            }
        }

        /// <summary>
        /// Puts the preview beside the PDF with the extension replaced, so dir/cover.pdf gives
        /// dir/cover-preview.jpg.
        /// </summary>
        public string GetPreviewLocationFor(string pdf)
        {
            return System.IO.Path.Combine(new FileInfo(pdf).Directory.FullName, Path.GetFileNameWithoutExtension(pdf) + "-preview.jpg");
        }

        public void LoadForNew()
        {
            ForCoversheet = null;
            Name = null;
            FileLocation = null;
            // Clearing the pending location here deletes any pending PDF and its preview still on
            // disk.
            PendingFileLocation = null;
        }

        public void LoadFor(int coversheetId)
        {
            var coversheet = _storedCoversheetService.GetStoredCoversheetById(coversheetId);

            if (coversheet == null)
            {
                throw new InvalidOperationException("The coversheet id doesn't exist.");
            }

            Name = coversheet.Name;
            // The store keeps the PDF's name only; the file lies in the coversheet folder.
            FileLocation = Path.Combine(_fileSystem.CoversheetFolder, coversheet.LocalPDFLocation);
            // Clearing the pending location deletes a pending PDF left from earlier editing.
            PendingFileLocation = null;
            ForCoversheet = coversheet.Id;
        }

        public StoredCoversheet Save()
        {
            // An id that no longer resolves leaves coversheet null, so Save falls back to
            // inserting.
            StoredCoversheet coversheet = ForCoversheet.HasValue ? _storedCoversheetService.GetStoredCoversheetById(ForCoversheet.Value) : null;

            if (IsFileUpdatePending)
            {
                // The pending preview is moved here when a file location already exists; a new
                // coversheet's preview moves once the insert has stored its PDF.
                var previewLocation = GetPreviewLocationFor(PendingFileLocation);

                // Move the preview file to the new location and remove the old preview file.
                if (System.IO.File.Exists(previewLocation))
                {
                    if (!string.IsNullOrEmpty(FileLocation))
                    {
                        if (System.IO.File.Exists(GetPreviewLocationFor(FileLocation)))
                        {
                            System.IO.File.Delete(GetPreviewLocationFor(FileLocation));
                        }

                        // The old preview at the current PDF's preview path is removed first, and
                        // the pending preview takes its name.
                        System.IO.File.Move(previewLocation, GetPreviewLocationFor(FileLocation));
                    }
                }
            }

            if (coversheet == null)
            {
                // Captured before the insert, because the insert result decides the target name.
                // When nothing is pending it stays null, and File.Exists on null returns false.
                var pendingPreviewLocation = IsFileUpdatePending ? GetPreviewLocationFor(PendingFileLocation) : null;
                coversheet = _storedCoversheetService.InsertStoredCoversheet(PendingFileLocation, Name);
                if (System.IO.File.Exists(pendingPreviewLocation))
                {
                    // The stored name is relative to the coversheet folder, so the target preview
                    // is derived from the combined path, overwriting any file already there.
                    System.IO.File.Move(pendingPreviewLocation, GetPreviewLocationFor(Path.Combine(_fileSystem.CoversheetFolder, coversheet.LocalPDFLocation)), true);
                }
            }
            else
            {
                coversheet = _storedCoversheetService.UpdateStoredCoversheet(coversheet.Id, Name, IsFileUpdatePending ? PendingFileLocation : null);
            }

            // Reloading refreshes Name and FileLocation from the store. It also sets
            // PendingFileLocation to null, whose setter deletes the pending PDF if it still
            // exists.
            LoadFor(coversheet.Id);

            return coversheet;
        }
    }
}
