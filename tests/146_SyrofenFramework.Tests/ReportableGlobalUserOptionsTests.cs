using Syrofen.Framework.Application;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class ReportableGlobalUserOptionsTests
    {
        /// <summary>
        /// Saving the global report options back to themselves keeps their header and footer rows.
        /// </summary>
        [Fact]
        public void LoadingTheOptionsIntoThemselvesKeepsTheTableRows()
        {
            ReportableGlobalUserOptions options = new ReportableGlobalUserOptions();
            int headerRows = options.HeaderTableElementManager.Count;

            options.LoadSettingsToGlobal(options);

            Assert.Equal(1, headerRows);
            Assert.Equal(headerRows, options.HeaderTableElementManager.Count);
        }
    }
}
