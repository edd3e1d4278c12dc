using System;
using System.Collections;
using System.IO;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.Application.Components.Patterns;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;
using Syrofen.Domain.LibraryObjects;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The water editor model and editor form model factories made as the program makes them (202's
    /// storm-sewer factories derive from them; here a graphical application model on 138's water
    /// model hands out test subclasses that play 202's part), and the pattern editor built through
    /// them: its form model from WaterEditorFormModelFactory, whose tree control model comes from
    /// the same factory and whose tree editor model comes from WaterEditorModelFactory.
    /// </summary>
    public class WaterFactoriesTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-factories-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly FactoryWaterApplicationModel m_model;

        public WaterFactoriesTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new FactoryWaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Factories network.wtg"));
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void ThePatternEditorBuiltThroughTheFactoriesOffersTheHydraulicPatternsAndAddsOne()
        {
            WaterEditorFormModelFactory factory = (WaterEditorFormModelFactory)m_model.EditorFormModelFactory;
            PatternEditorFormModel formModel = factory.NewPatternEditorFormModel();
            // The tree control model comes from the form model factory, its tree editor model from
            // WaterEditorModelFactory.
            PatternTreeViewEditorModel tree = formModel.PatternTreeViewUserControlModel.PatternTreeViewEditorModel;

            // Of the factory's ten categories only the demand (hydraulic) patterns have a root.
            ITreeNodeModel root = Assert.Single(tree.GetRootTreeNodeModels());
            Assert.Equal((int)PatternCategoryEnum.Hydraulic, root.Type);
            Assert.False(tree.GetHasChildren(root));

            tree.AddPattern(PatternCategoryEnum.Hydraulic);

            Assert.Single(tree.GetChildTreeNodeModels(root));
        }
    }

    /// <summary>
    /// 190's test water application model, as a graphical application model that hands out the
    /// water factories (the storm-sewer product's part).
    /// </summary>
    internal sealed class FactoryWaterApplicationModel : GraphicalApplicationModel
    {
        private readonly WaterApplicationDescription m_description;

        public FactoryWaterApplicationModel(string directory, SyrofenForm window)
            : base(new object[0])
        {
            m_description = new WaterApplicationDescription(directory);
            SetUserInterface(window);
            PreInitializedSyrofenFormModel.SessionApplicationModel = this;
            FeatureManager = new Mock<IFeatureManager>().Object;
        }

        public override IApplicationDescription Description { get { return m_description; } }
        public override bool SupportsDomainElementChangeLogging { get { return false; } }
        public override bool SupportsMultipleViewIndependence { get { return false; } }
        public override IProject InstantiateProject() { return new WizardWaterProject(ProjectManagerBase); }
        public override IProjectCloseQuestionHandler CreateProjectWiseClosePrompt() { return null; }
        public override IReportFormModelFactory ReportFormModelFactory { get { return null; } }
        protected override Hashtable NewNumericFormatterMap() { return new Hashtable(); }
        protected override ReportSectionFactoryBase NewReportSectionFactory() { return null; }
        protected override void GlobalUserOptions_AllowEditChanged(object sender, EventArgs e) { }
        protected override void ProjectManager_ProjectAllowEditChanged(object aobject, ProjectEventArgs apea) { }
        protected override IEditorModelFactory NewEditorModelFactory() { return new FactoryWaterEditorModelFactory(this); }
        protected override SyrofenEditorFormModelFactory NewEditorFormModelFactory() { return new FactoryWaterEditorFormModelFactory(this); }

        protected override GlobalUserOptionsSettingsFile NewGlobalUserOptionsSettingsFile(string astringDirectory)
        {
            return base.NewGlobalUserOptionsSettingsFile(m_description.AppFilesDirectory);
        }

        public override bool SupportsEPS { get { return false; } }
        public override bool SupportsPolygonElementTypes { get { return false; } }
        public override bool SupportsStatistics { get { return false; } }
        public override bool SupportsScenarioComparison { get { return false; } }
        public override IGraphModel NewGraphModel(GraphElement graphElement) { return null; }
    }
}
