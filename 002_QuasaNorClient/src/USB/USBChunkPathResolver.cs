/*
 * Turns a path from a USB chunk description into a full path inside the USB copy folder, and
 * rejects any path that resolves outside it.
 */
using QuasaNor.Client.FileSystem;
using System;
using System.IO;

namespace QuasaNor.Client.USB
{
    public class USBChunkPathResolver : IUSBChunkPathResolver
    {
        private string _usbChunkDirectory;
        private IFileSystem _fileSystem;

        public USBChunkPathResolver(IFileSystem fileSystem)
        {
            _fileSystem = fileSystem;
            _usbChunkDirectory = fileSystem.USBCopyLocation;
        }

        public string ResolvePath(string path)
        {
            path = path.Replace(@"\", Path.DirectorySeparatorChar.ToString()).Replace("/", Path.DirectorySeparatorChar.ToString());

            // One leading separator is removed so that Path.Combine treats the path as relative; a
            // rooted second argument would replace the base.
            if (path.StartsWith(Path.DirectorySeparatorChar.ToString())) { path = path.Substring(1); }

            var resolvedPath = Path.IsPathRooted(path) ? path : Path.Combine(_usbChunkDirectory, path);
            var fullPath = Path.GetFullPath(resolvedPath);
            var baseDirectory = Path.GetFullPath(_usbChunkDirectory).TrimEnd(Path.DirectorySeparatorChar);

            // The separator suffix keeps sibling folders such as USBCopyOld from passing. For
            // example, "..\x.txt" becomes USBCopy/../x.txt, resolves next to USBCopy, and throws.
            if (!fullPath.Equals(baseDirectory, StringComparison.Ordinal) &&
                !fullPath.StartsWith(baseDirectory + Path.DirectorySeparatorChar, StringComparison.Ordinal))
            {
                throw new InvalidOperationException("The path does not resolve to a location within the USB copy directory.");
            }

            return fullPath;
        }
    }
}
