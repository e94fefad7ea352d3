/*
 * Drives the case workflows through the screens: worklist, case entry, current case, review and
 * close case. Each test starts the app with a recorder, seeds the recorder's state directly, and
 * connects. It then acts through taps, typing and menu items, and checks both the screen (through
 * the Describe text and view counts) and the recorder's stored cases. Work the app does in the
 * background is polled with TestApp.WaitFor. Where the state is changed while the app is
 * connected, the change is made under a lock on the state object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Host;
using Android.Views;
using Android.Widget;
using MelvaNor.Android.Activities;
using MelvaNor.Android.Activities.Cases;
using MelvaNor.Android.Activities.Review;
using MelvaNor.Android.Activities.Worklist;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Client;
using QuasaNor.Client.Services;
using Recorder;
using Xunit;

namespace MelvaNor.Tests
{
    /// <summary>
    /// Worklist, case entry, current case, review and close case, driven through the app's screens
    /// against the recorder stand-in.
    /// </summary>
    public class CaseJobsTests
    {
        [Fact]
        public void Worklist_lists_the_cases_and_deletes_the_selected_ones_on_the_recorder()
        {
            using var app = TestApp.Start(withRecorder: true);
            var state = app.Recorder.State;
            var studyDate = new DateTime(2024, 3, 5);
            // Two cases are inserted straight into the recorder's state, their study dates one day
            // apart.
            state.InsertCase(null, new Dictionary<string, object> { { "PatientId", "P1" }, { "LastName", "Doe" }, { "FirstName", "John" }, { "StudyDate", studyDate } });
            state.InsertCase(null, new Dictionary<string, object> { { "PatientId", "P2" }, { "LastName", "Roe" }, { "FirstName", "Rita" }, { "StudyDate", studyDate.AddDays(1) } });
            app.ConnectToRecorder();

            AndroidHost.Tap("worklist_textview");
            // A worklist row shows "Last, First" and then the study date in the current culture's
            // short format, so the expected text is built with ToShortDateString.
            Assert.Contains("\"Doe, John\" | \"" + studyDate.ToShortDateString() + "\"", AndroidHost.Describe());
            // Select all followed by picking one row leaves a selection that deletes exactly one
            // case: afterwards the list shows one row and only P1 remains on the recorder.
            AndroidHost.ChooseMenuItem("select_all");
            AndroidHost.PickRow("cases_list", 1);
            AndroidHost.ChooseMenuItem("delete_button");

            // The delete request runs in the background, so the row count is polled until it
            // drops.
            Assert.True(TestApp.WaitFor(() => ((ListView)AndroidHost.FindView("cases_list")).Count == 1));
            Assert.Equal("P1", Assert.Single(state.Cases).PatientId);
        }

        [Fact]
        public void Case_entry_builds_a_control_per_field_inserts_a_new_case_and_updates_an_edited_one()
        {
            using var app = TestApp.Start(withRecorder: true);
            var state = app.Recorder.State;
            app.ConnectToRecorder();
            AndroidHost.Tap("worklist_textview");

            AndroidHost.ChooseMenuItem("add_button");
            Assert.IsType<CaseEntryActivity>(AndroidHost.CurrentActivity);
            // Form controls are addressed by type and build order. The assertions show that edit
            // text 1 is the last name and edit text 2 is the first name, and the patient ID is
            // typed into edit text 0.
            AndroidHost.Type("EditText#0", "P1");
            AndroidHost.Type("EditText#1", "Doe");
            AndroidHost.Type("EditText#2", "John");
            // Tapping the first text view opens the date picker, and the picked date is saved as
            // the birth date.
            AndroidHost.Tap("TextView#0");
            AndroidHost.PickDate(new DateTime(1970, 5, 4));
            // Spinner row 2 is saved as sex "M", and the first check box is saved as Archive.
            AndroidHost.PickRow("Spinner#0", 2);
            AndroidHost.Check("CheckBox#0", true);
            AndroidHost.ChooseMenuItem("save");

            Assert.True(TestApp.WaitFor(() => AndroidHost.CurrentActivity is WorklistActivity));
            var saved = Assert.Single(state.Cases);
            Assert.Equal(("Doe", "John", new DateTime(1970, 5, 4), "M", true), (saved.LastName, saved.FirstName, saved.BirthDate, saved.Sex, saved.Archive));

            // Picking an existing row opens the form filled from that case. Saving it updates the
            // case, so the recorder still holds a single case.
            AndroidHost.PickRow("cases_list", 0);
            Assert.Equal("John", ((EditText)AndroidHost.FindView("EditText#2")).Text);
            // The field still holds the loaded first name, so it is cleared before the new name is
            // typed.
            AndroidHost.Clear("EditText#2");
            AndroidHost.Type("EditText#2", "Jane");
            AndroidHost.ChooseMenuItem("save");

            Assert.True(TestApp.WaitFor(() => AndroidHost.CurrentActivity is WorklistActivity));
            Assert.Equal("Jane", Assert.Single(state.Cases).FirstName);
            Assert.Contains("\"Doe, Jane\"", AndroidHost.Describe());
        }

        [Fact]
        public void Case_entry_shows_the_recorders_refusal_of_an_empty_required_field_and_stays_open()
        {
            using var app = TestApp.Start(withRecorder: true);
            app.ConnectToRecorder();
            AndroidHost.Tap("worklist_textview");
            AndroidHost.ChooseMenuItem("add_button");

            // Only the last name is filled in. The recorder rejects the save, its message appears
            // in an error dialog, and the form stays open with nothing stored.
            AndroidHost.Type("EditText#1", "Doe");
            AndroidHost.ChooseMenuItem("save");

            Assert.Contains("dialog: AlertDialog \"Error\" - \"Patient ID is required.\"", AndroidHost.Describe());
            Assert.IsType<CaseEntryActivity>(AndroidHost.CurrentActivity);
            Assert.Empty(app.Recorder.State.Cases);
        }

        [Fact]
        public void Save_and_start_makes_the_case_current_and_closes_the_worklist()
        {
            using var app = TestApp.Start(withRecorder: true);
            app.ConnectToRecorder();
            AndroidHost.Tap("worklist_textview");
            AndroidHost.ChooseMenuItem("add_button");

            AndroidHost.Type("EditText#0", "P7");
            // "Save and start" makes the new case the recorder's current case and moves the app
            // from the worklist to the start page.
            AndroidHost.ChooseMenuItem("save_and_start");

            Assert.True(TestApp.WaitFor(() => AndroidHost.CurrentActivity is StartPageActivity));
            Assert.Equal("P7", app.Recorder.State.CurrentCase?.PatientId);
        }

        [Fact]
        public void Before_core_2_the_case_entry_picks_the_performing_physician()
        {
            var phone = Environment.GetEnvironmentVariable("PHONE_IP") ?? "127.0.0.1";
            // The recorder's address keeps the first three parts of PHONE_IP (or of loopback) and
            // sets the last part to 2. The recorder reports core 1.5.0, which makes the form
            // include a performing physician spinner.
            using var app = TestApp.Start(withRecorder: true, new RecorderSettings { IPAddress = phone.Substring(0, phone.LastIndexOf('.')) + ".2", Port = 0, CoreVersion = "1.5.0" });
            var state = app.Recorder.State;
            app.ConnectToRecorder();
            AndroidHost.Tap("worklist_textview");
            AndroidHost.ChooseMenuItem("add_button");

            // The spinner has one row more than there are physicians, so picking row 2 selects
            // Physicians[1]. That physician's Id is what the saved case carries.
            Assert.Equal(state.Physicians.Count + 1, ((Spinner)AndroidHost.FindView("Spinner#0")).Count);
            AndroidHost.PickRow("Spinner#0", 2);
            AndroidHost.Type("EditText#0", "P1");
            AndroidHost.ChooseMenuItem("save");

            Assert.True(TestApp.WaitFor(() => AndroidHost.CurrentActivity is WorklistActivity));
            Assert.Equal(state.Physicians[1].Id, Assert.Single(state.Cases).PerformaingPhysicianId);
        }

        [Fact]
        public void Current_case_waits_for_a_case_then_shows_it_as_current_with_its_new_stills()
        {
            using var app = TestApp.Start(withRecorder: true);
            var state = app.Recorder.State;
            app.ConnectToRecorder();

            AndroidHost.Tap("current_case_textview");
            Assert.IsType<CurrentCaseActivity>(AndroidHost.CurrentActivity);
            // The status message stays visible while the recorder has no current case.
            Assert.Equal(ViewStates.Visible, AndroidHost.FindView("currentcase_statusmessage").Visibility);
            // Starting a case on the recorder while this screen is open makes the app switch to
            // that case by itself.
            lock (state)
                state.UpdateAndStartCase(new UpdateAndStartCaseRequest { Values = new Dictionary<string, object> { { "PatientId", "P1" }, { "LastName", "Doe" } } });

            Assert.True(TestApp.WaitFor(() => AndroidHost.CurrentActivity is CaseActivity));
            Assert.True(AndroidHost.CurrentActivity.Intent.GetBooleanExtra("IsCurrentCase", false));
            // Only a last name was given, so the title is just that name.
            Assert.Equal("Doe", AndroidHost.CurrentActivity.Title);
            lock (state)
                state.CaptureStill(0);
            Assert.True(TestApp.WaitFor(() => ((GridView)AndroidHost.FindView("gridView")).Count == 1));
        }

        [Fact]
        public void Review_pages_by_20_loads_more_searches_as_typed_refreshes_and_opens_a_case()
        {
            using var app = TestApp.Start(withRecorder: true);
            var state = app.Recorder.State;
            // Twenty-five cases are started one after another. The last is then closed, so none is
            // current when the review list is read.
            for (var i = 1; i <= 25; i++)
                state.UpdateAndStartCase(new UpdateAndStartCaseRequest { Values = new Dictionary<string, object> { { "PatientId", "R" + i }, { "LastName", "Last" + i }, { "FirstName", "First" + i } } });
            state.CloseCase();
            app.ConnectToRecorder();
            ListView Rows() => (ListView)AndroidHost.FindView("cases_list_view");

            // A list's count takes in its footer, the load more button, while there is more.
            AndroidHost.Tap("review_textview");
            // The first page holds 20 cases plus the load more footer, which makes 21 rows.
            Assert.Equal(20 + 1, Rows().Count);
            AndroidHost.Tap("Load More");
            // After load more, all 25 cases are shown and no footer remains.
            Assert.Equal(25, Rows().Count);
            AndroidHost.Search("Last2", submit: false);
            // Searching as you type for "Last2" matches Last2 and Last20 to Last25, which is 7
            // rows and no footer.
            Assert.Equal(7, Rows().Count);
            AndroidHost.ChooseMenuItem("menu_refresh");
            // Refresh goes back to the first page of 20 plus the footer.
            Assert.Equal(20 + 1, Rows().Count);

            AndroidHost.PickRow("cases_list_view", 0);
            Assert.IsType<CaseActivity>(AndroidHost.CurrentActivity);
            // The newest case, Last25, is the first row, and its screen title is "Last, First".
            Assert.Equal("Last25, First25", AndroidHost.CurrentActivity.Title);
        }

        [Fact]
        public void Review_delete_local_only_keeps_the_recorders_case_and_local_and_remote_deletes_both()
        {
            using var app = TestApp.Start(withRecorder: true);
            var state = app.Recorder.State;
            foreach (var name in new[] { "Open", "Kept", "Gone" })
                state.UpdateAndStartCase(new UpdateAndStartCaseRequest { Values = new Dictionary<string, object> { { "PatientId", name }, { "LastName", name } } });
            state.CloseCase();
            var storedCases = TestApp.Resolve<IStoredCasesService>();
            // Each case is also synced into the local store, so the local-only delete has a local
            // copy to remove.
            foreach (var caseItem in state.Cases)
                storedCases.SyncCase(caseItem);
            app.ConnectToRecorder();
            AndroidHost.Tap("review_textview");
            void Delete(string name, string button)
            {
                AndroidHost.LongPress(name);
                AndroidHost.ChooseMenuItem("menu_delete");
                AndroidHost.AnswerDialog(button);
            }

            Delete("Kept", "Delete local only");
            Assert.Null(storedCases.GetStoredCaseByCaseId(state.Cases.Single(x => x.LastName == "Kept").Id));
            // The review list still shows three rows, because the recorder's copy of the case is
            // kept.
            Assert.Equal(3, ((ListView)AndroidHost.FindView("cases_list_view")).Count);

            var gone = state.Cases.Single(x => x.LastName == "Gone").Id;
            Delete("Gone", "Delete local and remote");
            Assert.Null(state.FindCase(gone));
            Assert.Null(storedCases.GetStoredCaseByCaseId(gone));
            // Deleting both removes the case from the recorder and from the local store, and the
            // list drops to two rows.
            Assert.Equal(2, ((ListView)AndroidHost.FindView("cases_list_view")).Count);

            // A case opened since the list was read is refused by the recorder.
            lock (state)
                state.UpdateAndStartCase(new UpdateAndStartCaseRequest { CaseId = state.Cases.Single(x => x.LastName == "Open").Id, Values = new Dictionary<string, object> { { "PatientId", "Open" }, { "LastName", "Open" } } });
            Delete("Open", "Delete local and remote");
            Assert.Contains("dialog: AlertDialog \"Error\" - \"The case could not be deleted.\"", AndroidHost.Describe());
        }

        [Fact]
        public void Close_case_asks_first_then_closes_the_current_case_and_says_whether_it_did()
        {
            using var app = TestApp.Start(withRecorder: true);
            var state = app.Recorder.State;
            state.UpdateAndStartCase(new UpdateAndStartCaseRequest { Values = new Dictionary<string, object> { { "PatientId", "P1" } } });
            var session = app.ConnectToRecorder();

            // A second close while the first is under way is dropped; awaiting it returns at once.
            var startPage = TestApp.Resolve<StartPageViewModel>();
            // The view model comes from the container rather than from a screen, so it is
            // connected to the session explicitly before CloseCase is called on it directly.
            startPage.ConnectClientTo(session);
            var first = startPage.CloseCase(null);
            startPage.CloseCase(null).Wait();
            // The first close is polled until it completes rather than waited on.
            Assert.True(TestApp.WaitFor(() => first.IsCompleted));
            // A case is started again so that the dialog steps below have a current case to close.
            state.UpdateAndStartCase(new UpdateAndStartCaseRequest { Values = new Dictionary<string, object> { { "PatientId", "P1" } } });

            // This tile is Close Case, the third tile of the second row on the start page.
            // Cancelling its confirmation leaves the case open.
            AndroidHost.Tap("second_row_three_textview");
            AndroidHost.AnswerDialog("Cancel");
            Assert.NotNull(state.CurrentCase);

            AndroidHost.Tap("second_row_three_textview");
            AndroidHost.AnswerDialog("OK");
            Assert.Null(state.CurrentCase);
            Assert.Contains("\"The case was closed.\"", AndroidHost.Describe());
            // This dismisses the result dialog before the next attempt.
            AndroidHost.AnswerDialog("OK");

            // With no current case left, the recorder reports that nothing was closed.
            AndroidHost.Tap("second_row_three_textview");
            AndroidHost.AnswerDialog("OK");
            Assert.Contains("\"The case was not closed.\"", AndroidHost.Describe());
        }
    }
}
