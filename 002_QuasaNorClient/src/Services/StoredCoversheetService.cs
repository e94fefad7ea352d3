/*
 * Keeps coversheet records in the SQLite store and their pdf files in the CoversheetFolder from
 * IFileSystem, passing each database step to IDatabaseService as a callback. A coversheet's pdf is
 * named from its row id, so insertion writes the row first, moves the supplied file into place,
 * and then updates the row with the file name. Name uniqueness is checked by loading every
 * coversheet, and deletion removes the row before the files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuasaNor.Client.Data;
using QuasaNor.Client.Domain;
using QuasaNor.Client.FileSystem;
using SQLite;

namespace QuasaNor.Client.Services
{
    public class StoredCoversheetService : IStoredCoversheetService
    {
        private readonly IDatabaseService _databaseService;
        private readonly IFileSystem _fileSystem;

        public StoredCoversheetService(IDatabaseService databaseService, IFileSystem fileSystem)
        {
            _databaseService = databaseService;
            _fileSystem = fileSystem;
        }

        public List<StoredCoversheet> GetAllStoredCoversheets()
        {
            // Assigned inside the callback, so the method returns whatever the callback set by the
            // time RunLockedActionOnConnection returns.
            List<StoredCoversheet> storedCoversheets = null;
            _databaseService.RunLockedActionOnConnection(connection =>
            {
                storedCoversheets = connection.Table<StoredCoversheet>().OrderBy(x => x.Name).ToList();
            });

            return storedCoversheets;
        }

        public StoredCoversheet InsertStoredCoversheet(string tempLocalFileLocation, string name)
        {
            if (string.IsNullOrEmpty(tempLocalFileLocation)) throw new InvalidOperationException("You must provide a pdf to be stored as the coversheet.");
            if (string.IsNullOrEmpty(name)) throw new InvalidOperationException("You must provide a name.");
            if (!System.IO.File.Exists(tempLocalFileLocation)) throw new InvalidOperationException("The file location doesn't exist.");
            // Names are compared with ordinal, case-sensitive string equality, so 'Ward' and
            // 'ward' can both exist.
            if (GetAllStoredCoversheets().Any(x => x.Name == name)) throw new InvalidOperationException($"The name '{name}' already exists.");

            StoredCoversheet newCoversheet = null;
            _databaseService.RunLockedActionOnConnection(connection =>
            {
                // Only Name is set before the insert; LocalPDFLocation is filled in after the file
                // has been moved.
                newCoversheet = new StoredCoversheet();
                newCoversheet.Name = name;
                connection.Insert(newCoversheet);
            });

            //  Move the pdf to the coversheet folder.
            var pdfName = GetPDFNameForCoversheetId(newCoversheet.Id);
            // The name comes from the Id read back after the insert: for Id 7 this gives
            // coversheet7.pdf inside CoversheetFolder.
            var pdfLocation = GetPDFLocationForCoversheetName(pdfName);
            // File.Move throws if the destination exists, so any leftover file with this name is
            // removed first.
            if (System.IO.File.Exists(pdfLocation)) System.IO.File.Delete(pdfLocation);
            // Because the file is moved rather than copied, the temporary file no longer exists at
            // its original path once this returns.
            System.IO.File.Move(tempLocalFileLocation, pdfLocation);

            //  Update the coversheet to save the pdf name.
            newCoversheet.LocalPDFLocation = pdfName;
            // LocalPDFLocation holds only the file name, not the folder, and this second write
            // persists it; if the move above throws, the row is left without a pdf name.
            _databaseService.RunLockedActionOnConnection(connection =>
            {
                connection.Update(newCoversheet);
            });

            return newCoversheet;
        }

        public StoredCoversheet UpdateStoredCoversheet(int coversheetId, string name = null, string newPdfLocation = null)
        {
            // A missing id fails here, before any name or file change is attempted.
            var coversheet = GetStoredCoversheetById(coversheetId);
            if (coversheet == null) throw new InvalidOperationException($"The coversheet id {coversheetId} doesn't exist.");

            //  Update the name.
            if (!string.IsNullOrEmpty(name))
            {
                // Excluding the coversheet's own id lets a call that keeps the same name pass.
                if (GetAllStoredCoversheets().Any(x => x.Id != coversheetId && x.Name == name))
                    throw new InvalidOperationException($"The name '{name}' is already being used.");
                coversheet.Name = name;
            }

            //  update the pdf.
            if (!string.IsNullOrEmpty(newPdfLocation))
            {
                if (!System.IO.File.Exists(newPdfLocation)) throw new InvalidOperationException("The file given doesn't exist.");
                // The pdf name depends only on the id, so a new pdf replaces the old file under
                // the same name.
                var pdfName = GetPDFNameForCoversheetId(coversheet.Id);
                var pdfLocation = GetPDFLocationForCoversheetName(pdfName);
                if (System.IO.File.Exists(pdfLocation)) System.IO.File.Delete(pdfLocation);
                System.IO.File.Move(newPdfLocation, pdfLocation);
                coversheet.LocalPDFLocation = pdfName;
            }

            // The row is written even when neither a name nor a pdf was given.
            _databaseService.RunLockedActionOnConnection(connection =>
            {
                connection.Update(coversheet);
            });

            return coversheet;
        }

        public StoredCoversheet GetStoredCoversheetById(int id)
        {
            StoredCoversheet storedCoversheet = null;
            _databaseService.RunLockedActionOnConnection(connection =>
            {
                storedCoversheet = connection.Table<StoredCoversheet>().Where(x => x.Id == id).FirstOrDefault();
            });

            return storedCoversheet;
        }

        public void DeleteCoversheetById(int id)
        {
            var coversheet = GetStoredCoversheetById(id);
            // An unknown id is ignored without error.
            if (coversheet == null) return;
            // The row is deleted first, and the file cleanup below cannot undo it.
            _databaseService.RunLockedActionOnConnection(connection =>
            {
                connection.Delete(id, typeof(StoredCoversheet));
            });

            try
            {
                // Both the stored LocalPDFLocation value and the path rebuilt from the id are
                // checked, so a file in either form is removed.
                if (System.IO.File.Exists(coversheet.LocalPDFLocation)) System.IO.File.Delete(coversheet.LocalPDFLocation);
                var pdfLocation = GetPDFLocationForCoversheetName(GetPDFNameForCoversheetId(id));
                if (System.IO.File.Exists(pdfLocation)) System.IO.File.Delete(pdfLocation);
            }
            catch (Exception ex)
            {
                // File errors are only written to the console, so a failed file delete does not
                // surface after the row is gone.
                Console.WriteLine($"Problem deleteing coversheet pdf. {ex.Message}");
            }
        }

        private string GetPDFLocationForCoversheetName(string name)
        {
            return System.IO.Path.Combine(_fileSystem.CoversheetFolder, name);
        }

        private string GetPDFNameForCoversheetId(int id)
        {
            return $"coversheet{id}.pdf";
        }
    }
}
