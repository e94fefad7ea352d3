/*
 * Boots the Android application. OnCreate first installs a certificate check for HTTPS and
 * registers the Android adapter and UI scheduler with the shared client. It then tells the engine
 * which assemblies to scan, migrates stored device passwords, configures the engine, records the
 * installed version and starts the media download service. Next it copies the bundled sample
 * images into internal storage, and when no cases are stored yet it seeds sample cases that each
 * get the first 13 images. The migration must read version.txt before UpdateVersionFile overwrites
 * it, because that file is the only record of the version that ran before.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Runtime;
using QuasaNor.Api.Domain;
using QuasaNor.Client;
using QuasaNor.Client.Domain;
using QuasaNor.Client.Services;
using MelvaNor.Android.Activities;
using Noodle;
using Noodle.Engine;
using Xamarin;
using SQLite;

namespace MelvaNor.Android
{
    [Application(Label = "MelvaNor", Theme = "@style/Theme.MelvanorMaterial", Icon = "@drawable/ic_launcher", Debuggable = false)]
	public class MelvaNorApplication : Application
	{
        /// <summary>
        /// Created on the first read of RobotoMediumTypeface and then shared by all callers for the
        /// life of the process.
        /// </summary>
        private static Typeface _robotoMediumTypeface;
        public static ConnectionSession ConnectionSession { get; set; }

        /// <summary>
        /// Compared byte by byte with the hash of a server certificate that failed normal
        /// validation.
        /// </summary>
        private readonly byte[] _apiCertHash = { 0x7C, 0x06, 0xB0, 0xE4, 0xBC, 0x63, 0x5C, 0x41, 0x93, 0x7C, 0x17, 0xD0, 0x2D, 0x0F, 0xEA, 0x2D, 0xC1, 0xFA, 0xC6, 0xFA };

        public MelvaNorApplication(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
           
        }

        public override void OnCreate()
        {
            base.OnCreate();

            ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) =>
            {
                // Certificates that pass the platform's own checks are accepted without looking at
                // the hash.
                if (sslPolicyErrors == SslPolicyErrors.None) return true;

                var hashMatch = false;
                // these are byte[s]
                var certHash = certificate.GetCertHash();

                // A hash of a different length can never match, so hashMatch stays false;
                // otherwise the first differing byte ends the loop and rejects the certificate.
                if (certHash.Length == _apiCertHash.Length)
                {
                    hashMatch = true;
                    for (var i = 0; i < certHash.Length; ++i)
                    {
                        if (certHash[i] != _apiCertHash[i])
                        {
                            hashMatch = false;
                            break;
                        }
                    }
                }

                return hashMatch;
            };

            Insights.Initialize("YOUR_INSIGHTS_API_KEY", this, false);

            App.InstallApplication(new AndroidApp());
            // OnCreate runs on the main thread, so this scheduler posts continuations to the UI
            // thread.
            App.SetUITaskScheduler(TaskScheduler.FromCurrentSynchronizationContext());

            // The engine scans only these three assemblies: this app and the two dependency
            // registrar assemblies.
            EngineContext.AssemblyFinder = new MelvaNorAssemblyFinder(
                typeof(MelvaNorApplication).Assembly,
                typeof(QuasaNor.Client.DependencyRegistrar).Assembly,
                typeof(QuasaNor.Api.DependencyRegistrar).Assembly
            );

            // Runs before UpdateVersionFile so it still sees the version written by the previous
            // launch.
            RunMigrationsBeforeDatabaseIsStarted();

			EngineContext.Configure(false);

            UpdateVersionFile();

            var mediaDownloadService = EngineContext.Current.Resolve(typeof (IMediaDownloadService)) as IMediaDownloadService;
            // A failed or mismatched resolve yields null through the as cast, and the service is
            // then simply not started.
            if (mediaDownloadService != null)
                mediaDownloadService.Start();

            CopySampleAndDefaultFilesFromAssetsToInternal();

            CreateSampleCases();

            LoadAssemblies();
        }

        private static void LoadAssemblies()
        {
            // Round-trips an empty CaseDTO through JSON, which per the note below makes sure every
            // assembly the DTO refers to gets referenced.
            var json = Util.SerializeToJsonString(new CaseDTO());
            Util.DeserializeJsonStringToObject<CaseDTO>(json);
            // use dto so that all assemblies are referenced
        }

        private void CreateSampleCases()
        {
            var storedCasesService = EngineContext.Current.Resolve(typeof (IStoredCasesService)) as IStoredCasesService;
            var fileSystem = EngineContext.Current.Resolve(typeof (QuasaNor.Client.FileSystem.IFileSystem)) as QuasaNor.Client.FileSystem.IFileSystem;

            if (storedCasesService != null)
            {
                // Samples are seeded only while the store holds no cases, so later launches skip
                // this whole block, including the image copies into the device folder.
                if (!storedCasesService.GetStoredCases(new QuasaNor.Api.Requests.Core.Cases.GetAllCasesRequest(), null).Any())
                {
                    var cases = Samples.Cases;
                    
                    foreach (var dto in cases)
                    {
                        // Each sample gets a fresh id from a random file name minus its extension,
                        // e.g. "abcd1234.xyz" gives "abcd1234", and is stored under device id 100.
                        dto.Id = Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
                        storedCasesService.SyncCase(dto, new StoredDevice { Id = 100 });
                    }

                    var files =
                        Directory.GetFiles(Application.Context.GetFileStreamPath("Images").AbsolutePath)
                            .Where(x => !x.Contains("-thumbnail"))
                            .OrderBy(x => int.Parse(Regex.Replace(Path.GetFileNameWithoutExtension(x), "[^0-9]", ""))).ToList();
                    
                    foreach (var dto in cases)
                    {
                        // The case is read back by id after SyncCase so each media item can carry
                        // the stored row's Id as StoredCaseId.
                        var storedCase = storedCasesService.GetStoredCaseByCaseId(dto.Id);
                        
                        foreach (var still in files.Take(13).Where(still => !still.Contains("-thumbnail")))
                        {
                            CreateSampleMediaItem(fileSystem, storedCasesService, storedCase, still, MediaTypeEnumDTO.Image);
                        }
                    }
                }
            }
        }

        private void CreateSampleMediaItem(QuasaNor.Client.FileSystem.IFileSystem fileSystem, IStoredCasesService storedCasesService, StoredCase storedCase, string file, MediaTypeEnumDTO mediaType)
        {
            // Derives the thumbnail path from the image path, e.g. ".../sample3.jpg" becomes
            // ".../sample3.temppp" and then ".../sample3-thumbnail.jpg", matching the names the
            // asset copy writes.
            var thumbFile = Path.ChangeExtension(file, ".temppp").Replace(".temppp","-thumbnail.jpg");

            // The copy gets a random name that keeps the original extension, and the thumbnail
            // copy uses that name plus "-thumbnail.jpg", so the pair stays linked by name inside
            // device 100's folder.
            var newFilename = Path.Combine(fileSystem.FolderForDevice(100), Path.ChangeExtension(Path.GetRandomFileName(), Path.GetExtension(file)));
            var newThumbFileName = Path.Combine(fileSystem.FolderForDevice(100), Path.GetFileNameWithoutExtension(newFilename) + "-thumbnail.jpg");

            System.IO.File.Copy(file, newFilename);
            System.IO.File.Copy(thumbFile, newThumbFileName);

            var item = new StoredMediaItem
            {
                CaseId = storedCase.CaseId,
                MediaItemId = Path.ChangeExtension(Path.GetRandomFileName(), ""),
                MediaType = mediaType,
                LocalFileLocation = newFilename,
                StoredCaseId = storedCase.Id
            };
            storedCasesService.InsertStoredMediaItem(item);
        }

        private void CopySampleAndDefaultFilesFromAssetsToInternal()
        {
            Directory.CreateDirectory(Application.Context.GetFileStreamPath("Images").AbsolutePath);
            // Copies the 13 bundled samples, sample1 to sample13, each with its "-thumbnail" twin,
            // on every launch.
            for (var i = 1; i <= 13; i++)
            {
                // OpenOrCreate does not truncate, so the asset bytes are written over any existing
                // copy starting at its beginning.
                var file = new FileStream(Application.Context.GetFileStreamPath("Images").AbsolutePath + "/sample" + i + ".jpg", FileMode.OpenOrCreate);
                var data = Assets.Open("sample" + i + ".jpg");

                data.CopyTo(file);
                file.Close();
                data.Close();

                file = new FileStream(Application.Context.GetFileStreamPath("Images").AbsolutePath + "/sample" + i + "-thumbnail.jpg", FileMode.OpenOrCreate);
                data = Assets.Open("sample" + i + "-thumbnail.jpg");

                data.CopyTo(file);
                file.Close();
                data.Close();
            }
        }

        private void RunMigrationsBeforeDatabaseIsStarted()
        {
            var filenameForCache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "version.txt");
            var versionFileExists = File.Exists(filenameForCache);
            string oldVersionString = null;

            if (versionFileExists)
            {
               oldVersionString = File.ReadAllText(filenameForCache);
            }
           
            var versionCode = PackageManager.GetPackageInfo(PackageName, 0).VersionCode;
            var versionName = PackageManager.GetPackageInfo(PackageName, 0).VersionName;

            // Joins the version name and code, e.g. name "1.2" with code 5 gives 1.2.5, and name
            // "1.2.0" with code 7 gives 1.2.0.7.
            var newVersion = Version.Parse(versionName + "." + versionCode);
            
	        // A missing or empty version.txt, as on a first install, passes null as the old
	        // version.
	        EncryptStoredDevicesMigration(!string.IsNullOrEmpty(oldVersionString) ? Version.Parse(oldVersionString) : null, !string.IsNullOrEmpty(newVersion.ToString()) ? Version.Parse(newVersion.ToString()) : null);
        }

	    private void EncryptStoredDevicesMigration(Version oldVersion, Version newVersion)
	    {
            // 1.2.0
            if (oldVersion == null || newVersion == null || (oldVersion < Version.Parse("1.2.0") && newVersion >= Version.Parse("1.2.0")))
            {
                using (var db = new SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "medxmobile.db"), true))
                {
                    var columns = db.GetTableInfo("StoredDevice");

                    // An empty column list means the StoredDevice table does not exist yet, as on
                    // a fresh database, so there is nothing to encrypt.
                    if (columns.Any())
                    {
                        var cryptographyService = EngineContext.Current.Resolve(typeof(ICryptographyService)) as ICryptographyService;

                        var storedDevices = db.Table<StoredDevice>();

                        foreach (var storedDevice in storedDevices)
                        {
                            // Each stored password is replaced by its encrypted form and written
                            // back one row at a time.
                            storedDevice.Password = cryptographyService.EncryptText(storedDevice.Password);
                            db.Update(storedDevice, typeof (StoredDevice));
                        }
                    }
                }
            }
        }

	    private void UpdateVersionFile()
	    {
	        var filenameForCache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "version.txt");

	        // If reading the package info fails, these defaults give "0.0"; if only the code read
	        // fails, the code stays 0, so "1.2" becomes 1.2.0.
	        var versionCode = 0;
	        var versionName = "0";

            try
            {
                versionName = PackageManager.GetPackageInfo(PackageName, 0).VersionName;
                versionCode = PackageManager.GetPackageInfo(PackageName, 0).VersionCode;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            File.WriteAllText(filenameForCache, Version.Parse(versionName + "." + versionCode).ToString());

            using (var file = new Java.IO.File(filenameForCache))
            {
                var mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                mediaScanIntent.SetData(global::Android.Net.Uri.FromFile(file));
                Application.Context.SendBroadcast(mediaScanIntent);
            }
        }

		public static Typeface RobotoMediumTypeface
		{
			get
			{
				if (_robotoMediumTypeface == null)
				{
					_robotoMediumTypeface = Typeface.CreateFromAsset(Application.Context.Assets, "Roboto-Medium.ttf");
				}
				return _robotoMediumTypeface;
			}
		}

        /// <summary>
        /// Hands the engine a fixed list of assemblies; GetAssemblies returns the list itself, so
        /// anything added through AddAssembly or by a caller shows up in later calls.
        /// </summary>
        private class MelvaNorAssemblyFinder : IAssemblyFinder
        {
            private readonly List<Assembly> _assemblies = new List<Assembly>();

            public MelvaNorAssemblyFinder(params Assembly[] assemblies)
            {
                foreach (var assembly in assemblies)
                    _assemblies.Add(assembly);
            }

            public List<Assembly> GetAssemblies()
            {
                return _assemblies;
            }

            public void AddAssembly(Assembly assembly)
            {
                _assemblies.Add(assembly);
            }
        }
    }
}
