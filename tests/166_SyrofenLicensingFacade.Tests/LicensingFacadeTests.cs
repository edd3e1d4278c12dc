/*
 * Exercises the licensing facade. The process-wide Site settings round-trip. A default License for
 * a product is refused with NotEntitled and writes that refusal to the log file set through
 * Computer. Disposing a license twice is allowed. A ProductRelease's label comes from an explicit
 * label, the product's name, or "Product " plus the numeric id.
 */
using System;
using System.IO;
using Syrofen.LicensingFacade;
using Xunit;

namespace Syrofen.LicensingFacade.Tests
{
    // One class: the license client keeps its settings for the whole process.
    public class LicensingFacadeTests
    {
        [Fact]
        public void ServerNameAndActivationKeyAreReadBackThroughTheCurrentSite()
        {
            Site.Current.SelectServerName = "localhost";
            Site.Current.ActivationKey = "ABCD-1234";

            Assert.Equal("localhost", Site.Current.SelectServerName);
            Assert.Equal("ABCD-1234", Site.Current.ActivationKey);

            // A null value reaches the client as an empty string.
            Site.Current.ActivationKey = null;
            Assert.Equal(String.Empty, Site.Current.ActivationKey);
        }

        [Fact]
        public void TheClientRefusesTheLicenseAndLogsTheRefusal()
        {
            string logPath = Path.GetTempFileName();
            // The log path is set on a new Computer instance, yet the License below writes to it.
            new Computer().LicenseLogPath = logPath;

            // The using block disposes the license once the checks are done.
            using (License license = License.Default(new ProductRelease(ProductId.Bentley_StormCAD, "10.00")))
            {
                Assert.Equal(LicenseStatus.NotEntitled, license.StartDesktop(true));
                Assert.Equal(RunStatus.NotLicensedRead, license.RunStatus);
                Assert.False(license.IsAnalysisEnabledMessage(false));
                // No size either, not even StormCAD's missing size.
                Assert.Equal(0, license.SizeEnabled);
                Assert.False(license.Initialize());
            }

            string log = File.ReadAllText(logPath);
            // StartDesktop and Initialize each leave a line naming the call, product, version and
            // status.
            Assert.Contains("StartDesktop product 1246 version 10.00: NotEntitled", log);
            Assert.Contains("Initialize product 1246 version 10.00: NotEntitled", log);
        }

        [Fact]
        public void DisposingALicenseTwiceFreesItOnce()
        {
            License license = License.Default(new ProductRelease(ProductId.Bentley_WaterGEMS, "10.00"));
            license.Dispose();
            // The second Dispose must not throw; the test passes only if both calls complete.
            license.Dispose();
        }

        [Fact]
        public void LabelComesFromTheStringTableOrTheId()
        {
            Assert.Equal("StormCAD", new ProductRelease(ProductId.Bentley_StormCAD, "10.00").Label);
            // An id with no string-table entry gets "Product " followed by the number.
            Assert.Equal("Product 4711", new ProductRelease(4711, "10.00").Label);
            Assert.Equal("Mine", new ProductRelease(ProductId.Bentley_StormCAD, "Mine", "10.00").Label);
        }
    }
}
