/*
 * Supplies the folders the client keeps media, device files, coversheets and USB copies in,
 * creating each folder the first time its path is read. The constructor creates the media folder,
 * and the logo setter copies a chosen image into that folder, named logo plus the source file's
 * extension.
 */
using System;
using System.IO;
using System.Linq;

namespace QuasaNor.Client.FileSystem
{
    public class FileSystem : IFileSystem
    {
        public FileSystem()
        {
            if (!Directory.Exists(MediaLocation)) { Directory.CreateDirectory(MediaLocation); }
        }

        // System file locations
        public virtual String TemporaryLocation { get { return Path.GetTempPath(); } }
        public virtual String MediaLocation { get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); } }

        public virtual String USBCopyLocation
        {
            get
            {
                // Lives under the temporary folder, not the media folder. Both the USB watcher and
                // the chunk path resolver read this property.
                var path = Path.Combine(Path.GetTempPath(), "MelvaNor/USBCopy");
                if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                
                return path;
            }
        }

        public virtual String FolderForDevice(Int32 deviceId)
        {
            // For id 0 this is the Device0 folder, where USB-copied media is moved.
            var path = Path.Combine(MediaLocation, "Device" + deviceId);
            if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
            
            return path; 
        }

        public virtual String CoversheetFolder
        {
            get
            {
                String path = Path.Combine(MediaLocation, "Coversheets");
                if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                
                return path;
            }
        }

        public virtual String ConvertPathToRelative(string path)
        {
            return path;
        }

        public virtual String LogoLocation
        {
            get
            {
                // Null when no file named logo, with any extension, exists.
                return Directory.GetFiles(MediaLocation, "logo.*").FirstOrDefault();
            }
            set
            {
                if (String.IsNullOrEmpty(value)) { throw new Exception("You must provide a logo path"); }
                if (!File.Exists(value)) { throw new Exception("The logo file doesn't exist."); }

                // GetTempFileName already returns a full path and creates an empty file there.
                // That file is deleted because File.Copy fails on an existing target.
                String path = Path.Combine(Path.GetTempPath(), Path.GetTempFileName());
                if (File.Exists(path)) { File.Delete(path); }

                File.Copy(value, path);
                if (!File.Exists(path)) { throw new Exception("Unable to copy logo to temporary location."); }

                // Any existing logo is removed first so that only one logo.* file remains for the
                // getter to find.
                if (File.Exists(LogoLocation)) { File.Delete(LogoLocation); }
                File.Move(path, Path.Combine(new FileInfo(MediaLocation).FullName, "logo" + Path.GetExtension(value)));

            }
        }
    }
}
