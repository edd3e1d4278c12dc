using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Application.Tools.Analysis;
using Syrofen.StormSewerProduct.Forms.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // Critical storm analysis: the scenario chooser the analysis opens first (built as the product's
    // select-scenarios action builds it), over a storm-sewer model (139). OK stays off until a scenario
    // is checked; "check all" checks the scenario; the analysis type picked in the chooser is written
    // to the options the analysis saves. The action asks the tree to mark scenarios without results
    // (checkScenarioState true), which reads the model's main engine; 139's schema names that engine
    // without an assembly, so here the tree is built without that check.
    public class CriticalStormScenarioChooserTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "204cs_" + Path.GetRandomFileName());
        private StormSewerDataSource m_source;

        public CriticalStormScenarioChooserTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            if (m_source != null && m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_directory, true);
        }

        [Fact]
        public void OkWaitsForACheckedScenarioAndTheAnalysisTypeGoesToTheOptions()
        {
            IDomainDataSet dataSet = NewModel();
            int baseScenario = dataSet.ScenarioManager.ActiveScenarioID;

            Mock<IDomainProject> project = new Mock<IDomainProject> { DefaultValue = DefaultValue.Mock };
            project.Setup(p => p.DomainDataSet).Returns(dataSet);
            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            projects.Setup(p => p.CurrentProject).Returns(project.Object);
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel> { DefaultValue = DefaultValue.Mock };
            application.Setup(a => a.ProjectManager).Returns(projects.Object);
            // The form keeps its size and place in a settings file in the user's settings folder.
            Mock<IApplicationDescription> description = new Mock<IApplicationDescription> { DefaultValue = DefaultValue.Mock };
            description.Setup(d => d.LocalUserSettingsDirectory).Returns(m_directory);
            application.Setup(a => a.Description).Returns(description.Object);
            application.Setup(a => a.StorageWriteContext).Returns(new Syrofen.Support.Storage.StorageWriteContext(0, new Version(1, 0, 0, 0), string.Empty));

            CriticalStormSummaryOptionsElement options = new CriticalStormSummaryOptionsElement(null);
            using (CriticalStormAnalysisScenarioChooserFormModel model = new CriticalStormAnalysisScenarioChooserFormModel(application.Object, false,
                new TreeExpandedStateManager(100005), new TreeExpandedStateManager(100006), options))
            using (CriticalStormAnalysisScenarioChooserForm form = new CriticalStormAnalysisScenarioChooserForm(model))
            {
                form.Show();
                System.Windows.Forms.Application.DoEvents();
                Button ok = Controls(form).OfType<Button>().Single(b => b.Name == "buttonOK");
                Assert.False(ok.Enabled);

                ToolStripItem[] items = Controls(form).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).ToArray();
                ((ToolStripSplitButton)items.Single(i => i.Name == "toolStripSplitButtonCheckAll")).PerformButtonClick();
                Assert.True(ok.Enabled);
                Assert.Equal(new[] { baseScenario }, model.ScenarioChooserTreeModel.GetCheckedScenarioIDs());

                ToolStripComboBox analysisType = (ToolStripComboBox)items.Single(i => i.Name == "toolStripComboBoxCSAAnalysisType");
                Assert.Equal(CSAAnalysisType.RENDATIA, options.CSAAnalysisType);
                analysisType.SelectedIndex = 1;
                Assert.Equal(CSAAnalysisType.Flow, options.CSAAnalysisType);
                form.Close();
            }
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Controls(child))
                    yield return grandChild;
            }
        }

        private IDomainDataSet NewModel()
        {
            m_source = new StormSewerDataSource();
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            return m_source.StormSewerDomainDataSet;
        }
    }
}
