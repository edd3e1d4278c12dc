using System;
using System.Linq;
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
            Globals.CASessionInformation.FTConsoleWindow = true;

            FeatureTrackingAPI.MarkFeature(Guid.NewGuid(), "Compute");
            Guid other = Guid.NewGuid();
            FeatureTrackingAPI.StartFeature(other, "Profile");
            FeatureTrackingAPI.EndFeature(other, "Profile");
            Application.DoEvents();

            ListView list = FTConsoleWindow.Instance.Controls.OfType<ListView>().Single();
            string[] lines = list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
            Assert.Contains(lines, l => l.EndsWith("Start Feature Tracking for Core ============"));
            Assert.Contains(lines, l => l.Contains("License Status: NotLicensed"));
            // The licence was refused, so no feature is marked or started; the end is passed on as it comes.
            Assert.DoesNotContain(lines, l => l.Contains("Mark Feature") || l.Contains("Start Feature :"));
            Assert.Contains(lines, l => l.Contains("End Feature: Profile"));
            FTConsoleWindow.Instance.Close();
        }
    }
}
