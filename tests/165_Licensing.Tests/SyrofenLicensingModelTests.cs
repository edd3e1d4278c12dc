/*
 * Exercises SyrofenLicensingModel's password-guarded members, each of which takes the password as
 * its first argument. A wrong password throws UnauthorizedAccessException and leaves the stored
 * state unchanged. An unknown application name throws ArgumentException. An initialized model
 * reports status -1 with XM licensing on and analysis and unlimited size off.
 */
using System;
using Syrofen.Licensing;
using Syrofen.LicensingFacade;
using Xunit;

namespace Syrofen.Licensing.Tests
{
    public class SyrofenLicensingModelTests
    {
        // The value that the product's native callers pass.
        private const int Password = 0x4C4D;

        [Fact]
        public void InitializingForAProductReadsBackTheRefusedStatus()
        {
            var model = new SyrofenLicensingModel();
            model.InitializeLicensingModel(Password, "StormCAD", "10.00");

            // The client's NotEntitled is no status that native callers know: -1.
            Assert.Equal(-1, model.get_XM_LicenseStatus(Password));
            Assert.True(model.get_IsUsingXMLicensing(Password));
            Assert.False(model.get_XM_License_IsAnalysisEnabled(Password));
            Assert.False(model.get_XM_License_UnlimitedSize(Password));
            Assert.Equal(-1, model.StartXMLicense(Password, "SewerCAD", "10.00"));
            model.UnInitializeLicensingModel();
        }

        [Fact]
        public void SiteValuesAreReadThroughTheModel()
        {
            // Site.Current is process-wide, so the new model reads the server name set here.
            Site.Current.SelectServerName = "localhost";
            var model = new SyrofenLicensingModel();
            Assert.Equal("localhost", model.get_XM_Site_SelectServerName(Password));
        }

        [Fact]
        public void AWrongPasswordIsRefusedBeforeAnythingChanges()
        {
            var model = new SyrofenLicensingModel();
            model.set_WindowOwner(Password, 7);

            // The refused set must not replace the 7 stored just before.
            Assert.Throws<UnauthorizedAccessException>(() => model.set_WindowOwner(1, 9));
            Assert.Throws<UnauthorizedAccessException>(() => model.InitializeLicensingModel(1, "StormCAD", "10.00"));
            Assert.Equal(7, model.get_WindowOwner(Password));
        }

        [Fact]
        public void AnApplicationThatIsNoProductIsRefused()
        {
            var model = new SyrofenLicensingModel();
            Assert.Throws<ArgumentException>(() => model.InitializeLicensingModel(Password, "NoSuchApp", "10.00"));
        }
    }
}
