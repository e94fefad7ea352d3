/*
 * Drives recorder discovery, connection, reconnection, the start page, device info and settings
 * through the screens. The small helpers wrap AndroidHost to read the described screen, a text
 * view's text, and a string resource. Several tests first delete every stored device so that lists
 * hold only what the test produces. Waits are polled with TestApp.WaitFor, passing the screen
 * description as the failure message so that a timed-out wait shows what was on screen.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using Android.Views;
using Android.Widget;
using MelvaNor.Android;
using MelvaNor.Android.Activities;
using QuasaNor.Api.Domain;
using QuasaNor.Client.Services;
using Recorder;
using Xunit;

namespace MelvaNor.Tests
{
    /// <summary>
    /// Find recorders, connect, reconnect, start page, device info and settings, driven through
    /// the app's screens against the recorder stand-in.
    /// </summary>
    public class ConnectionJobsTests
    {
        /// <summary>
        /// Returns the whole current screen as text. The assertions search this text for quoted
        /// labels and rows.
        /// </summary>
        private static string Shows()
        {
            return AndroidHost.Describe();
        }

        /// <summary>
        /// The view is cast to TextView, so this works for text views and for edit texts, which
        /// derive from TextView.
        /// </summary>
        private static string Text(string view)
        {
            return ((TextView)AndroidHost.FindView(view)).Text;
        }

        /// <summary>
        /// Reads a string resource through the application, so expected messages match the app's
        /// own resource text.
        /// </summary>
        private static string GetString(int id)
        {
            return AndroidHost.Application.GetString(id);
        }

        [Fact]
        public void Scan_lists_the_recorder_from_its_pingback_once_and_a_tapped_row_fills_the_connect_tab()
        {
            using var app = TestApp.Start(withRecorder: true);
            var devices = TestApp.Resolve<IStoredDevicesService>();
            // Every stored device is deleted first, so the device list can only be filled by the
            // scan.
            devices.GetAllDevices().ForEach(d => devices.DeleteDevice(d.Id));
            AndroidHost.Tap("select_other_device_linearlayout");

            // The recorder answers both scans, yet the list keeps a single row, so a second answer
            // from the same address does not add a duplicate.
            for (var scan = 0; scan < 2; scan++)
            {
                AndroidHost.ChooseMenuItem("find_device");
                Assert.True(TestApp.WaitFor(() => Shows().Contains("#0 \"" + app.Recorder.IPAddress + "\" | \"Available\"")), Shows());
                // The search dialog's back key stops the pinging; the second scan gets a second answer.
                AndroidHost.RunFor(300);
                AndroidHost.Back();
            }
            Assert.Equal(1, ((ListView)AndroidHost.FindView("DevicesListView")).Count);

            // Picking the found recorder copies its address into the Connect tab and moves the app
            // to the "Specify a Recorder" tab.
            AndroidHost.PickRow("DevicesListView", 0);
            Assert.Equal(app.Recorder.IPAddress, Text("IPAddressEditText"));
            Assert.Contains("\"Specify a Recorder\"*", Shows());
        }

        [Fact]
        public void Stored_recorders_are_checked_and_a_refresh_shows_a_stopped_one_unavailable()
        {
            using var app = TestApp.Start(withRecorder: true);
            app.ConnectToRecorder();
            // Disconnecting leaves a stored recorder, which the device list checks as soon as it
            // opens.
            AndroidHost.Tap("Disconnect");
            AndroidHost.Tap("select_other_device_linearlayout");
            Assert.True(TestApp.WaitFor(() => Shows().Contains("#0 \"" + app.Recorder.IPAddress + "\" | \"Available\"")), Shows());

            // The recorder is disposed on a pool thread while the test polls until it has stopped.
            var stopping = Task.Run(app.Recorder.Dispose);
            Assert.True(TestApp.WaitFor(() => stopping.IsCompleted));
            // A refresh still under way is not started again, so the menu is chosen until one runs.
            Assert.True(TestApp.WaitFor(() =>
            {
                AndroidHost.ChooseMenuItem("refresh");
                return Shows().Contains("\"Unavailable\"");
            }), Shows());
            // The stopped recorder stays in the list and is shown as unavailable rather than
            // removed.
            Assert.Equal(1, ((ListView)AndroidHost.FindView("DevicesListView")).Count);
        }

        [Fact]
        public void Connect_stores_the_recorder_with_its_password_encrypted_only_when_remembered()
        {
            using var app = TestApp.Start(withRecorder: true);
            var devices = TestApp.Resolve<IStoredDevicesService>();
            AndroidHost.Tap("select_other_device_linearlayout");
            // Page 1 of the device screen is the Connect tab with the manual entry fields.
            AndroidHost.SwipeTo(1);
            AndroidHost.Type("IPAddressEditText", app.Recorder.IPAddress);
            AndroidHost.Type("DisplayNameEditText", "OR 1");
            AndroidHost.Type("UsernameEditText", "admin");
            AndroidHost.Type("PasswordEditText", "secret");
            AndroidHost.Check("RememberPasswordSwitch", true);
            AndroidHost.Tap("ConnectButton");

            Assert.True(TestApp.WaitFor(() => AndroidHost.CurrentActivity is StartPageActivity), Shows());
            Assert.Equal("OR 1", AndroidHost.CurrentActivity.Title);
            var stored = devices.GetDeviceByIpAddress(app.Recorder.IPAddress, false);
            // Read with false, the stored password differs from the typed one. Read through the
            // default overload, it equals the typed one. So the password is stored encrypted and
            // decrypted when read.
            Assert.NotEqual("secret", stored.Password);
            Assert.Equal("secret", devices.GetDeviceById(stored.Id).Password);

            AndroidHost.Tap("Disconnect");
            app.ConnectToRecorder(rememberPassword: false);
            // Connecting again without "remember" clears the stored password.
            Assert.Null(devices.GetDeviceById(stored.Id, false).Password);
        }

        [Fact]
        public void Connect_shows_why_a_recorder_refuses_or_cannot_be_reached()
        {
            using var app = TestApp.Start(withRecorder: true);
            var ip = app.Recorder.IPAddress;
            app.ConnectToRecorder();
            AndroidHost.Tap("Disconnect");
            var devices = TestApp.Resolve<IStoredDevicesService>();
            var stored = devices.GetDeviceByIpAddress(ip, false).Password;
            AndroidHost.Tap("select_other_device_linearlayout");
            AndroidHost.SwipeTo(1);

            void Refused(string address, string username, string password, string message)
            {
                // Each field is cleared before typing, because the previous attempt left its
                // values in place.
                foreach (var (field, text) in new[] { ("IPAddressEditText", address), ("UsernameEditText", username), ("PasswordEditText", password) })
                {
                    AndroidHost.Clear(field);
                    AndroidHost.Type(field, text);
                }
                AndroidHost.Tap("ConnectButton");
                Assert.True(TestApp.WaitFor(() => AndroidHost.CurrentDialog != null), Shows());
                Assert.Contains("\"Connection Failed\" - \"" + message + "\"", Shows());
                AndroidHost.AnswerDialog("positive");
                Assert.IsType<ConnectToDeviceActivity>(AndroidHost.CurrentActivity);
            }

            // An empty password is refused locally. The default admin/admin pair is refused with
            // the app's own message, and a wrong password shows the recorder's message text.
            Refused(ip, "admin", "", GetString(Resource.String.usernameandpasswordarerequired));
            Refused(ip, "admin", "admin", GetString(Resource.String.YouMustConfigureANonDefaultPasswordForTheDefaultAdminAccount));
            Refused(ip, "admin", "wrong", "The username or password is incorrect.");
            // Failed attempts leave the password stored by the earlier successful connection
            // unchanged.
            Assert.Equal(stored, devices.GetDeviceByIpAddress(ip, false).Password);
            // An address that differs only in its last part has nothing listening, so it is
            // unreachable. Removing the "core" endpoint from the recorder's service info gives the
            // missing-services message.
            Refused(ip.Substring(0, ip.LastIndexOf('.')) + ".3", "admin", "secret", GetString(Resource.String.TheRequestedDeviceCouldntBeReached));
            app.Recorder.ServiceInfo.Endpoints.RemoveAll(e => e.Name == "core");
            Refused(ip, "admin", "secret", GetString(Resource.String.TheDeviceDoesntHaveTheRequiredServicesRunning));

            // A web server that is no recorder answers at another address.
            var other = ip.Substring(0, ip.LastIndexOf('.')) + ".4";
            using var web = new System.Net.HttpListener();
            web.Prefixes.Add("http://" + other + ":4949/");
            web.Start();
            // The listener answers its one request with a plain non-JSON body. The JSON parser's
            // exception message then appears in the dialog exactly as thrown.
            web.GetContextAsync().ContinueWith(t => t.Result.Response.Close(System.Text.Encoding.ASCII.GetBytes("hello"), false));
            Refused(other, "admin", "secret", "Unexpected character encountered while parsing value: h. Path '', line 0, position 0.");
        }

        [Fact]
        public void Splash_reconnects_to_the_last_recorder_or_says_none_was_connected_yet()
        {
            using var app = TestApp.Start(withRecorder: true);
            var devices = TestApp.Resolve<IStoredDevicesService>();
            devices.GetAllDevices().ForEach(d => devices.DeleteDevice(d.Id));
            // Splash reads the last recorder when it shows again.
            AndroidHost.Tap("settings_linearlayout");
            AndroidHost.Back();

            AndroidHost.Tap("connect_linearlayout");
            // With no stored devices, connect has no last recorder to use and says so.
            Assert.Contains("\"You have not connected to any device yet.\"", Shows());
            AndroidHost.AnswerDialog("positive");

            app.ConnectToRecorder();
            AndroidHost.Tap("Disconnect");
            AndroidHost.Tap("connect_linearlayout");
            // After one successful connection, tapping connect on the splash screen reconnects to
            // that recorder and opens the start page.
            Assert.True(TestApp.WaitFor(() => AndroidHost.CurrentActivity is StartPageActivity), Shows());
            Assert.Equal(app.Recorder.IPAddress, MelvaNorApplication.ConnectionSession.Device.IPAddress);
        }

        [Fact]
        public void Start_page_tiles_follow_the_recorders_services_and_disconnect_drops_the_session()
        {
            var phone = Environment.GetEnvironmentVariable("PHONE_IP") ?? "127.0.0.1";
            var recorderIp = phone.Substring(0, phone.LastIndexOf('.')) + ".2";
            // Each recorder setup is paired with the start page tiles it should show. Core 1.2.9
            // drops Close Case, and NoEvo drops both Keyboard and Close Case.
            var cases = new[]
            {
                (new RecorderSettings { IPAddress = recorderIp, Port = 0 }, "Keyboard|Info|Close Case|Disconnect"),
                (new RecorderSettings { IPAddress = recorderIp, Port = 0, CoreVersion = "1.2.9" }, "Keyboard|Info|Disconnect"),
                (new RecorderSettings { IPAddress = recorderIp, Port = 0, NoEvo = true }, "Info|Disconnect"),
            };
            foreach (var (settings, tiles) in cases)
            {
                using var app = TestApp.Start(withRecorder: true, recorderSettings: settings);
                app.ConnectToRecorder();
                // The four tile views are read in a fixed order and only the visible ones are
                // joined with '|', so both which tiles show and their order are checked.
                var shown = new[] { "second_row_one_textview", "second_row_two_textview", "second_row_three_textview", "third_row_one_textview" }
                    .Select(AndroidHost.FindView).Where(v => v.Visibility == ViewStates.Visible).Select(v => ((TextView)v).Text);
                Assert.Equal(tiles, string.Join("|", shown));

                AndroidHost.Tap("Disconnect");
                Assert.IsType<SplashActivity>(AndroidHost.CurrentActivity);
                // Disconnect returns to the splash screen and clears the application's static
                // connection session.
                Assert.Null(MelvaNorApplication.ConnectionSession);
            }
        }

        [Fact]
        public void Device_info_shows_the_recorder_and_its_services_and_stores_the_auto_download_choice()
        {
            using var app = TestApp.Start(withRecorder: true);
            var session = app.ConnectToRecorder();
            var devices = TestApp.Resolve<IStoredDevicesService>();
            var autoDownload = TestApp.Resolve<AutoDownloadService>();
            // Auto download is turned off first, so the effect of the check box on the service can
            // be seen.
            autoDownload.Enabled = false;
            AndroidHost.Tap("Info");

            // Here the display name shown is the recorder's address, and the username is admin.
            Assert.Equal((app.Recorder.IPAddress, app.Recorder.IPAddress, "admin"), (Text("display_name_textview"), Text("ip_address_textview"), Text("username_textview")));
            var endpoints = app.Recorder.ServiceInfo.Endpoints;
            for (var i = 0; i < endpoints.Count; i++)
                Assert.Equal((endpoints[i].DisplayName, endpoints[i].Version), (Text("title_textview#" + i), Text("version_textview#" + i)));

            var before = devices.GetDeviceById(session.Device.Id).AutoDownloadStills;
            AndroidHost.Tap("auto_download_stills_checkbox");
            // Tapping the check box flips the device's stored AutoDownloadStills flag and leaves
            // the auto download service enabled. Tapping the surrounding row flips the flag back.
            Assert.Equal(!before, devices.GetDeviceById(session.Device.Id).AutoDownloadStills);
            Assert.True(autoDownload.Enabled);
            AndroidHost.Tap("auto_download_stills_linearlayout");
            Assert.Equal(before, devices.GetDeviceById(session.Device.Id).AutoDownloadStills);
        }

        [Fact]
        public void Settings_show_the_app_version_and_strip_patient_data_from_cases_synced_after()
        {
            using var app = TestApp.Start();
            var cases = TestApp.Resolve<IStoredCasesService>();
            var caseItem = new CaseDTO { Id = Guid.NewGuid().ToString("N"), LastName = "Doe", FirstName = "John", PatientId = "P1" };
            AndroidHost.Tap("settings_linearlayout");
            // The version text is "2.1(", then the app_version resource, then " 57)".
            Assert.Equal("2.1(" + GetString(Resource.String.app_version) + " 57)", Text("VersionTextView"));
            try
            {
                AndroidHost.Check("IgnorePatientDataCheckBox", true);
                var stripped = cases.SyncCase(caseItem);
                // Once the box is checked, SyncCase returns the case with its last name, first
                // name and patient ID removed.
                Assert.Equal((null, null, null), (stripped.LastName, stripped.FirstName, stripped.PatientId));

                AndroidHost.Back();
                AndroidHost.Tap("settings_linearlayout");
                // The choice is stored, so the reopened settings screen shows the box still
                // checked.
                Assert.True(((CheckBox)AndroidHost.FindView("IgnorePatientDataCheckBox")).Checked);
                // Tapping the row toggles the setting off, and synced cases keep their patient
                // data again.
                AndroidHost.Tap("IgnorePatientDataLinearLayout");
                Assert.Equal("Doe", cases.SyncCase(caseItem).LastName);
            }
            finally
            {
                // The setting is reset and any stored copy of the case is deleted, even when an
                // assertion fails, so later tests do not see them.
                TestApp.Resolve<ISettingsService>().Set("StripPatientData", false);
                var stored = cases.GetStoredCaseByCaseId(caseItem.Id);
                if (stored != null)
                    cases.DeleteCase(stored.Id);
            }
        }
    }
}
