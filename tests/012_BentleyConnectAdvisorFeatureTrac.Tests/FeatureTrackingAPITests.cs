/*
 * Covers the feature-tracking calls under a refused licence, by reading the lines they write into
 * the console window's one ListView. It also checks that the console window, created on first use
 * of Instance, is made only once when two threads ask for it at the same time.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Bentley.Connect.Advisor.Entity;
using Xunit;

namespace Bentley.Connect.Advisor.FeatureTracking.Tests
{
    public class FeatureTrackingAPITests
    {
        [Fact]
        public void TrackingUnderARefusedLicenceMarksNothingAndShowsTheStatusInTheConsoleWindow()
        {
            // A static session setting that sends tracking output to the console window; it stays
            // set after the test.
            Globals.CASessionInformation.FTConsoleWindow = true;

            FeatureTrackingAPI.MarkFeature(Guid.NewGuid(), "Compute");
            Guid other = Guid.NewGuid();
            FeatureTrackingAPI.StartFeature(other, "Profile");
            FeatureTrackingAPI.EndFeature(other, "Profile");
            // Lets the message loop run pending work so the window's list is complete before it is
            // read.
            Application.DoEvents();

            // Single fails unless the window holds exactly one ListView.
            ListView list = FTConsoleWindow.Instance.Controls.OfType<ListView>().Single();
            string[] lines = list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
            Assert.Contains(lines, l => l.EndsWith("Start Feature Tracking for Core ============"));
            Assert.Contains(lines, l => l.Contains("License Status: NotLicensed"));
            // The licence was refused, so no feature is marked or started; the end is passed on as it comes.
            Assert.DoesNotContain(lines, l => l.Contains("Mark Feature") || l.Contains("Start Feature :"));
            // The end is logged even though its start was refused.
            Assert.Contains(lines, l => l.Contains("End Feature: Profile"));
            FTConsoleWindow.Instance.Close();
        }

        [Fact]
        public void ThreadsAskingForTheConsoleWindowAtOnceMakeOnlyOneWindow()
        {
            // The static field is cleared by reflection so both threads find no window and race to
            // create one; finally puts the saved value back.
            FieldInfo field = typeof(FTConsoleWindow).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
            object saved = field.GetValue(null);
            field.SetValue(null, null);
            try
            {
                int before = Application.OpenForms.OfType<FTConsoleWindow>().Count();
                // A barrier of two releases both threads together, so each reaches Instance at
                // nearly the same moment.
                var barrier = new Barrier(2);
                Thread[] threads = Enumerable.Range(0, 2).Select(_ => new Thread(() =>
                {
                    barrier.SignalAndWait();
                    GC.KeepAlive(FTConsoleWindow.Instance);
                })).ToArray();
                foreach (Thread thread in threads) thread.Start();
                foreach (Thread thread in threads) thread.Join();

                // Exactly one new window must be open; a second one created by the race would make
                // the count before + 2.
                Assert.Equal(before + 1, Application.OpenForms.OfType<FTConsoleWindow>().Count());
            }
            finally
            {
                field.SetValue(null, saved);
            }
        }
    }
}
