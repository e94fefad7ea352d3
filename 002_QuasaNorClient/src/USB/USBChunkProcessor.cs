/*
 * Imports one USB-copied chunk. It reads a JSON chunk description, syncs the chunk's case into
 * local storage, moves each listed media file and its thumbnail into the Device0 folder, and
 * records a StoredMediaItem for each, firing MediaItemCreated once per imported item. The
 * description file is deleted before any media is moved, the chunk folder is deleted last, and the
 * media scanner is told about the removed paths. Process returns false when a step outside the
 * per-item loop throws.
 */
using Android.App;
using Android.Media;
using QuasaNor.Api.Domain;
using QuasaNor.Client.Domain;
using QuasaNor.Client.FileSystem;
using QuasaNor.Client.Services;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;

namespace QuasaNor.Client.USB
{
    public class USBChunkProcessor : IUSBChunkProcessor
    {
        private readonly IUSBChunkPathResolver _usbChunkPathResolver;
        private readonly IStoredCasesService _storedCasesService;
        private readonly IFileSystem _fileSystem;

        public USBChunkProcessor(IUSBChunkPathResolver usbChunkPathResolver, IStoredCasesService storedCasesService, IFileSystem fileSystem)
        {
            _usbChunkPathResolver = usbChunkPathResolver;
            _storedCasesService = storedCasesService;
            _fileSystem = fileSystem;
        }

        public event EventHandler MediaItemCreated;

        public Boolean Process(String chunkTextFile)
        {
            try
            {
                var mobileChunkDescription = JsonConvert.DeserializeObject(File.ReadAllText(chunkTextFile), typeof(MobileCopyChunkDescriptionDTO)) as MobileCopyChunkDescriptionDTO;
                if (mobileChunkDescription == null) { throw new Exception("Couldn't deserialize the mobile chunk from the text file."); }

                // Deleting the description first means the polling watcher does not report it
                // again on its next pass.
                File.Delete(chunkTextFile);
                MediaScannerConnection.ScanFile(global::Android.App.Application.Context, new[] { chunkTextFile }, new[] { "*/*" }, null);

                // Returns the stored case row whose Id is written into each new StoredMediaItem.
                var storedCase = _storedCasesService.SyncCase(mobileChunkDescription.Case);

                foreach (var mediaItemFileLocation in mobileChunkDescription.MediaItems.Keys)
                {
                    // An exception for one item drops only that item, and the loop goes on to the
                    // next.
                    try
                    {
                        var pathToMediaItem = _usbChunkPathResolver.ResolvePath(mediaItemFileLocation);
                        var thumbnailFile = Directory.GetFiles(new FileInfo(pathToMediaItem).Directory.FullName, Path.GetFileNameWithoutExtension(pathToMediaItem) + "-thumbnail.*").FirstOrDefault();

                        // Items that lack the media file or a -thumbnail file beside it are
                        // skipped and left in the chunk folder.
                        if (!File.Exists(pathToMediaItem)) { continue; }
                        if (String.IsNullOrEmpty(thumbnailFile) || !File.Exists(thumbnailFile)) { continue; }

                        var mediaItem = mobileChunkDescription.MediaItems[mediaItemFileLocation];
                        var existingStoredMediaItem = _storedCasesService.GetStoredMediaItemByMediaItemId(mediaItem.Id);
                        // An item already stored under the same remote id is skipped, so a
                        // repeated chunk creates no duplicates.
                        if (existingStoredMediaItem != null) { continue; }

                        var targetPath = Path.Combine(_fileSystem.FolderForDevice(0), Path.ChangeExtension(Path.GetRandomFileName(), Path.GetExtension(pathToMediaItem)));
                        while (File.Exists(targetPath)) { targetPath = Path.Combine(_fileSystem.FolderForDevice(0), Path.ChangeExtension(Path.GetRandomFileName(), Path.GetExtension(pathToMediaItem))); }

                        // For example, the random name ab12cd34.efg with a .mp4 source becomes
                        // ab12cd34.mp4, and a .jpg thumbnail becomes ab12cd34-thumbnail.jpg, which
                        // is the pattern GetLocalThumbnailLocation searches for.
                        var targetThumbnailPath = targetPath.Substring(0, targetPath.LastIndexOf(".", StringComparison.OrdinalIgnoreCase)) + "-thumbnail" + Path.GetExtension(thumbnailFile);

                        File.Move(pathToMediaItem, targetPath);
                        // The old path is scanned so the media store learns that the file has left
                        // the USB copy folder.
                        MediaScannerConnection.ScanFile(global::Android.App.Application.Context, new[] { pathToMediaItem }, new[] { "*/*" }, null);

                        File.Move(thumbnailFile, targetThumbnailPath);

                        var storedMediaItem = new StoredMediaItem { CaseId = mobileChunkDescription.Case.Id, MediaItemId = mediaItem.Id, MediaType = mediaItem.MediaType, LocalFileLocation = targetPath, StoredCaseId = storedCase.Id, Index = mediaItem.Index };

                        _storedCasesService.InsertStoredMediaItem(storedMediaItem);

                        var args = new MediaDownloadCompletedEventArgs(mobileChunkDescription.Case, mediaItem, storedMediaItem);

                        var mediaItemCreated = MediaItemCreated;
                        if (mediaItemCreated != null) { mediaItemCreated(this, args); }
                    }
                    catch (Exception)
                    {
                    }
                }

                var chunkDirectory = _usbChunkPathResolver.ResolvePath(mobileChunkDescription.ChunkDirectory);
                // This delete is not recursive, so it throws if skipped items remain in the
                // folder, and Process then returns false.
                Directory.Delete(chunkDirectory);
                MediaScannerConnection.ScanFile(global::Android.App.Application.Context, new[] { chunkDirectory }, new[] { "*/*" }, null);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
