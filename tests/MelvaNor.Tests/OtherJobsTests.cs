/*
 * Tests that drive the whole app through TestApp and AndroidHost. Each test starts the app with
 * TestApp.Start, sometimes with the in-process recorder, and disposes it at the end through `using
 * var`. It then acts either by tapping views by id or text, or by resolving view models and
 * clients from the engine. Results that arrive later are checked with TestApp.WaitFor, which runs
 * the main looper until a condition holds. The Call helper turns callback-style client methods
 * into a value the test can assert on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Android.Host;
using Android.Widget;
using MelvaNor.Android;
using MelvaNor.Android.Activities;
using MelvaNor.Android.Activities.Cases;
using MelvaNor.Android.Activities.Reporting;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Client;
using QuasaNor.Client.FileSystem;
using QuasaNor.Client.Services;
using QuasaNor.Client.ViewModels;
using Xunit;
using KeyType = QuasaNor.Api.Requests.Evo.KeyPressedRequest.KeyTypeEnum;

namespace MelvaNor.Tests
{
    public class OtherJobsTests
    {
        /// <summary>
        /// Opens a stored case first, so the test can show that media arriving afterwards reaches
        /// the screen that is already open.
        /// </summary>
        [Fact]
        public void A_USB_chunk_shows_its_media_on_the_open_screen_of_its_case()
        {
            using var app = TestApp.Start();
            // Stores the case locally so it shows in the local cases list under "Last, First",
            // which the next two taps use to open it.
            TestApp.Resolve<IStoredCasesService>().SyncCase(new CaseDTO { Id = "usb-open", LastName = "Holm", FirstName = "Eva" });
            AndroidHost.Tap("local_cases_linearlayout");
            AndroidHost.Tap("Holm, Eva");
            var grid = (GridView)AndroidHost.FindView("gridView");
            // The case starts with no media, so the later count of 2 can only come from the chunk.
            Assert.Equal(0, grid.Count);
            // A second consumer of the same case's media, so the test checks that the chunk
            // reaches a freshly resolved view model as well as the grid.
            var bothKinds = TestApp.Resolve<MediaItemsViewModel>();
            bothKinds.ForCase(new CaseDTO { Id = "usb-open" });
            bothKinds.Initialize();
            // A description that goes away while still held open holds up no later chunk.
            var gone = Path.Combine(TestApp.Resolve<IFileSystem>().USBCopyLocation, "gone.txt");
            // FileShare.None keeps the description unreadable while it exists, and the app runs
            // for six seconds with it in place before it is deleted.
            using (new FileStream(gone, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                AndroidHost.RunFor(6000);
                File.Delete(gone);
            }

            // Writes a chunk with two stills and moves its description in whole, as DropUsbChunk
            // does for a USB copy.
            TestApp.DropUsbChunk("open1", new CaseDTO { Id = "usb-open", LastName = "Holm", FirstName = "Eva" }, 2);

            // One grid cell and one media item per still, so both counts reach 2.
            Assert.True(TestApp.WaitFor(() => grid.Count == 2));
            Assert.True(TestApp.WaitFor(() => bothKinds.MediaItems.Count == 2));
            // The chunk is taken in without leaving the case screen.
            Assert.IsType<CaseActivity>(AndroidHost.CurrentActivity);
            // The description's absence shows that the app consumed the chunk.
            Assert.False(File.Exists(Path.Combine(TestApp.Resolve<IFileSystem>().USBCopyLocation, "open1.txt")));
        }

        [Fact]
        public void The_remote_keyboard_sends_each_key_and_powers_off_after_asking()
        {
            // Needs the recorder, because every key press is sent to it and recorded in its state.
            using var app = TestApp.Start(withRecorder: true);
            var recorder = app.Recorder;
            // Starts a case on the recorder before connecting, so the capture and record keys have
            // a case to act on.
            recorder.State.UpdateAndStartCase(new UpdateAndStartCaseRequest { Values = new Dictionary<string, object> { { "PatientId", "K1" } } });
            app.ConnectToRecorder();
            AndroidHost.Tap("Keyboard");

            foreach (var key in new[] { "upLinearLayout", "downLinearLayout", "leftLinearLayout", "rightLinearLayout", "homeLinearLayout", "toolbarLinearLayout", "captureLinearLayout", "recordLinearLayout" })
                AndroidHost.Tap(key);
            // A long press counts as one press with WasPressedAndHeld set, not as a press of its
            // own.
            AndroidHost.LongPress("toolbarLinearLayout");
            AndroidHost.Tap("Enter");
            // Eight taps, the held Toolbar and Enter make ten. Waiting here keeps these ahead of
            // the next presses in the recorded order.
            Assert.True(TestApp.WaitFor(() => recorder.State.KeyPresses.Count == 10));
            AndroidHost.DoubleTap("Enter");
            AndroidHost.LongPress("Enter");
            AndroidHost.Tap("keypadLinearLayout");
            // The keypad opens a text field, and each typed character is sent as a press carrying
            // that character. This adds one press to Enter double and Enter held, so the total
            // reaches 13.
            AndroidHost.Type("evo_et_temp", "a");
            Assert.True(TestApp.WaitFor(() => recorder.State.KeyPresses.Count == 13));

            // Each press is rendered as its KeyType plus suffixes for double, held and character,
            // so the whole sequence is compared in order.
            Assert.Equal(new[] { "Up", "Down", "Left", "Right", "Home", "Toolbar", "StillCapture", "Record", "Toolbar held", "Enter", "Enter double", "Enter held", " a" },
                recorder.State.KeyPresses.Select(k => k.KeyType + (k.WasDoublePressed ? " double" : "") + (k.WasPressedAndHeld ? " held" : "") + (k.Character != null ? " " + k.Character : "")));
            // StillCapture made exactly one still in the current case, and Record left channel 0
            // recording.
            Assert.Equal(1, recorder.State.CurrentCase.NumberOfStills);
            Assert.True(recorder.State.IsRecording(0));

            // Power asks first: until the dialog is answered, no press is sent and the count stays
            // at 13.
            AndroidHost.Tap("powerLinearLayout");
            Assert.Equal(13, recorder.State.KeyPresses.Count);
            // After a positive answer the Power press is sent, the app returns to the splash
            // screen and shows the recorder's shutdown message.
            AndroidHost.AnswerDialog("positive");
            Assert.True(TestApp.WaitFor(() => AndroidHost.CurrentActivity is SplashActivity));
            Assert.Equal(KeyType.Power, recorder.State.KeyPresses.Last().KeyType);
            Assert.Contains("\"The device is being shutdown.\"", AndroidHost.Describe());
        }

        [Fact]
        public void A_key_pressed_after_the_recorder_went_away_returns_to_splash_with_the_message()
        {
            using var app = TestApp.Start(withRecorder: true);
            app.ConnectToRecorder();
            AndroidHost.Tap("Keyboard");
            // The recorder goes away while the keyboard is showing, so the next key press is the
            // first call to fail.
            app.Recorder.Dispose();

            AndroidHost.Tap("upLinearLayout");

            Assert.True(TestApp.WaitFor(() => AndroidHost.CurrentActivity is SplashActivity));
            // The connection error's text is shown on the splash screen.
            Assert.Contains("Connection refused", AndroidHost.Describe());
        }

        [Fact]
        public void Help_hands_the_guides_to_a_PDF_viewer_through_the_content_provider()
        {
            using var app = TestApp.Start();
            AndroidHost.Tap("help_linearlayout");

            AndroidHost.Tap("QuickstartGuideLinearLayout");

            // LeftIntents records each intent the app sent out, so Last is the one from the tap
            // above.
            var intent = AndroidHost.LeftIntents.Last();
            Assert.Equal(Intent.ActionView, intent.Action);
            Assert.Equal("application/pdf", intent.Type);
            // The guide is handed over as a content URI through the app's provider, not as a file
            // path.
            Assert.Equal("content", intent.Data.Scheme);
            // What the provider serves is byte-for-byte the bundled asset.
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Assets", "quickstart.pdf")), AndroidHost.ReadContent(intent.Data));
            // The app's database is not handed to other apps.
            Assert.Throws<Java.IO.FileNotFoundException>(() => AndroidHost.ReadContent(global::Android.Net.Uri.Parse("content://" + intent.Data.Authority + "/" + QuasaNor.Client.Data.DatabaseService.DatabasePath)));

            // From here, no app can handle PDFs.
            AndroidHost.NoAppFor.Add("application/pdf");
            AndroidHost.Tap("UserManualLinearLayout");
            // The second tap sent no intent, so only the first one is recorded. A toast with the
            // no_pdf_viewers string is shown instead.
            Assert.Single(AndroidHost.LeftIntents);
            Assert.Equal(AndroidHost.Application.GetString(MelvaNor.Android.Resource.String.no_pdf_viewers), AndroidHost.Toasts.Last());
        }

        [Fact]
        public void Feedback_sends_the_intents_of_each_row()
        {
            using var app = TestApp.Start();
            AndroidHost.Tap("feedback_linearlayout");

            foreach (var row in new[] { "RateInGooglePlayLinearLayout", "ShareByEmailLinearLayout", "ShareOnTwitterLinearLayout", "ShareOnFacebookLinearLayout", "EmailLinearLayout", "PhoneLinearLayout" })
                AndroidHost.Tap(row);

            // Rows that open a chooser wrap their real intent in ExtraIntent. Unwrapping them lets
            // each row be checked by its target action, in tap order.
            var intents = AndroidHost.LeftIntents.Select(x => x.Action == Intent.ActionChooser ? (Intent)x.GetParcelableExtra(Intent.ExtraIntent) : x).ToList();
            Assert.Equal(new[] { Intent.ActionView, Intent.ActionSendto, Intent.ActionView, Intent.ActionView, Intent.ActionSendto, Intent.ActionDial }, intents.Select(x => x.Action));
            // Each row's data or extras are checked against the link, text, subject or number that
            // row should carry.
            Assert.StartsWith("https://play.google.com/store/apps/details?id=", intents[0].Data.ToString());
            Assert.EndsWith("http://www.quasanor.example/melvanor", intents[1].GetStringExtra(Intent.ExtraText));
            Assert.StartsWith("http://www.twitter.com/intent/tweet?text=", intents[2].Data.ToString());
            Assert.Equal("https://www.facebook.com/sharer/sharer.php?u=http://www.quasanor.example/melvanor", intents[3].Data.ToString());
            Assert.Equal("mailto", intents[4].Data.Scheme);
            Assert.Equal("MelvaNor Android Support", intents[4].GetStringExtra(Intent.ExtraSubject));
            Assert.Equal("tel:5555550100", intents[5].Data.ToString());
        }

        [Fact]
        public void The_recorder_client_calls_reach_the_recorder_and_return_its_answers()
        {
            using var app = TestApp.Start(withRecorder: true);
            var recorder = app.Recorder;
            // The session from the UI login is the one the clients below are bound to through
            // ConnectFor.
            var session = app.ConnectToRecorder();
            recorder.State.UpdateAndStartCase(new UpdateAndStartCaseRequest { Values = new Dictionary<string, object> { { "PatientId", "C1" } } });
            var core = TestApp.Resolve<CoreClient>();
            var device = TestApp.Resolve<RecordingDeviceClient>();
            core.ConnectFor(session);
            device.ConnectFor(session);

            // Call runs the app until each callback fires, so every assertion sees the recorder's
            // real answer.
            Assert.Equal(new[] { "C:\\", "D:\\" }, Call<List<string>>((s, e) => core.GetAvailableDrives(s, e)));
            // Module status is answered per module: one module reports activated, the other does
            // not.
            Assert.True(Call<QuasaNor.Api.Requests.Core.Licensing.GetModuleStatusResponse>((s, e) => core.GetModuleStatus(ModuleTypeDTO.VideoOverIP, s, e)).IsActivated);
            Assert.False(Call<QuasaNor.Api.Requests.Core.Licensing.GetModuleStatusResponse>((s, e) => core.GetModuleStatus(ModuleTypeDTO.Dicom, s, e)).IsActivated);
            Assert.True(Call<QuasaNor.Api.Requests.Core.General.GetLiveStreamingStatusResponse>((s, e) => core.GetLiveStreamingStatus(s, e)).IsEnabled);
            Assert.Equal(recorder.State.CurrentCase.Id, Call<GetAllCasesResponse>((s, e) => core.GetAllCases(s, e)).Cases.Single().Id);
            Assert.Equal(1, Call<QuasaNor.Api.Requests.Core.RecordingDevice.NumberOfChannelsResponse>((s, e) => device.GetNumberOfChannels(s, e)).NumberOfChannels);
            // The same call made with a capitalized service name still reaches the recorder, even
            // though the recorder names its endpoints in lower case.
            var capitalized = new CapitalizedCoreClient();
            capitalized.ConnectFor(session);
            Assert.Equal(new[] { "C:\\", "D:\\" }, Call<List<string>>((s, e) => capitalized.GetAvailableDrives(s, e)));

            // These methods' callbacks have their own result type, adapted to Call's success
            // action. Their result is not checked, only that they complete.
            Call<object>((s, e) => device.StartRecording(0, r => s(r), e));
            Assert.True(Call<QuasaNor.Api.Requests.Core.RecordingDevice.GetRecordingStatusResponse>((s, e) => device.GetRecordingStatus(0, s, e)).IsRecording);
            Call<object>((s, e) => device.StopRecord(0, r => s(r), e));
            Call<object>((s, e) => device.ToggleRecording(0, r => s(r), e));
            Call<object>((s, e) => device.ToggleRecording(0, r => s(r), e));
            Call<object>((s, e) => device.CaptureStill(0, r => s(r), e));
            // Start then stop, and toggle on then toggle off, each leave one video; CaptureStill
            // adds an image. So recording is off and the media types are Video, Video, Image.
            Assert.False(recorder.State.IsRecording(0));
            Assert.Equal(new[] { MediaTypeEnumDTO.Video, MediaTypeEnumDTO.Video, MediaTypeEnumDTO.Image }, recorder.State.MediaItems.Select(x => x.MediaType));

            // This overload's callbacks take a second argument, which the lambdas drop. Filtering
            // by Video returns the two videos.
            var recent = Call<QuasaNor.Api.Requests.Core.Media.RecentMediaItemsResponse>((s, e) => core.GetRecentMediaItems(10, MediaTypeEnumDTO.Video, 5, (r, m) => s(r), (x, m) => e(x)));
            Assert.Equal(2, recent.MediaItems.Count);
            // The full overload passes the base URL, credentials and service info explicitly, and
            // filtering by Image returns the single still.
            var still = Call<QuasaNor.Api.Requests.Core.Media.RecentMediaItemsResponse>((s, e) => core.GetRecentMediaItems(core.BaseUrl, 10, MediaTypeEnumDTO.Image, 5, (r, m) => s(r), (x, m) => e(x), default, "admin", "secret", session.ServiceInfo)).MediaItems.Single();
            Assert.Equal(recorder.State.CurrentCase.Id, still.CaseId);

            // A null ErrorMessage marks success, and the item is then gone from the recorder's
            // state.
            Assert.Null(Call<QuasaNor.Api.Requests.Core.Media.DeleteMediaItemResponse>((s, e) => core.DeleteMediaItem(still.Id, s, e)).ErrorMessage);
            Assert.DoesNotContain(recorder.State.MediaItems, x => x.Id == still.Id);
        }

        [Fact]
        public void Stored_annotations_and_surgical_descriptions_are_added_edited_listed_synced_and_deleted()
        {
            using var app = TestApp.Start(withRecorder: true);
            var session = app.ConnectToRecorder();

            var annotation = TestApp.Resolve<AnnotationViewModel>();
            annotation.LoadForNew();
            annotation.Text = "Polyp";
            // Save returns null on success and an error message otherwise. After saving a new
            // annotation, ForAnnotationId holds its id for reloading it.
            Assert.Null(annotation.Save());
            annotation.LoadFor(annotation.ForAnnotationId.Value);
            // Edits the same stored annotation: its text changes and it gains a tag.
            annotation.Text = "Ulcer";
            annotation.Tag = "Gastro";
            Assert.Null(annotation.Save());
            annotation.LoadForNew();
            annotation.Text = "Ulcer";
            // A new annotation whose text matches an existing one is refused with a message.
            Assert.Equal("There is already an annotation with this text.", annotation.Save());

            var annotations = TestApp.Resolve<AnnotationsViewModel>();
            annotations.ConnectClientTo(session);
            // Syncs with the device through the bound session. Loading runs in the background,
            // hence the wait on IsLoading.
            annotations.LoadFromDevice();
            Assert.True(TestApp.WaitFor(() => !annotations.IsLoading));
            Assert.Equal(new[] { "Biopsy taken", "Inflammation", "Normal findings", "Polyp" }, annotations.SortedAnnotations.Select(x => x.Text));
            // The tag list includes null for annotations that have no tag.
            Assert.Equal(new[] { null, "Gastro" }, annotations.AnnotationTags);
            annotations.DeleteAnnotation(annotations.AllAnnotations.Single(x => x.Text == "Ulcer"));
            annotations.Load();
            Assert.True(TestApp.WaitFor(() => !annotations.IsLoading));
            // Four are left after the locally edited "Ulcer" is deleted.
            Assert.Equal(4, annotations.AllAnnotations.Count);

            // A sync that fails leaves the view model able to load again.
            app.Recorder.Dispose();
            annotations.LoadFromDevice();
            Assert.True(TestApp.WaitFor(() => !annotations.IsLoading));
            // Clearing the in-memory list means the count of 4 below can only come from a fresh
            // load of the store.
            annotations.AllAnnotations.Clear();
            annotations.Load();
            Assert.True(TestApp.WaitFor(() => annotations.AllAnnotations.Count == 4));

            var description = TestApp.Resolve<SurgicalDescriptionViewModel>();
            description.LoadForNew();
            // An empty description is refused with a message.
            Assert.Equal("You must provide a description.", description.Save());
            description.Description = "Diagnostic colonoscopy";
            Assert.Null(description.Save());
            description.LoadFor(description.ForDescriptionId.Value);
            description.Title = "Colonoscopy";
            Assert.Null(description.Save());
            var descriptions = TestApp.Resolve<SurgicalDescriptionsViewModel>();
            descriptions.Load();
            // A description shows its title once it has one.
            Assert.Equal("Colonoscopy", descriptions.Descriptions.Single().ToString());
            descriptions.DeleteSurgicalDescription(description.ForDescriptionId.Value);
            descriptions.Load();
            Assert.Empty(descriptions.Descriptions);
        }

        [Fact]
        public void A_stored_coversheet_keeps_its_PDF_and_preview_in_the_coversheet_folder()
        {
            using var app = TestApp.Start();
            var folder = TestApp.Resolve<IFileSystem>().CoversheetFolder;
            var coversheet = TestApp.Resolve<CoversheetViewModel>();
            coversheet.LoadForNew();
            coversheet.Name = "Endoscopy";
            // The PDF and its preview start outside the coversheet folder, as PendingPdf leaves
            // them.
            coversheet.PendingFileLocation = PendingPdf("first");
            // Save places the PDF in the coversheet folder. FileLocation is that folder joined
            // with the stored relative LocalPDFLocation.
            var stored = coversheet.Save();

            Assert.Equal(Path.Combine(folder, stored.LocalPDFLocation), coversheet.FileLocation);
            Assert.Equal("first", File.ReadAllText(coversheet.FileLocation));
            // The preview is stored beside the PDF and found through GetPreviewLocationFor.
            Assert.Equal("first preview", File.ReadAllText(coversheet.GetPreviewLocationFor(coversheet.FileLocation)));

            coversheet.Name = "Endoscopy 2";
            coversheet.PendingFileLocation = PendingPdf("second");
            // A second save of the same coversheet replaces the file's contents at the same
            // FileLocation.
            coversheet.Save();
            Assert.Equal("second", File.ReadAllText(coversheet.FileLocation));
            Assert.Equal("second preview", File.ReadAllText(coversheet.GetPreviewLocationFor(coversheet.FileLocation)));

            var coversheets = TestApp.Resolve<CoversheetsViewModel>();
            coversheets.Refresh();
            Assert.Equal("Endoscopy 2", coversheets.Coversheets.Single().Name);
            // Deleting the coversheet empties the list and removes its PDF from disk.
            coversheets.DeleteCoversheet(stored.Id);
            Assert.Empty(coversheets.Coversheets);
            Assert.False(File.Exists(coversheet.FileLocation));
        }

        [Fact]
        public void Report_layouts_place_their_rectangles_on_the_letter_page()
        {
            var fourPerPage = new Layout4PerPage();
            Assert.Equal(new Size(1275, 1650), fourPerPage.Dimensions);
            // Four image frames, compared in this order: the pair at y 856 first, then the pair at
            // y 183. Each pair sits at x 61 and x 668 with the same size.
            Assert.Equal(new[] { new RectangleF(61, 856, 546, 611), new RectangleF(668, 856, 546, 611), new RectangleF(61, 183, 546, 611), new RectangleF(668, 183, 546, 611) },
                fourPerPage.Images.Select(x => x.Frame));
            Assert.Equal(new RectangleF(729, 1467, 486, 122), fourPerPage.Logo);

            var coversheet = new CoversheetTemplateLayout();
            Assert.Equal(new RectangleF(203, 1013, 869, 58), coversheet.ReportTitle);
            Assert.Equal(new RectangleF(203, 145, 869, 174), coversheet.Footer);
            Assert.Equal(new RectangleF(609, 1476, 551, 87), coversheet.Logo);
        }

        /// <summary>
        /// A PDF and its preview as an editor leaves them, beside each other outside the store.
        /// </summary>
        private static string PendingPdf(string content)
        {
            // A GUID in "N" format gives a unique name with no hyphens, so repeated calls never
            // overwrite each other.
            var pdf = Path.Combine(TestApp.Resolve<IFileSystem>().TemporaryLocation, Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllText(pdf, content);
            // ChangeExtension with null strips ".pdf", so "x.pdf" gets its preview at
            // "x-preview.jpg" in the same folder. The preview's text is the PDF's text plus "
            // preview", so the tests can tell which file they read.
            File.WriteAllText(Path.ChangeExtension(pdf, null) + "-preview.jpg", content + " preview");
            return pdf;
        }

        /// <summary>
        /// A client whose service name has capitals; the recorder names its endpoints in lower case.
        /// </summary>
        private sealed class CapitalizedCoreClient : CoreClient
        {
            /// <summary>
            /// Takes the same network and serializer services as the resolved clients, so only the
            /// service name differs.
            /// </summary>
            public CapitalizedCoreClient() : base(TestApp.Resolve<QuasaNor.Api.INetworkService>(), TestApp.Resolve<QuasaNor.Api.IJsonSerializer>()) { }

            public override string ServiceName => "Core";
        }

        /// <summary>
        /// Makes a client call and runs the app until its answer (or error) comes back.
        /// </summary>
        private static T Call<T>(Func<Action<T>, Action<Exception>, Task> call)
        {
            // The callbacks may come later, on the main looper. The completion source holds
            // whichever comes first, success or error.
            var answer = new TaskCompletionSource<T>();
            call(x => answer.SetResult(x), x => answer.SetException(x));
            // WaitFor runs the looper so the callbacks can fire. Reading Result without this would
            // block the main thread the app needs.
            Assert.True(TestApp.WaitFor(() => answer.Task.IsCompleted));
            // If the call reported an error, Result throws it wrapped in an AggregateException,
            // which fails the test.
            return answer.Task.Result;
        }
    }
}
