using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Client;
using QuasaNor.Client.FileSystem;
using QuasaNor.Client.Services;
using QuasaNor.Client.ViewModels;
using Recorder;
using Xunit;

namespace MelvaNor.Tests
{
    public class ClientTests
    {
        [Fact]
        public void Connect_authenticates_and_stores_the_device_with_an_encrypted_password()
        {
            using var app = TestApp.Start(withRecorder: true);
            var recorder = app.Recorder;

            var session = app.ConnectToRecorder();

            Assert.True(recorder.State.IsToken(session.AuthenticationToken));
            var devices = TestApp.Resolve<IStoredDevicesService>();
            Assert.Equal("secret", devices.GetDeviceByIpAddress(recorder.IPAddress).Password);
            var stored = devices.GetDeviceByIpAddress(recorder.IPAddress, false).Password;
            Assert.NotEqual("secret", stored);
            // The key is kept in the app's files, so the service of a restarted app decrypts it.
            Assert.Equal("secret", new CryptographyService().DecryptText(stored));

            // A refused login opens no session and leaves the stored device as it was.
            Assert.Null(Connect(recorder, "wrong"));
            Assert.Equal(stored, devices.GetDeviceByIpAddress(recorder.IPAddress, false).Password);
        }

        [Fact]
        public void Scanning_finds_the_recorder_by_broadcast_and_pingback()
        {
            using var app = TestApp.Start(withRecorder: true);
            var recorder = app.Recorder;
            var viewModel = TestApp.Resolve<ScanForDevicesViewModel>();
            using var responded = new ManualResetEventSlim();
            viewModel.DeviceResponded += (sender, e) => responded.Set();

            viewModel.StartPinging();
            Assert.True(TestApp.WaitFor(() => responded.IsSet, 10));
            viewModel.StopPinging();

            var device = viewModel.GetDeviceModelByIPAddress(recorder.IPAddress);
            Assert.Equal(recorder.Port, device.ServiceInfo.Endpoints.Single(x => x.Name == "core").Port);
        }

        [Fact]
        public void Download_stores_the_file_and_the_stored_media_item()
        {
            using var app = TestApp.Start(withRecorder: true);
            var recorder = app.Recorder;
            var session = app.ConnectToRecorder();
            // Auto-download stays off, so the download is the one asked for here.
            var autoDownload = TestApp.Resolve<AutoDownloadService>();
            autoDownload.Enabled = false;
            Assert.True(TestApp.WaitFor(() => !autoDownload.IsWorking));
            var caseItem = StartCaseWithStill(recorder);

            var viewModel = TestApp.Resolve<MediaItemsViewModel>();
            viewModel.ConnectClientTo(session);
            viewModel.ForCase(caseItem, MediaTypeEnumDTO.Image);
            var initialized = viewModel.Initialize();
            Assert.True(TestApp.WaitFor(() => initialized.IsCompleted));
            initialized.GetAwaiter().GetResult();
            var model = Assert.Single(viewModel.MediaItems);
            Assert.False(model.IsStored);

            model.Download();
            // The UI thread is busy while the download runs, so its wake lock is taken late.
            Thread.Sleep(1000);

            Assert.True(TestApp.WaitFor(() => model.IsStored));
            string extension;
            Assert.Equal(RecorderState.GetBytes(model.MediaItem, false, out extension), File.ReadAllBytes(model.FileUrl));
            var stored = TestApp.Resolve<IStoredCasesService>().GetStoredMediaItemByMediaItemId(model.MediaItem.Id);
            Assert.Equal(model.FileUrl, stored.GetLocalLocation());
            Assert.True(File.Exists(stored.GetLocalThumbnailLocation()));
        }

        [Fact]
        public void Auto_download_stores_a_new_still()
        {
            using var app = TestApp.Start(withRecorder: true);
            var recorder = app.Recorder;
            var session = app.ConnectToRecorder();
            var deviceInfo = TestApp.Resolve<DeviceInfoViewModel>();
            deviceInfo.InitializeFor(session);
            deviceInfo.AutoDownloadStills = true;

            StartCaseWithStill(recorder);

            var still = recorder.State.MediaItems.Single();
            var storedCases = TestApp.Resolve<IStoredCasesService>();
            Assert.True(TestApp.WaitFor(() => storedCases.GetStoredMediaItemByMediaItemId(still.Id) != null));
            Assert.True(File.Exists(storedCases.GetStoredMediaItemByMediaItemId(still.Id).GetLocalLocation()));
        }

        [Fact]
        public void A_USB_chunk_is_imported_into_the_store()
        {
            using var app = TestApp.Start();
            var fileSystem = TestApp.Resolve<IFileSystem>();
            var chunkDirectory = Path.Combine(fileSystem.USBCopyLocation, "chunk1");
            Directory.CreateDirectory(chunkDirectory);
            File.WriteAllBytes(Path.Combine(chunkDirectory, "still1.jpg"), new byte[] { 1, 2, 3 });
            File.WriteAllBytes(Path.Combine(chunkDirectory, "still1-thumbnail.jpg"), new byte[] { 4 });
            var description = new MobileCopyChunkDescriptionDTO { ChunkId = "chunk1", ChunkDirectory = "chunk1", Case = new CaseDTO { Id = "usb-case", LastName = "Berg" } };
            description.MediaItems.Add("chunk1/still1.jpg", new MediaItemDTO { Id = "usb-still", CaseId = "usb-case", FilePath = "chunk1/still1.jpg", MediaType = MediaTypeEnumDTO.Image, Index = 1 });
            // Written aside and moved in whole, as a copy that is complete when it appears.
            File.WriteAllText(Path.Combine(fileSystem.TemporaryLocation, "chunk1.txt"), JsonConvert.SerializeObject(description));
            File.Move(Path.Combine(fileSystem.TemporaryLocation, "chunk1.txt"), Path.Combine(fileSystem.USBCopyLocation, "chunk1.txt"));

            var storedCases = TestApp.Resolve<IStoredCasesService>();
            Assert.True(TestApp.WaitFor(() => !Directory.Exists(chunkDirectory)));
            var stored = storedCases.GetStoredMediaItemByMediaItemId("usb-still");
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(stored.GetLocalLocation()));
            Assert.Equal(fileSystem.FolderForDevice(0), Path.GetDirectoryName(stored.GetLocalLocation()));
            Assert.Equal(storedCases.GetStoredCaseByCaseId("usb-case").Id, stored.StoredCaseId);
        }

        /// <summary>
        /// Logs in to the recorder as the connect screen does; null when the login is refused.
        /// </summary>
        private static ConnectionSession Connect(RecorderServer recorder, string password)
        {
            var viewModel = TestApp.Resolve<ConnectToDeviceViewModel>();
            viewModel.LoadFor(recorder.IPAddress);
            viewModel.Username = "admin";
            viewModel.Password = password;
            viewModel.RememberPassword = true;
            var connected = new TaskCompletionSource<ConnectionSession>();
            viewModel.Connect((response, session) => connected.SetResult(session), exception => connected.SetException(exception));
            Assert.True(TestApp.WaitFor(() => connected.Task.IsCompleted));
            return connected.Task.Result;
        }

        /// <summary>
        /// What a user does at the recorder: starts a case and captures a still into it.
        /// </summary>
        private static CaseDTO StartCaseWithStill(RecorderServer recorder)
        {
            recorder.State.UpdateAndStartCase(new UpdateAndStartCaseRequest { Values = new Dictionary<string, object> { { "PatientId", "P1" } } });
            recorder.State.CaptureStill(0);
            return recorder.State.CurrentCase;
        }
    }
}
