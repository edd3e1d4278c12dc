/*
 * Opens the critical storm summary graph window over two graph models and checks that the bar
 * chart follows the graph picked in the window's list. A mocked application model supplies the
 * event channel, the user settings folder and the storage write context that the form model and
 * form need. Once the form is shown, its whole control tree is searched for the one tool strip
 * combo box and the one bar chart control. The list's count and the chart's graph model are
 * checked before and after a new pick. Each test instance gets its own temporary folder, made in
 * the constructor and deleted with its contents in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Application.EditorModel.Tools.Analysis;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis;
using Syrofen.StormSewerProduct.Forms.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.StormSewerProduct.UserControls.Tools.Analysis;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The critical storm summary graph window: one graph per return period (as the analyzer's
    // AnalyzePeakFlows hands them), listed by label; the bar chart shows the graph picked in the list.
    public class CriticalStormSummaryGraphTests : IDisposable
    {
        /// <summary>
        /// A random file name per instance keeps runs from sharing a folder.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "204csg_" + Path.GetRandomFileName());

        public CriticalStormSummaryGraphTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            Directory.Delete(m_directory, true);
        }

        [Fact]
        public void TheWindowListsAGraphPerReturnPeriodAndChartsThePickedOne()
        {
            // DefaultValue.Mock makes members without a setup return further mocks instead of
            // null, so the form model can reach into parts the test does not care about.
            Mock<IApplicationModel> application = new Mock<IApplicationModel> { DefaultValue = DefaultValue.Mock };
            application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());
            Mock<IApplicationDescription> description = new Mock<IApplicationDescription> { DefaultValue = DefaultValue.Mock };
            // Anything the form writes under the user settings directory lands in the test's
            // folder, which Dispose removes.
            description.Setup(d => d.LocalUserSettingsDirectory).Returns(m_directory);
            application.Setup(a => a.Description).Returns(description.Object);
            application.Setup(a => a.StorageWriteContext).Returns(new Syrofen.Support.Storage.StorageWriteContext(0, new Version(1, 0, 0, 0), string.Empty));

            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            List<ICriticalStormGraphModel> graphs = new List<ICriticalStormGraphModel>
            {
                new CriticalStormSummaryGraphModel(formats, "10 years"),
                new CriticalStormSummaryGraphModel(formats, "100 years"),
            };

            using (CriticalStormSummaryGraphFormModel model = new CriticalStormSummaryGraphFormModel(application.Object, graphs, "MH-1", new CriticalStormSummaryOptionsElement(null)))
            using (CriticalStormSummaryGraphForm form = new CriticalStormSummaryGraphForm(model))
            {
                form.Show();
                // Lets the shown form process its pending messages before its controls are
                // searched.
                System.Windows.Forms.Application.DoEvents();
                // Single throws unless the tool strips hold exactly one combo box, so a second
                // list would fail here.
                ToolStripComboBox list = Controls(form).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).OfType<ToolStripComboBox>().Single();
                CriticalStormBarChartControl chart = Controls(form).OfType<CriticalStormBarChartControl>().Single();

                Assert.Equal(2, list.Items.Count);
                // Before any pick the chart shows the first graph, and Assert.Same demands that
                // very object.
                Assert.Same(graphs[0], chart.GraphModel);

                // The pick goes through the combo box itself, so the next assertion sees what its
                // selection change did to the chart.
                list.SelectedIndex = 1;

                Assert.Same(graphs[1], chart.GraphModel);
                form.Close();
            }
        }

        /// <summary>
        /// Yields every descendant depth-first, each parent before its children: for a form holding
        /// a panel that holds a chart, the order is panel, then chart.
        /// </summary>
        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Controls(child))
                    yield return grandChild;
            }
        }
    }
}
