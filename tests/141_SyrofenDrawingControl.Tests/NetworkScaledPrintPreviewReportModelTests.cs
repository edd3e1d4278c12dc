using DevExpress.XtraReports.UI;
using Syrofen.Drawing.Control.Adapting;
using Xunit;

namespace Syrofen.Drawing.Control.Tests
{
    public class NetworkScaledPrintPreviewReportModelTests
    {
        /// <summary>
        /// A preview model made without a project builds its report (with no BingMaps logo).
        /// </summary>
        [Fact]
        public void ReportIsBuiltForAModelMadeWithoutAProject()
        {
            NetworkScaledPrintPreviewReportModel model = new NetworkScaledPrintPreviewReportModel(
                (size, scaleToFit, keepImagesOpen, process) => null, true);

            XtraReport report = model.XtraReport;

            Assert.NotNull(report);
        }
    }
}
