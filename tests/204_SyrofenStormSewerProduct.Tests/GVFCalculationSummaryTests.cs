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
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LicensingFacade;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Results.Scenarios;
using Syrofen.StormSewerProduct.Forms.Results.Scenarios;
using Syrofen.StormSewerProduct.Library;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The GVF calculation summary as the gravity compute opens it when it has run (GVFComputeAction:
    // the product's action factory's GetOpenGVFCalculationSummaryAction(scenario).Execute()): the
    // executive summary dialog of the active scenario, whose button opens the detailed summary (the
    // scenario's gravity calculation options and the element tables). The gravity run writes no
    // result file here yet (101's open compute test), so the summary is opened over a storm-sewer
    // model (139) made by its data source, with the scenario result fields the run gives and no
    // results. The parent-form UI model (which hands the summary its zoom-to-element handler) is the
    // storm product's, made as the start makes it (227's Starter); creating the project's files
    // through the application is still open (the start tests), so the application state hands out a
    // project over the made model.
    [Collection("Application descriptions")]
    public class GVFCalculationSummaryTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "204-gvfsum-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource m_source;

        public GVFCalculationSummaryTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            if (m_source != null && m_source.IsOpen())
                m_source.Close();
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void TheGVFSummaryActionShowsTheActiveScenarioAndItsDetailedSummaryShowsTheGravityOptions()
        {
            Version version = typeof(StormSewerProductApplicationModel).Assembly.GetName().Version;
            IApplicationDescription productDescription = ProductizationLibrary.NewStormCADApplicationDescription(
                version, LicensePlatformType.StandaloneWithBentleyAccountSupport, version.ToString());
            IApplicationModel productModel = new StormSewerProductApplicationModel(new string[0], productDescription);
            StormSewerProductParentFormUIModel uiModel = new StormSewerProductParentFormUIModel(new StormSewerProductParentFormModel(productModel), false);
            uiModel.InitializeOnStartUp();

            IDomainDataSet dataSet = NewModel();
            int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;

            Mock<IDomainProject> project = new Mock<IDomainProject> { DefaultValue = DefaultValue.Mock };
            project.Setup(p => p.DomainDataSet).Returns(dataSet);
            project.Setup(p => p.NumericPresentationManager).Returns(new NumericPresentationManager());
            project.Setup(p => p.UndoManager).Returns(new UndoManager(10));
            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            projects.Setup(p => p.CurrentProject).Returns(project.Object);
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel> { DefaultValue = DefaultValue.Mock };
            application.Setup(a => a.ProjectManager).Returns(projects.Object);
            application.Setup(a => a.ModelingElementEventChannel).Returns(new ModelingElementEventChannel());
            application.Setup(a => a.DomainElementEventChannel).Returns(new DomainElementEventChannel());
            // The form keeps its size and place in a settings file in the user's settings folder.
            Mock<IApplicationDescription> description = new Mock<IApplicationDescription> { DefaultValue = DefaultValue.Mock };
            description.Setup(d => d.LocalUserSettingsDirectory).Returns(m_folder);
            application.Setup(a => a.Description).Returns(description.Object);
            application.Setup(a => a.StorageWriteContext).Returns(new Syrofen.Support.Storage.StorageWriteContext(0, new Version(1, 0, 0, 0), string.Empty));

            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState> { DefaultValue = DefaultValue.Mock };
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(application.Object);
            state.Setup(s => s.QueryUIAdapter<StormSewerProductParentFormUIModel>()).Returns(uiModel);

            List<string> shown = new List<string>();
            int? summarizedScenario = null;
            object traversals = null;
            EventHandler idle = (sender, e) =>
            {
                // The detailed summary (opened from the executive summary's button): its options page.
                foreach (ConvexCalculationDetailedSummaryForm form in System.Windows.Forms.Application.OpenForms.OfType<ConvexCalculationDetailedSummaryForm>().Where(f => f.Visible).ToArray())
                {
                    shown.Add(form.Name);
                    traversals = Controls(form).OfType<FieldDefinitionControl>().Single(c => c.Name == "GVFEngine_MaximumNetworkTraversals").FieldDefinition.Value;
                    form.DialogResult = DialogResult.Cancel;
                    return;
                }
                foreach (ConvexCalculationExecutiveSummaryForm form in System.Windows.Forms.Application.OpenForms.OfType<ConvexCalculationExecutiveSummaryForm>().Where(f => f.Visible).ToArray())
                {
                    if (!shown.Contains(form.Name))
                    {
                        shown.Add(form.Name);
                        PropertyGridControl grid = Controls(form).OfType<PropertyGridControl>().Single(c => c.Name == "propertyGridControlExecutiveSummary");
                        summarizedScenario = ((IDomainElementEditorModel)grid.ElementEditorModel).ElementId;
                        Controls(form).OfType<Button>().Single(b => b.Name == "buttonDetailedSummary").PerformClick();
                        return;
                    }
                    Controls(form).OfType<Button>().Single(b => b.Name == "buttonClose").PerformClick();
                }
            };
            // What the forms' handlers throw while they are shown comes here (it would otherwise close a dialog unseen).
            List<Exception> thrown = new List<Exception>();
            System.Threading.ThreadExceptionEventHandler onThrown = (sender, e) => thrown.Add(e.Exception);
            System.Windows.Forms.Application.ThreadException += onThrown;
            System.Windows.Forms.Application.Idle += idle;
            bool closedWithOK;
            try
            {
                closedWithOK = new StormSewerProductActionFactory(state.Object).GetOpenGVFCalculationSummaryAction(scenarioID).Execute();
            }
            finally
            {
                System.Windows.Forms.Application.Idle -= idle;
                System.Windows.Forms.Application.ThreadException -= onThrown;
            }

            Assert.Empty(thrown);
            Assert.Equal(new[] { "ConvexCalculationExecutiveSummaryForm", "ConvexCalculationDetailedSummaryForm" }, shown);
            Assert.Equal(scenarioID, summarizedScenario);
            // The detailed summary's options page shows the scenario's gravity options (the schema's default).
            Assert.Equal(5, traversals);
            Assert.True(closedWithOK);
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
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_folder, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            // The schema's scenario results of the gravity run (139), which the summary reads.
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            return m_source.StormSewerDomainDataSet;
        }
    }
}
