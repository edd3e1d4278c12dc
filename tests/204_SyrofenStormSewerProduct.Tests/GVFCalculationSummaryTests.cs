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
using Syrofen.Calculations.Melrevik.Tests;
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
            IDomainDataSet dataSet = NewModel();
            int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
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
            List<Exception> thrown = new List<Exception>();
            bool closedWithOK = OpenSummary(dataSet, scenarioID, idle, thrown);

            Assert.Empty(thrown);
            Assert.Equal(new[] { "ConvexCalculationExecutiveSummaryForm", "ConvexCalculationDetailedSummaryForm" }, shown);
            Assert.Equal(scenarioID, summarizedScenario);
            // The detailed summary's options page shows the scenario's gravity options (the schema's default).
            Assert.Equal(5, traversals);
            Assert.True(closedWithOK);
        }

        /// <summary>
        /// After a GVF compute of 101's test model (a manhole taking 5 cfs, draining through one conduit to an
        /// outfall), run behind the licence check under the product's test-unit permission as 101's tests run
        /// it, the executive summary shows the run's status and its subnetwork text (the engine's list holds the
        /// outfall's subnetwork).
        /// </summary>
        [Fact]
        public void AfterAGVFComputeTheSummaryShowsTheRunsStatusAndSubnetworks()
        {
            using (StormSewerModel model = new StormSewerModel())
            {
                ModelingElementCollection scenarios = MakeGvfModel(model);
                TestUnitPermission.Assert();
                try
                {
                    model.DataSet.NumericalEngine("GVFEngine").Run(scenarios);
                }
                finally
                {
                    TestUnitPermission.RevertAssert();
                }

                object status = null;
                object subnetworks = null;
                EventHandler idle = (sender, e) =>
                {
                    foreach (ConvexCalculationExecutiveSummaryForm form in System.Windows.Forms.Application.OpenForms.OfType<ConvexCalculationExecutiveSummaryForm>().Where(f => f.Visible).ToArray())
                    {
                        IElementEditorModel summary = Controls(form).OfType<PropertyGridControl>().Single(c => c.Name == "propertyGridControlExecutiveSummary").ElementEditorModel;
                        status = ((IDomainFieldDefinition)summary.FieldDefinitionNamed("EngineSummaryStatus")).GetValue(model.ScenarioID);
                        subnetworks = ((IDomainFieldDefinition)summary.FieldDefinitionNamed("SubnetworkResults")).GetValue(model.ScenarioID);
                        Controls(form).OfType<Button>().Single(b => b.Name == "buttonClose").PerformClick();
                    }
                };
                List<Exception> thrown = new List<Exception>();
                OpenSummary(model.DataSet, model.ScenarioID, idle, thrown);

                Assert.Empty(thrown);
                // The run's own status (not NoResults): it gave messages on the made model, so warnings.
                Assert.Equal((int)Syrofen.Calculations.StormSewer.Domain.EngineSummaryStatus.SummaryWarningsGenerated, Convert.ToInt32(status));
                // The subnetwork text: the one subnetwork of the run, that of the outfall, converged (the list's columns
                // are read through 136's result collection list manager).
                // The texts are 202's string table's (SubnetworkResultsTextField looks them up): the root, the run's one
                // iteration and that it converged, with no worst pipe.
                string text = (string)subnetworks;
                Assert.Equal("Subnetwork at O-1: 1 iteration(s), converged.", text);
            }
        }

        /// <summary>
        /// 101's GVF test model: a manhole taking a known 5 cfs, draining through an 18 inch, 200 ft conduit to an outfall.
        /// </summary>
        private static ModelingElementCollection MakeGvfModel(StormSewerModel model)
        {
            int manhole = model.AddNode(DomainElementType.ManholeElementManager, "MH-1", 0.0, 0.0);
            model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", manhole, 100.0);
            model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_RimElevation", manhole, 106.0);
            model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", manhole, 106.0);
            model.Set(DomainElementType.ManholeElementManager, "SystemFlows", "SystemFlows_KnownFlow", manhole, 5.0);
            int outfall = model.AddNode(DomainElementType.OutfallElementManager, "O-1", 200.0, 0.0);
            model.Set(DomainElementType.OutfallElementManager, "Physical", "Physical_InvertElevation", outfall, 98.0);
            int conduit = model.AddConduit("CO-1", manhole, outfall);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", conduit, 100.0);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_DownstreamInvert", conduit, 98.0);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_IsUserDefinedLength", conduit, true);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_UserDefinedLength", conduit, 200.0);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduit, 1.5);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_ManningsN", conduit, 0.013);
            model.SetGvfOptions();

            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(model.DataSet.ScenarioManager.Element(model.ScenarioID));
            return scenarios;
        }

        /// <summary>
        /// Runs the factory's GVF summary action on the scenario of the model, with the storm product's
        /// parent-form UI model made as the start makes it; idle handles the shown forms, and what their
        /// handlers throw comes to thrown.
        /// </summary>
        private bool OpenSummary(IDomainDataSet dataSet, int scenarioID, EventHandler idle, List<Exception> thrown)
        {
            Version version = typeof(StormSewerProductApplicationModel).Assembly.GetName().Version;
            IApplicationDescription productDescription = ProductizationLibrary.NewStormCADApplicationDescription(
                version, LicensePlatformType.StandaloneWithBentleyAccountSupport, version.ToString());
            IApplicationModel productModel = new StormSewerProductApplicationModel(new string[0], productDescription);
            StormSewerProductParentFormUIModel uiModel = new StormSewerProductParentFormUIModel(new StormSewerProductParentFormModel(productModel), false);
            uiModel.InitializeOnStartUp();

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

            // What the forms' handlers throw while they are shown comes here (it would otherwise close a dialog unseen).
            System.Threading.ThreadExceptionEventHandler onThrown = (sender, e) => thrown.Add(e.Exception);
            System.Windows.Forms.Application.ThreadException += onThrown;
            System.Windows.Forms.Application.Idle += idle;
            try
            {
                return new StormSewerProductActionFactory(state.Object).GetOpenGVFCalculationSummaryAction(scenarioID).Execute();
            }
            finally
            {
                System.Windows.Forms.Application.Idle -= idle;
                System.Windows.Forms.Application.ThreadException -= onThrown;
            }
        }

        internal static IEnumerable<Control> Controls(Control parent)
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
