/*
 * Starts the app twice in a row and, each time, checks that it opens on the splash menu with all
 * six entries. It then checks that the local case list holds the sample case exactly once, and
 * that opening the case shows a grid of thirteen items.
 */
using System.Text.RegularExpressions;
using Android.Host;
using Android.Widget;
using MelvaNor.Android.Activities;
using MelvaNor.Android.Activities.Cases;
using Xunit;

namespace MelvaNor.Tests
{
    public class AppStartTests
    {
        [Fact]
        public void The_app_starts_on_the_splash_menu_with_the_sample_case_stored_once()
        {
            // If a second start seeded the sample case again, the single-match check on the local
            // case list would fail.
            for (var start = 0; start < 2; start++)
            {
                using var app = TestApp.Start();
                Assert.IsType<SplashActivity>(AndroidHost.CurrentActivity);
                foreach (var item in new[] { "connect_linearlayout", "select_other_device_linearlayout", "local_cases_linearlayout", "settings_linearlayout", "help_linearlayout", "feedback_linearlayout" })
                    Assert.NotNull(AndroidHost.FindView(item));

                AndroidHost.Tap("local_cases_linearlayout");
                Assert.Single(Regex.Matches(AndroidHost.Describe(), "\"Sampleton, Jane\""));
                AndroidHost.Tap("Sampleton, Jane");

                Assert.IsType<CaseActivity>(AndroidHost.CurrentActivity);
                Assert.Equal(13, ((GridView)AndroidHost.FindView("gridView")).Count);
            }
        }
    }
}
