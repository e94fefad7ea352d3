using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.Host;
using MelvaNor.Android;
using MelvaNor.Android.Activities;
using Newtonsoft.Json;
using Noodle;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Client;
using QuasaNor.Client.FileSystem;
using Recorder;

// Discovery ports are fixed and the app keeps static state, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MelvaNor.Tests
{
    /// <summary>
    /// The app started as Android starts it (AndroidHost.Start, so MelvaNorApplication.OnCreate
    /// configures the engine), in one fresh data folder for the test run, with the recorder
    /// stand-in in-process when asked. The thread that calls Start is the app's main thread until
    /// Dispose: wait for the app with Pump or WaitFor, never block that thread.
    /// </summary>
    internal sealed class TestApp : IDisposable
    {
        private readonly Thread _mainThread = Thread.CurrentThread;
        private readonly SynchronizationContext _previousContext = SynchronizationContext.Current;

        private readonly RecorderSettings _recorderSettings;

        private TestApp(RecorderServer recorder, RecorderSettings recorderSettings)
        {
            Recorder = recorder;
            _recorderSettings = recorderSettings;
        }

        public static string DataFolder { get; private set; }

        public RecorderServer Recorder { get; }

        [ModuleInitializer]
        internal static void CreateDataFolder()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "MelvaNor.Tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("HOME", Path.Combine(DataFolder, "home"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(DataFolder, "config"));
            Environment.SetEnvironmentVariable("TMPDIR", Path.Combine(DataFolder, "tmp"));
            // The tests wait for what they check, so their actions need not wait at a user's pace.
            AndroidHost.QuietMs = 50;
            AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
            {
                try { Directory.Delete(DataFolder, true); }
                catch (IOException) { }
            };
        }

        /// <summary>
        /// Starts the recorder when asked (settings default to .2 of the phone's /24, PHONE_IP, on a
        /// free port), then the app on the calling thread; returns with the Splash screen shown.
        /// </summary>
        public static TestApp Start(bool withRecorder = false, RecorderSettings recorderSettings = null)
        {
            var phone = Environment.GetEnvironmentVariable("PHONE_IP") ?? "127.0.0.1";
            recorderSettings = recorderSettings ?? new RecorderSettings { IPAddress = phone.Substring(0, phone.LastIndexOf('.')) + ".2", Port = 0 };
            var app = new TestApp(withRecorder ? RecorderServer.Start(recorderSettings) : null, recorderSettings);
            try
            {
                AndroidHost.Start();
            }
            catch
            {
                app.Dispose();
                throw;
            }
            return app;
        }

        public static T Resolve<T>()
        {
            return EngineContext.Resolve<T>();
        }

        /// <summary>
        /// Splash → other device → specify tab → address, user, password → connect; returns the
        /// session once the start page shows.
        /// </summary>
        public ConnectionSession ConnectToRecorder(bool rememberPassword = true)
        {
            AndroidHost.Tap("select_other_device_linearlayout");
            AndroidHost.SwipeTo(1);
            foreach (var field in new[] { ("IPAddressEditText", Recorder.IPAddress), ("UsernameEditText", _recorderSettings.Username), ("PasswordEditText", _recorderSettings.Password) })
            {
                AndroidHost.Clear(field.Item1);
                AndroidHost.Type(field.Item1, field.Item2);
            }
            AndroidHost.Check("RememberPasswordSwitch", rememberPassword);
            AndroidHost.Tap("ConnectButton");
            if (!WaitFor(() => AndroidHost.CurrentActivity is StartPageActivity))
                throw new InvalidOperationException("Not connected:\n" + AndroidHost.Describe());
            return MelvaNorApplication.ConnectionSession;
        }

        /// <summary>
        /// Runs the main looper until the condition holds or the timeout passes.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int timeoutSeconds = 30)
        {
            var end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                    return false;
                AndroidHost.RunFor(50);
            }
            return true;
        }

        /// <summary>
        /// What a USB copy leaves in the app's USB copy folder: the chunk's folder with its stills
        /// and thumbnails, then its description, written aside and moved in whole.
        /// </summary>
        public static void DropUsbChunk(string chunkId, CaseDTO caseItem, int stills)
        {
            var fileSystem = Resolve<IFileSystem>();
            var description = new MobileCopyChunkDescriptionDTO { ChunkId = chunkId, ChunkDirectory = chunkId, Case = caseItem };
            Directory.CreateDirectory(Path.Combine(fileSystem.USBCopyLocation, chunkId));
            for (var i = 1; i <= stills; i++)
            {
                var file = chunkId + "/still" + i + ".jpg";
                File.WriteAllBytes(Path.Combine(fileSystem.USBCopyLocation, file), new byte[] { 1, (byte)i });
                File.WriteAllBytes(Path.Combine(fileSystem.USBCopyLocation, chunkId, "still" + i + "-thumbnail.jpg"), new byte[] { 2 });
                description.MediaItems.Add(file, new MediaItemDTO { Id = chunkId + "-still" + i, CaseId = caseItem.Id, FilePath = file, MediaType = MediaTypeEnumDTO.Image, Index = i });
            }
            File.WriteAllText(Path.Combine(fileSystem.TemporaryLocation, chunkId + ".txt"), JsonConvert.SerializeObject(description));
            File.Move(Path.Combine(fileSystem.TemporaryLocation, chunkId + ".txt"), Path.Combine(fileSystem.USBCopyLocation, chunkId + ".txt"));
        }

        public void Dispose()
        {
            AndroidHost.Stop();
            if (Thread.CurrentThread == _mainThread)
                SynchronizationContext.SetSynchronizationContext(_previousContext);
            Recorder?.Dispose();
        }
    }
}
