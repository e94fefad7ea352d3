/*
 * Tests of how media moves between a simulated recorder and the phone app, checked through what
 * the app's screens describe. Each test first calls StartConnected, which starts the app linked to
 * the recorder and sets auto-download. It then calls StartCase to create a case with stills and
 * videos on the recorder, and taps current_case_textview to open that case's grid. From there it
 * drives the screens with AndroidHost taps, swipes, menu choices and dialog answers. It checks the
 * results in AndroidHost.Describe() text, in records from IStoredCasesService and in files on
 * disk. Work that runs in the background is awaited with TestApp.WaitFor, which polls a condition.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Host;
using Android.Widget;
using MelvaNor.Android;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Client;
using QuasaNor.Client.Domain;
using QuasaNor.Client.FileSystem;
using QuasaNor.Client.Services;
using QuasaNor.Client.ViewModels;
using Recorder;
using Xunit;
using Uri = Android.Net.Uri;

namespace MelvaNor.Tests
{
    /// <summary>
    /// Case media, the viewer, downloads, auto-download, delete, sharing and local cases, driven
    /// through the app's screens with stills and videos made on the recorder.
    /// </summary>
    public class MediaJobsTests
    {
        [Fact]
        public void A_case_shows_its_media_with_counts_thumbnails_annotations_and_its_fields_and_the_poll_adds_new_stills()
        {
            // With auto-download off, nothing is stored on the phone unless the test starts a
            // download.
            using var app = StartConnected(autoDownload: false);
            // StartCase captures the stills before it records the videos, so items[0] and items[1]
            // are the stills and items[2] is the video.
            StartCase(app.Recorder, "Media", 2, 1);
            var items = app.Recorder.State.MediaItems;
            // The annotation is set on the recorder's state before the case is opened, and it
            // shows as the "Polyp" caption beside the first thumbnail.
            items[0].AnnotationText = "Polyp";

            AndroidHost.Tap("current_case_textview");

            var screen = AndroidHost.Describe();
            // Describe marks the selected tab with an asterisk, and each tab title carries its
            // count: two stills and one video.
            Assert.Contains("tabs: \"Stills (2)\"* | \"Videos (1)\" | \"Info\"", screen);
            Assert.Contains("/media/thumbnail/" + items[0].Id + " (215 bytes) | \"Polyp\"", screen);
            Assert.Contains("/media/thumbnail/" + items[1].Id + " (215 bytes)", screen);
            // Tab 1 is Videos, whose grid holds only items[2].
            AndroidHost.SwipeTo(1);
            Assert.Contains("/media/thumbnail/" + items[2].Id + " (215 bytes)", AndroidHost.Describe());

            // A still captured while the grid is open becomes items[3]; it appears only after the
            // app's poll fetches it, so the test waits with a limit of 15.
            app.Recorder.State.CaptureStill(0);
            AndroidHost.SwipeTo(0);
            Assert.True(TestApp.WaitFor(() => AndroidHost.Describe().Contains("/media/thumbnail/" + items[3].Id + " (215 bytes)"), 15));
            // The Stills tab count follows the poll: 2 plus the new still gives 3.
            Assert.Contains("\"Stills (3)\"", AndroidHost.Describe());

            // Tab 2 is Info, which lists the case fields set by StartCase, including the last name
            // "Media".
            AndroidHost.SwipeTo(2);
            screen = AndroidHost.Describe();
            Assert.Contains("\"Patient ID\"", screen);
            Assert.Contains("\"Media\"", screen);
            Assert.DoesNotContain("Archive", screen);
        }

        [Fact]
        public void The_viewer_opens_at_the_tapped_item_swipes_between_items_and_plays_a_recorder_video_from_its_url()
        {
            using var app = StartConnected(autoDownload: false);
            StartCase(app.Recorder, "Viewer", 2, 1);
            var items = app.Recorder.State.MediaItems;
            AndroidHost.Tap("current_case_textview");

            // Row 1 of the Stills grid opens the viewer at the second still. The title joins the
            // last name and "Jo", and "2 of 2" counts only that tab's stills.
            AndroidHost.PickRow("gridView", 1);
            var screen = AndroidHost.Describe();
            Assert.Contains("MediaItemActivity \"Viewer, Jo\" - 2 of 2", screen);
            Assert.Contains("/media/file/" + items[1].Id + " (1340 bytes)", screen);
            Assert.Contains("menu: [action_download] \"Download\" | [action_openin] \"Open In\" | [action_delete] \"Delete\"", screen);
            // Swiping inside the viewer moves between the items of the same tab.
            AndroidHost.SwipeTo(0);
            Assert.Contains("- 1 of 2", AndroidHost.Describe());
            Assert.Contains("/media/file/" + items[0].Id + " (1340 bytes)", AndroidHost.Describe());

            // Back returns to the grid, and tab 1 is then chosen so that row 0 is the video
            // items[2].
            AndroidHost.Back();
            AndroidHost.SwipeTo(1);
            AndroidHost.PickRow("gridView", 0);
            // Tapping the video's image sends an ActionView intent out of the app, which
            // LeftIntents records. Its URL is the item's file URL with "/file.mp4" appended.
            AndroidHost.Tap("imageView");
            var play = AndroidHost.LeftIntents.Last();
            Assert.Equal(Intent.ActionView, play.Action);
            Assert.Equal(MelvaNorApplication.ConnectionSession.ServiceInfo.GetMediaItemFileUrl(items[2].Id) + "/file.mp4", play.Data.ToString());
        }

        [Fact]
        public void A_recorder_video_does_not_play_from_a_core_older_than_1_2()
        {
            var phone = Environment.GetEnvironmentVariable("PHONE_IP") ?? "127.0.0.1";
            using var app = StartConnected(autoDownload: false, new RecorderSettings { IPAddress = phone.Substring(0, phone.LastIndexOf('.')) + ".2", Port = 0, CoreVersion = "1.1.0" });
            StartCase(app.Recorder, "OldCore", 0, 1);
            AndroidHost.Tap("current_case_textview");
            AndroidHost.SwipeTo(1);
            AndroidHost.PickRow("gridView", 0);
            // For a video on core 1.1.0, the viewer menu offers no Open In.
            Assert.DoesNotContain("action_openin", AndroidHost.Describe());

            AndroidHost.Tap("imageView");

            // No intent leaves the app; a toast explains that the video must be downloaded first.
            Assert.Empty(AndroidHost.LeftIntents);
            Assert.Equal("The recorder cannot stream this video; download it first.", AndroidHost.Toasts.Last());
        }

        [Fact]
        public void Download_from_the_grid_stores_the_case_the_item_and_its_files_under_the_device_folder()
        {
            using var app = StartConnected(autoDownload: false);
            var caseItem = StartCase(app.Recorder, "Download", 1, 0);
            var still = app.Recorder.State.MediaItems.Single();
            AndroidHost.Tap("current_case_textview");

            // A long press starts selection on row 0, and the download is then chosen from the
            // selection menu.
            AndroidHost.LongPressRow("gridView", 0);
            AndroidHost.ChooseMenuItem("itemsselectdownload");
            // The UI thread is busy while the download runs, so its wake lock is taken late.
            new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).Post(() => Thread.Sleep(1000));
            AndroidHost.AnswerDialog("Download");

            var storedCases = TestApp.Resolve<IStoredCasesService>();
            // The download runs in the background, so the test polls until the stored record for
            // the still exists.
            Assert.True(TestApp.WaitFor(() => storedCases.GetStoredMediaItemByMediaItemId(still.Id) != null));
            var stored = storedCases.GetStoredMediaItemByMediaItemId(still.Id);
            var folder = TestApp.Resolve<IFileSystem>().FolderForDevice(MelvaNorApplication.ConnectionSession.Device.Id);
            string extension;
            // GetBytes gives the recorder's full-size bytes when its flag is false and the
            // thumbnail bytes when it is true. The out extension is not checked.
            Assert.Equal(RecorderState.GetBytes(still, false, out extension), File.ReadAllBytes(stored.GetLocalLocation()));
            // The full-size file sits directly in the folder that IFileSystem assigns to the
            // connected device's id.
            Assert.Equal(folder, Path.GetDirectoryName(stored.GetLocalLocation()));
            Assert.Equal(RecorderState.GetBytes(still, true, out extension), File.ReadAllBytes(stored.GetLocalThumbnailLocation()));
            // The stored item is linked to the stored case made for the recorder case, not only to
            // a media id.
            Assert.Equal(storedCases.GetStoredCaseByCaseId(caseItem.Id).Id, stored.StoredCaseId);
            Assert.True(TestApp.WaitFor(() => AndroidHost.Describe().Contains("(215 bytes) | item_loading_indicator")));

            // The Wi-Fi drops during a download: it waits in the queue for the network to return.
            var downloads = TestApp.Resolve<IMediaDownloadService>();
            // The original PHONE_IP is saved so the finally block can restore it after drop
            // overwrites it.
            var phone = Environment.GetEnvironmentVariable("PHONE_IP");
            EventHandler drop = (sender, e) => { Environment.SetEnvironmentVariable("PHONE_IP", "0.0.0.0"); app.Recorder.Dispose(); };
            downloads.DownloadStarting += drop;
            // The newly captured still becomes MediaItems.Last(), which is the item queued below.
            app.Recorder.State.CaptureStill(0);
            try
            {
                downloads.QueueDownload(caseItem, app.Recorder.State.MediaItems.Last(), MelvaNorApplication.ConnectionSession.Device, MelvaNorApplication.ConnectionSession.ServiceInfo);
                // Once the service stops running, the failed item must still be queued, with
                // Queued at 1, rather than dropped. The cast to QueueProcessor exposes that count.
                Assert.True(TestApp.WaitFor(() => !downloads.IsRunning));
                Assert.Equal(1, ((QueueProcessor)downloads).Queued);
            }
            finally
            {
                // Unsubscribing here keeps drop from firing on downloads in later tests, even if
                // an assertion fails.
                downloads.DownloadStarting -= drop;
                Environment.SetEnvironmentVariable("PHONE_IP", phone);
            }
        }

        [Fact]
        public void Downloading_a_stored_item_again_does_nothing()
        {
            using var app = StartConnected(autoDownload: false);
            var caseItem = StartCase(app.Recorder, "Again", 2, 0);
            var items = app.Recorder.State.MediaItems;
            var storedCases = TestApp.Resolve<IStoredCasesService>();
            var folder = TestApp.Resolve<IFileSystem>().FolderForDevice(MelvaNorApplication.ConnectionSession.Device.Id);
            AndroidHost.Tap("current_case_textview");
            // The first still is downloaded on its own through the viewer; the test then records
            // the device folder's file count as a baseline.
            DownloadFirstInViewer();
            Assert.True(TestApp.WaitFor(() => storedCases.GetStoredMediaItemByMediaItemId(items[0].Id) != null));
            var first = storedCases.GetStoredMediaItemByMediaItemId(items[0].Id);
            var files = Directory.GetFiles(folder).Length;
            AndroidHost.Back();

            // Select-all also picks the first still, which is already stored, so the repeated
            // download must leave that stored item as it is.
            DownloadAll();

            Assert.True(TestApp.WaitFor(() => storedCases.GetStoredMediaItemByMediaItemId(items[1].Id) != null));
            // Both lists are sorted, so the comparison does not depend on the order the service
            // returns. The ids must be the first stored item and exactly one new item.
            Assert.Equal(new[] { first.Id, storedCases.GetStoredMediaItemByMediaItemId(items[1].Id).Id }, storedCases.GetStoredMediaItemsForCase(caseItem.Id).Select(x => x.Id).OrderBy(x => x));
            // The test expects exactly two new files in the device folder, both from the second
            // still's download.
            Assert.Equal(files + 2, Directory.GetFiles(folder).Length);
        }

        [Fact]
        public void Cancelling_a_download_under_way_shows_its_progress_then_removes_its_partial_files()
        {
            using var app = StartConnected(autoDownload: false);
            StartCase(app.Recorder, "Cancel", 1, 0);
            var still = app.Recorder.State.MediaItems.Single();
            var downloads = TestApp.Resolve<IMediaDownloadService>();
            var temporary = TestApp.Resolve<IFileSystem>().TemporaryLocation;
            // release keeps the download thread waiting inside the progress callback until the
            // cancel has been chosen.
            using var release = new ManualResetEventSlim();
            var held = 0;
            // Interlocked.Exchange returns the old value, so only the first progress report sees 0
            // and blocks, for up to 30000 ms. Later reports pass straight through.
            DownloadProgressChanged hold = (mediaItem, progress) =>
            {
                if (Interlocked.Exchange(ref held, 1) == 0)
                    release.Wait(30000);
            };
            // Held after the item's own listener, which shows the progress on the grid.
            AndroidHost.Tap("current_case_textview");
            downloads.DownloadProgressChanged += hold;
            try
            {
                DownloadAll();
                // The grid is expected to show 5% progress while the download is held. The
                // Describe text becomes the failure message if the wait times out.
                Assert.True(TestApp.WaitFor(() => AndroidHost.Describe().Contains("(215 bytes) | 5%"), 10), AndroidHost.Describe());

                // Choosing download again on an item that is under way brings up a dialog with a
                // Cancel answer.
                AndroidHost.LongPressRow("gridView", 0);
                AndroidHost.ChooseMenuItem("itemsselectdownload");
                AndroidHost.AnswerDialog("Cancel");
                // The held thread is released only after the cancel, so it resumes with the cancel
                // already requested.
                release.Set();

                // The cancelled download must leave the queue empty.
                Assert.True(TestApp.WaitFor(() => ((QueueProcessor)downloads).Queued == 0));
            }
            finally
            {
                downloads.DownloadProgressChanged -= hold;
                // Setting release again here means a failed assertion cannot leave the download
                // thread waiting out the 30000 ms.
                release.Set();
            }
            Assert.Null(TestApp.Resolve<IStoredCasesService>().GetStoredMediaItemByMediaItemId(still.Id));
            // No partial thumbnail files may remain in the temporary location.
            Assert.Empty(Directory.GetFiles(temporary, "*-thumbnail*"));
            // Without a stored copy, row 0 goes back to the recorder's http image, and no
            // percentage remains on screen.
            Assert.True(TestApp.WaitFor(() => AndroidHost.Describe().Contains("#0 image=http")));
            Assert.DoesNotContain("%", AndroidHost.Describe());
        }

        [Fact]
        public void With_auto_download_on_a_still_captured_on_the_recorder_is_stored_without_a_tap()
        {
            using var app = StartConnected(autoDownload: true);

            // Auto-download is on, so the still captured by StartCase is downloaded with no tap at
            // all.
            StartCase(app.Recorder, "Auto", 1, 0);

            var still = app.Recorder.State.MediaItems.Single();
            var storedCases = TestApp.Resolve<IStoredCasesService>();
            Assert.True(TestApp.WaitFor(() => storedCases.GetStoredMediaItemByMediaItemId(still.Id) != null));
            Assert.True(File.Exists(storedCases.GetStoredMediaItemByMediaItemId(still.Id).GetLocalLocation()));
        }

        [Fact]
        public void Delete_in_the_viewer_removes_the_item_on_the_recorder_and_the_phone()
        {
            using var app = StartConnected(autoDownload: false);
            StartCase(app.Recorder, "Delete", 2, 0);
            // ToList takes a snapshot, because the recorder's own list shrinks when an item is
            // deleted.
            var items = app.Recorder.State.MediaItems.ToList();
            var storedCases = TestApp.Resolve<IStoredCasesService>();
            AndroidHost.Tap("current_case_textview");
            DownloadFirstInViewer();
            Assert.True(TestApp.WaitFor(() => storedCases.GetStoredMediaItemByMediaItemId(items[0].Id) != null));
            // The local path is taken before deletion, so the test can check afterwards that the
            // file is gone.
            var file = storedCases.GetStoredMediaItemByMediaItemId(items[0].Id).GetLocalLocation();

            AndroidHost.ChooseMenuItem("action_delete");
            // In this dialog the negative button, "Delete", removes the item from the recorder as
            // well. "Remove local copy" keeps the recorder's copy.
            Assert.Contains("dialog: AlertDialog \"Delete the media items?\" [positive] \"Remove local copy\" [negative] \"Delete\"", AndroidHost.Describe());
            AndroidHost.AnswerDialog("Delete");

            // After the delete, the viewer shows the one remaining still.
            Assert.True(TestApp.WaitFor(() => AndroidHost.Describe().Contains("- 1 of 1")));
            Assert.Equal(new[] { items[1].Id }, app.Recorder.State.MediaItems.Select(x => x.Id));
            Assert.Null(storedCases.GetStoredMediaItemByMediaItemId(items[0].Id));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void The_grid_delete_dialog_removes_only_the_local_copy_or_deletes_on_the_recorder_too()
        {
            using var app = StartConnected(autoDownload: false);
            StartCase(app.Recorder, "Choice", 2, 0);
            var items = app.Recorder.State.MediaItems.ToList();
            var storedCases = TestApp.Resolve<IStoredCasesService>();
            AndroidHost.Tap("current_case_textview");
            DownloadAll();
            Assert.True(TestApp.WaitFor(() => items.All(x => storedCases.GetStoredMediaItemByMediaItemId(x.Id) != null)));
            var files = items.Select(x => storedCases.GetStoredMediaItemByMediaItemId(x.Id).GetLocalLocation()).ToList();

            AndroidHost.LongPressRow("gridView", 0);
            AndroidHost.ChooseMenuItem("itemsselectdelete");
            Assert.Contains("dialog: AlertDialog \"Delete the selected items?\" [positive] \"Remove local copy\" [negative] \"Delete\"", AndroidHost.Describe());
            // Only the phone's copy goes: the recorder still has both items, and row 0 shows the
            // recorder's http image again.
            AndroidHost.AnswerDialog("Remove local copy");

            Assert.Equal(2, app.Recorder.State.MediaItems.Count);
            Assert.Null(storedCases.GetStoredMediaItemByMediaItemId(items[0].Id));
            Assert.False(File.Exists(files[0]));
            Assert.Contains("#0 image=http", AndroidHost.Describe());

            // Deleting row 1 with "Delete" removes it on the recorder and the phone, leaving one
            // grid row.
            AndroidHost.LongPressRow("gridView", 1);
            AndroidHost.ChooseMenuItem("itemsselectdelete");
            AndroidHost.AnswerDialog("Delete");

            Assert.True(TestApp.WaitFor(() => ((GridView)AndroidHost.FindView("gridView")).Count == 1));
            Assert.Equal(new[] { items[0].Id }, app.Recorder.State.MediaItems.Select(x => x.Id));
            Assert.Null(storedCases.GetStoredMediaItemByMediaItemId(items[1].Id));
            Assert.False(File.Exists(files[1]));
        }

        [Fact]
        public void A_stored_still_is_shared_by_email_saved_to_the_gallery_opened_in_another_app_and_printed()
        {
            using var app = StartConnected(autoDownload: false);
            StartCase(app.Recorder, "Share", 1, 0);
            var still = app.Recorder.State.MediaItems.Single();
            AndroidHost.Tap("current_case_textview");
            DownloadFirstInViewer();
            // The email action appears only once the still is stored, so the test waits for it
            // before sharing.
            Assert.True(TestApp.WaitFor(() => AndroidHost.Describe().Contains("[action_email]")));
            var pictures = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures).Path;
            string extension;
            var bytes = RecorderState.GetBytes(still, false, out extension);

            AndroidHost.ChooseMenuItem("action_email");
            // The recorded intent is a chooser; the send intent travels in its ExtraIntent.
            var send = (Intent)AndroidHost.LeftIntents.Last().GetParcelableExtra(Intent.ExtraIntent);
            Assert.Equal(Intent.ActionSendMultiple, send.Action);
            var attached = send.GetParcelableArrayListExtra(Intent.ExtraStream).Cast<Uri>().Single();
            // The attachment is copied into a Pictures subfolder named after the case, "Share,
            // Jo".
            Assert.Equal(Path.Combine(pictures, "Share, Jo"), Path.GetDirectoryName(attached.Path));
            Assert.Equal(bytes, AndroidHost.ReadContent(attached));

            AndroidHost.ChooseMenuItem("action_save_gallery");
            // Saving to the gallery goes to "Share, Jo-1", since the email step has already made
            // "Share, Jo". The file name stays the same.
            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(pictures, "Share, Jo-1", Path.GetFileName(attached.Path))));

            AndroidHost.ChooseMenuItem("action_openin");
            var view = (Intent)AndroidHost.LeftIntents.Last().GetParcelableExtra(Intent.ExtraIntent);
            Assert.Equal(Intent.ActionView, view.Action);
            // Open In hands the other app a content URI, not a file path.
            Assert.Equal("content", view.Data.Scheme);
            Assert.Equal(bytes, AndroidHost.ReadContent(view.Data));

            AndroidHost.ChooseMenuItem("action_print");
            // The print intent is read directly, with no chooser around it.
            Assert.Equal(bytes, AndroidHost.ReadContent(AndroidHost.LeftIntents.Last().Data));
        }

        [Fact]
        public void Local_cases_show_sample_downloaded_and_usb_imported_cases_offline_and_delete_only_locally()
        {
            // These are declared outside the first using block, so they stay in use after that app
            // instance is disposed.
            IStoredCasesService storedCases;
            string video;
            using (var app = StartConnected(autoDownload: false))
            {
                storedCases = TestApp.Resolve<IStoredCasesService>();
                StartCase(app.Recorder, "Offline", 1, 1);
                var items = app.Recorder.State.MediaItems;
                video = items[1].Id;
                AndroidHost.Tap("current_case_textview");
                // DownloadAll acts only on the tab shown, so it runs once on Stills and once more
                // after swiping to Videos.
                DownloadAll();
                AndroidHost.SwipeTo(1);
                DownloadAll();
                Assert.True(TestApp.WaitFor(() => items.All(x => storedCases.GetStoredMediaItemByMediaItemId(x.Id) != null)));
            }
            // The chunk path is used later to detect that the import has consumed the dropped
            // folder.
            var chunk = Path.Combine(TestApp.Resolve<IFileSystem>().USBCopyLocation, "usbcase");
            TestApp.DropUsbChunk("usbcase", new CaseDTO { Id = "usbcase", LastName = "Usb", FirstName = "Jo" }, 1);

            // This second start has no recorder, so the cases must come from local storage alone.
            using (TestApp.Start())
            {
                // The USB chunk folder disappears once the app has imported it.
                Assert.True(TestApp.WaitFor(() => !Directory.Exists(chunk)));
                AndroidHost.Tap("local_cases_linearlayout");
                var screen = AndroidHost.Describe();
                // The local list holds a sample case, the case downloaded earlier and the
                // USB-imported case.
                Assert.Contains("\"Sampleton, Jane\"", screen);
                Assert.Contains("\"Offline, Jo\"", screen);
                Assert.Contains("\"Usb, Jo\"", screen);

                AndroidHost.Tap("Usb, Jo");
                // The imported case's media is shown under a "Device0/" path with a 1-byte file
                // and a loading indicator.
                Assert.Contains("Device0/", AndroidHost.Describe());
                Assert.Contains("(1 bytes) | item_loading_indicator", AndroidHost.Describe());
                AndroidHost.Back();
                AndroidHost.Tap("Offline, Jo");
                Assert.Contains("tabs: \"Stills (1)\"* | \"Videos (1)\"", AndroidHost.Describe());
                AndroidHost.SwipeTo(1);
                AndroidHost.PickRow("gridView", 0);
                AndroidHost.Tap("imageView");
                var play = AndroidHost.LeftIntents.Last();
                // Offline, the stored video plays from a content URI served from the phone.
                Assert.Equal("content", play.Data.Scheme);
                string extension;
                // The played bytes are compared with the recorder's bytes for a bare video DTO.
                Assert.Equal(RecorderState.GetBytes(new MediaItemDTO { MediaType = MediaTypeEnumDTO.Video }, false, out extension), AndroidHost.ReadContent(play.Data));

                // For a local case, delete asks nothing and removes only the stored video.
                AndroidHost.ChooseMenuItem("action_delete");
                Assert.Empty(AndroidHost.Dialogs);
                Assert.Null(storedCases.GetStoredMediaItemByMediaItemId(video));

                // The info of a local case, awaited offline.
                var info = TestApp.Resolve<CaseInfoViewModel>();
                // ForCase selects the case before Initialize loads it. Wait blocks until the
                // fields are read from local storage.
                info.ForCase("usbcase");
                info.Initialize().Wait();
                Assert.Equal(new object[] { "Jo", "Usb" }, info.PatientFields.Select(x => x.Value));
            }
        }

        [Fact]
        public void A_stored_still_without_a_thumbnail_shows_its_own_file_in_the_grid()
        {
            using var app = TestApp.Start();
            var storedCases = TestApp.Resolve<IStoredCasesService>();
            // SyncCase creates the stored case that the stored media item below refers to by id.
            var storedCase = storedCases.SyncCase(new CaseDTO { Id = "thumbless", LastName = "Thumbless", FirstName = "Jo" });
            // The file is written where the relative location "Device0/thumbless.jpg" resolves
            // under MediaLocation.
            var location = Path.Combine(TestApp.Resolve<IFileSystem>().MediaLocation, "Device0", "thumbless.jpg");
            Directory.CreateDirectory(Path.GetDirectoryName(location));
            File.WriteAllBytes(location, new byte[] { 1, 2, 3 });
            // The stored item has a full-size location but no thumbnail location.
            storedCases.InsertStoredMediaItem(new StoredMediaItem { CaseId = "thumbless", MediaItemId = "thumbless", MediaType = MediaTypeEnumDTO.Image, LocalFileLocation = "Device0/thumbless.jpg", StoredCaseId = storedCase.Id });

            AndroidHost.Tap("local_cases_linearlayout");
            AndroidHost.Tap("Thumbless, Jo");

            // With no thumbnail, the grid loads the 3-byte full file itself.
            Assert.Contains("#0 image=" + location + " (3 bytes)", AndroidHost.Describe());
        }

        /// <summary>
        /// The app connected to its recorder, with the device's auto-download set on the device
        /// info screen.
        /// </summary>
        private static TestApp StartConnected(bool autoDownload, RecorderSettings recorderSettings = null)
        {
            // The caller owns the returned app and disposes it, which the tests do with using.
            var app = TestApp.Start(withRecorder: true, recorderSettings);
            app.ConnectToRecorder();
            AndroidHost.Tap("second_row_two_textview");
            // Check sets the box to the given value, whatever its state was before.
            AndroidHost.Check("auto_download_stills_checkbox", autoDownload);
            // Back returns to the home screen, where current_case_textview can be tapped.
            AndroidHost.Back();
            return app;
        }

        /// <summary>
        /// What a user does at the recorder: starts a case, captures stills and records videos.
        /// </summary>
        private static CaseDTO StartCase(RecorderServer recorder, string lastName, int stills, int videos)
        {
            // PatientId is always "P9" and the first name always "Jo", so screens show names such
            // as "Viewer, Jo".
            recorder.State.UpdateAndStartCase(new UpdateAndStartCaseRequest { Values = new Dictionary<string, object> { { "PatientId", "P9" }, { "LastName", lastName }, { "FirstName", "Jo" } } });
            for (var i = 0; i < stills; i++)
                recorder.State.CaptureStill(0);
            for (var i = 0; i < videos; i++)
            {
                // Each video is one recording started and stopped at once on source 0.
                recorder.State.StartRecording(0);
                recorder.State.StopRecording(0);
            }
            // The returned case is the one just started, which callers use to look up stored cases
            // by id.
            return recorder.State.CurrentCase;
        }

        /// <summary>
        /// Opens the first item of the grid shown in the viewer and downloads it there.
        /// </summary>
        private static void DownloadFirstInViewer()
        {
            // The viewer stays open afterwards, so callers that need the grid press Back.
            AndroidHost.PickRow("gridView", 0);
            AndroidHost.ChooseMenuItem("action_download");
            AndroidHost.AnswerDialog("Download");
        }

        /// <summary>
        /// Selects every item of the grid shown and downloads it.
        /// </summary>
        private static void DownloadAll()
        {
            // The long press on row 0 enters selection mode, which is needed before choose-all and
            // download appear in the menu.
            AndroidHost.LongPressRow("gridView", 0);
            AndroidHost.ChooseMenuItem("itemsselectchooseall");
            AndroidHost.ChooseMenuItem("itemsselectdownload");
            AndroidHost.AnswerDialog("Download");
        }
    }
}
