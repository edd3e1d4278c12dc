/*
 * Builds a throwaway water project from the SCADA water model's database, opens the control wizard
 * on it, fills one row with a new pump, the model's tank and two grades, and presses Create. The
 * test then reads the new controls, conditions and actions back from the project's data set and
 * checks each pair. The constructor and Dispose bracket every test, setting up the permission,
 * directory, SQLite connection type, prototype copy, application, window and project, then tearing
 * them down. WizardWaterApplicationModel is the application; its InstantiateProject supplies
 * WizardWaterProject, which holds the formatters and database file.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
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
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Water.Forms.Forms.Components.LogicalControls;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The control wizard (ControlWizardForm over ControlWizardFormModel) on a water project
    /// (138's water model, with 189's tank): one row naming a pump and the tank makes, on Create,
    /// the pair of simple controls that switch the pump on and off at the tank's two grades.
    /// Under X (Xvfb).
    /// </summary>
    public class ControlWizardTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives each test instance its own directory; Dispose deletes it with
        /// its contents.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-wizard-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The window is passed to the application model as its user interface and shown before the
        /// project is created.
        /// </summary>
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WizardWaterApplicationModel m_model;

        public ControlWizardTests()
        {
            // Reverted as the last step of Dispose, after everything that needed it is closed.
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            // Set before ScadaWaterModel or any project source is made, so both are created for
            // SQLite.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            // The file name is read while the source is still open, since it is taken from the
            // open connection.
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            // Closed before the copy, so the copied file holds what the model wrote.
            m_water.Source.Close();
            // The prototype name under the test directory is where the water database file of a
            // new project is expected to come from.
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            // The application description is built on the same directory that now holds the
            // prototype.
            m_model = new WizardWaterApplicationModel(m_directory, m_window);
            m_window.Show();
            // CreateProject goes through InstantiateProject below, so the current project is a
            // WizardWaterProject.
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Wizard network.wtg"));
        }

        /// <summary>
        /// Stops the project before closing the window and disposing the model, so the directory is
        /// deleted last.
        /// </summary>
        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            // Closing the window after the project stops leaves no open project tied to it.
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void CreateMakesTheOnAndOffControlsOfThePumpAtTheTanksGrades()
        {
            // The project made in the constructor; its data set already holds the copied model's
            // tank.
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            // Add returns the new pump's id, which the wizard's pump field and the actions are
            // checked against.
            int pump = project.DomainDataSet.DomainElementManager(StandardDomainElementTypeID.WaterPump).Add();

            // The feature manager passed in is the application's mock, so the wizard's
            // notifications of the new controls have no effect.
            ControlWizardFormModel formModel = new ControlWizardFormModel(m_model, m_model.FeatureManager, project);
            using (ControlWizardForm form = new ControlWizardForm(formModel))
            {
                // Shown before the values are set so the form's controls are bound to the form
                // model.
                form.Show();
                formModel.SetValue("PumpID", pump);
                formModel.SetValue("StorageID", m_water.Tank);
                // The wizard's row table; row 0 gets an on grade of 110 and an off grade of 95,
                // and Commit writes them into the model before Validate checks it.
                ElementEditorModelBase table = formModel.ControlWizardTableModel;
                ((IPositioningFieldDefinition)table.FieldDefinitionNamed("OnRENDATIA")).SetValueAt(0, 110.0);
                ((IPositioningFieldDefinition)table.FieldDefinitionNamed("OffRENDATIA")).SetValueAt(0, 95.0);
                ((ICommitModel)table).Commit();
                // Null from Validate means no error message, so Create can proceed.
                Assert.Null(formModel.Validate());

                ((Button)form.Controls.Find("buttonCreate", true)[0]).PerformClick();

                // OK shows Create completed rather than the form staying open on a validation
                // failure.
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }

            IDomainDataSet dataSet = project.DomainDataSet;
            ISupportElementManager controls = dataSet.SupportElementManager(StandardDomainSupportElementTypeID.Control);
            ISupportElementManager conditions = dataSet.SupportElementManager(StandardDomainSupportElementTypeID.Condition);
            ISupportElementManager actions = dataSet.SupportElementManager(StandardDomainSupportElementTypeID.Action);
            // One wizard row is expected to yield exactly two controls, one for on and one for
            // off.
            HmIDCollection controlIDs = controls.ElementIDs();
            Assert.Equal(2, controlIDs.Count);

            // Reading the grade in feet makes the stored values comparable with 110.0 and 95.0 as
            // typed in the project's US customary units.
            IUnitizedField grade = (IUnitizedField)conditions.SupportElementField("ElementType_HydraulicGrade");
            grade.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            // The pump goes on (status 0) when the tank reaches the on grade and off (status 1) at
            // the off grade; the test product takes the on level as a rise (>=).
            object[,] expected = { { (int)CompareOperatorEnum.GreaterThanEqualType, 110.0, 0 }, { (int)CompareOperatorEnum.LessThanEqualType, 95.0, 1 } };
            // Row i of expected matches controlIDs[i], so the on control must come first and the
            // off control second.
            for (int i = 0; i < 2; i++)
            {
                // Each simple control points to one condition and one action by id.
                int condition = (int)controls.SupportElementField("IdahoControl_ControlCondition").GetValue(controlIDs[i]);
                int action = (int)controls.SupportElementField("IdahoControl_ControlAction").GetValue(controlIDs[i]);
                Assert.Equal((int)ControlTypeEnum.SimpleType, Convert.ToInt32(controls.SupportElementField("ControlType").GetValue(controlIDs[i])));
                // The condition watches the tank, not the pump.
                Assert.Equal(m_water.Tank, Convert.ToInt32(conditions.SupportElementField("ElementType_Element").GetValue(condition)));
                Assert.Equal(expected[i, 0], Convert.ToInt32(conditions.SupportElementField("CompareOperator").GetValue(condition)));
                // Compared to six decimal places, since the grade passes through unit conversion.
                Assert.Equal((double)expected[i, 1], (double)grade.GetValue(condition), 6);
                // The action acts on the pump added above.
                Assert.Equal(pump, Convert.ToInt32(actions.SupportElementField("SimpleActionType_Element").GetValue(action)));
                Assert.Equal(expected[i, 2], Convert.ToInt32(actions.SupportElementField("ActionPumpStatus").GetValue(action)));
            }
        }
    }

    /// <summary>
    /// The water product's application model (as 190's test model) that is also its mapping model,
    /// whose feature manager the wizard brackets its notification of the new controls with.
    /// </summary>
    internal sealed class WizardWaterApplicationModel : LicensedApplicationModel, IMappingApplicationModel
    {
        /// <summary>
        /// Built from the test directory; gives the app files directory used for settings and the
        /// database file.
        /// </summary>
        private readonly WaterApplicationDescription m_description;

        public WizardWaterApplicationModel(string directory, SyrofenForm window)
            : base(new object[0])
        {
            m_description = new WaterApplicationDescription(directory);
            SetUserInterface(window);
            // The session application model is static, so each test's constructor replaces the
            // previous one.
            PreInitializedSyrofenFormModel.SessionApplicationModel = this;
            // A loose mock with no setups, so its members do nothing and return defaults.
            FeatureManager = new Mock<IFeatureManager>().Object;
        }

        public override IApplicationDescription Description { get { return m_description; } }
        public override bool SupportsDomainElementChangeLogging { get { return false; } }
        public override bool SupportsVariousDrawingStyles { get { return false; } }
        public override bool SupportsMultipleViewIndependence { get { return false; } }
        /// <summary>
        /// Called by the project manager's CreateProject to make the project object.
        /// </summary>
        public override IProject InstantiateProject() { return new WizardWaterProject(ProjectManagerBase); }
        public override IProjectCloseQuestionHandler CreateProjectWiseClosePrompt() { return null; }
        public override IEditorModelFactory EditorModelFactory { get { return null; } }
        public override IReportFormModelFactory ReportFormModelFactory { get { return null; } }
        protected override Hashtable NewNumericFormatterMap() { return new Hashtable(); }
        protected override ReportSectionFactoryBase NewReportSectionFactory() { return null; }
        protected override void GlobalUserOptions_AllowEditChanged(object sender, EventArgs e) { }
        protected override void ProjectManager_ProjectAllowEditChanged(object aobject, ProjectEventArgs apea) { }

        /// <summary>
        /// The directory argument is ignored; the settings file comes from the description's app
        /// files directory.
        /// </summary>
        protected override GlobalUserOptionsSettingsFile NewGlobalUserOptionsSettingsFile(string astringDirectory)
        {
            return base.NewGlobalUserOptionsSettingsFile(m_description.AppFilesDirectory);
        }

        public bool SupportsEPS { get { return false; } }
        public bool SupportsPolygonElementTypes { get { return false; } }
        public bool SupportsStatistics { get { return false; } }
        public bool SupportsSymbologyDefinitions { get { return false; } }
        public bool SupportsScenarioComparison { get { return false; } }
        public bool SupportsComputeCenter { get { return false; } }
        public bool SupportsBatchRun { get { return false; } }
        public bool SupportsRssReader { get { return false; } }
        public bool SupportsQuickGraph { get { return false; } }
        public IViewAssociationsModeManager ViewAssociationsModeManager { get { return null; } }
        /// <summary>
        /// Has a setter so the constructor can install the mock.
        /// </summary>
        public IFeatureManager FeatureManager { get; set; }
        public IFactoryModel FactoryModel { get { return null; } }
        public SymbologyDefinitionEventChannel SymbologyDefinitionEventChannel { get { return null; } }
        public ViewAssociationsEventChannel ViewAssociationsEventChannel { get { return null; } }
        public IGraphModel NewGraphModel(GraphElement graphElement) { return null; }
        public IWorkspaceTooltipsManager TooltipsSharedWorkspaceManager { get { return null; } }
        public IWorkspaceTooltipsManager TooltipsPredefinedWorkspaceManager { get { return null; } }
        public void SaveTooltips() { }
    }

    /// <summary>
    /// 190's test water project with the length formatter the wizard's grade columns show and the
    /// coefficient formatter of the logical controls' speed factor and headloss coefficient fields.
    /// </summary>
    internal sealed class WizardWaterProject : MultiFileDomainProjectBase
    {
        /// <summary>
        /// File mode in US customary units; grades entered as 110 and 95 are feet.
        /// </summary>
        public WizardWaterProject(ProjectManagerBase manager)
            : base(ProjectMode.File, UnitSystem.UsCustomary, manager)
        {
        }

        public override IDomainDataSet DomainDataSet { get { return DatabaseProjectFile.DomainDataSet; } }
        protected override string SettingsFileExtension { get { return ".wtg"; } }
        /// <summary>
        /// A new list on every read, so callers cannot share or alter one instance.
        /// </summary>
        protected override IList DefaultFormatters
        {
            get
            {
                return new ArrayList
                {
                    StandardFormatters.Number(), StandardFormatters.Percent(), StandardFormatters.Flow(),
                    StandardFormatters.Elevation(), StandardFormatters.Length(), StandardFormatters.Pressure(),
                    StandardFormatters.Volume(), StandardFormatters.Time_Short(), StandardFormatters.Coefficient()
                };
            }
        }

        protected override IDomainDatabaseProjectFile NewDatabaseProjectFile(ProjectFileProperties apfp)
        {
            // The extension follows the connection type set in the test constructor, so the
            // project file matches the copied SQLite prototype.
            apfp.Extension = "." + DomainApplicationModel.GetCurrentDatabaseFileExtension();
            // The database file takes the app files directory and the project's numeric
            // presentation manager getter.
            return new WaterDatabaseFile(apfp, ProjectManager.ApplicationModel.Description.AppFilesDirectory, GetNumericPresentationManager);
        }
    }
}
