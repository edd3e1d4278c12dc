/*
 * Runs the storm-sewer catalog, inlet and LID control editors on a test application model. The
 * constructor writes a prototype SQLite storm-sewer database into a temp folder, creates a project
 * copied from it and hands a StormSewerActionFactory to the model. Each dialog test first arms
 * WhenShown with the work to do on the form, then executes the factory's action, which blocks
 * while the dialog shows. The Idle handler finds the form, waits a second, does the work and
 * closes it. The test then checks the returned id and the dataset's support element managers. The
 * classes at the end supply the model, description, project and database file these editors need.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.Support.SWMM;
using Syrofen.StormSewer.Forms;
using Syrofen.StormSewer.Forms.SWMM;
using Syrofen.StormSewer.Forms.Support.Hydraulics;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.Application.Components.Patterns;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The conduit catalog, inlet and LID control editors run as the program runs them: their
    /// actions come from StormSewerActionFactory, made on the application state of a graphical
    /// application model whose project keeps a storm-sewer model (139) and whose factories are
    /// the storm-sewer editor model and form model factories (test subclasses play the product's
    /// part, 204). Each dialog is worked and closed from the test once it shows. Under X (Xvfb);
    /// when SYROFEN_SCREENSHOTS names a folder, each dialog is captured there.
    /// </summary>
    public class CatalogJobsTests : IDisposable
    {
        /// <summary>
        /// A unique temp folder for the test. It serves as the app files directory, the prototype's
        /// location and the project's folder, and is deleted in Dispose.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202-catalog-jobs-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The window the model uses as its user interface; it is shown before the project is
        /// created and closed in Dispose.
        /// </summary>
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Storm sewer" };
        private readonly CatalogStormApplicationModel m_model;
        private readonly StormSewerActionFactory m_factory;
        /// <summary>
        /// The Idle handler of the dialog still awaited, or null once it has fired, so Dispose can
        /// unhook it.
        /// </summary>
        private EventHandler m_idle;

        public CatalogJobsTests()
        {
            // Held from here to the end of Dispose, so the model, the project and every dialog are
            // made under it.
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            // Set before any data source is made: the project's database extension is taken from
            // the connection type chosen here.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            // The prototype model the project's database is copied from.
            StormSewerDataSource prototype = new StormSewerDataSource();
            // The prototype is written under the name CatalogStormDatabaseFile reports, in the
            // folder the description gives as the app files directory. The project's database file
            // is given that same folder.
            prototype.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, CatalogStormDatabaseFile.PrototypeName));
            prototype.Create();
            prototype.Open();
            // The storm-sewer dataset type is added inside a schema edit, so the database the
            // project gets from this prototype already declares it.
            prototype.BeginSchemaEdit();
            prototype.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            prototype.EndSchemaEdit();
            prototype.Close();

            // The model registers itself as the session model and takes the window as its user
            // interface, so it must exist before the window is shown.
            m_model = new CatalogStormApplicationModel(m_directory, m_window);
            m_window.Show();
            // Creating the project makes it the current one that DataSet reads.
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Catalog network.stsw"));
            // As the parent form does (SyrofenParentFormUIModelBase): the factory the actions come
            // from, on the application's state, handed to the application model.
            m_factory = new StormSewerActionFactory(new QueryGraphicalApplicationState(m_model, null, null));
            m_model.SetActionFactory(m_factory);
        }

        public void Dispose()
        {
            // A dialog that never showed leaves its handler behind.
            System.Windows.Forms.Application.Idle -= m_idle;
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        /// <summary>
        /// Read afresh on each use, so it follows whichever project is current.
        /// </summary>
        private IDomainDataSet DataSet
        {
            get { return ((IDomainProject)m_model.ProjectManager.CurrentProject).DomainDataSet; }
        }

        [Fact]
        public void TheConduitCatalogEditorFromTheFactoryAddsACatalogPipeToTheModelsCatalog()
        {
            // Set only inside the dialog's work, so the -1 and the nulls show up in the assertions
            // if the work never ran.
            int catalogPipes = -1;
            object shape = null, rise = null, span = null, material = null;
            WhenShown<CatalogConduitEditorForm>("j202catalog_1", form =>
            {
                CatalogConduitListViewControlModel list = ((CatalogConduitEditorFormModel)form.FormModel).CatalogConduitControlModel;
                // AddNew returns the new row's position; the fields are set by that position and
                // stored by Commit.
                int position = list.ListViewEditorModel.AddNew();
                IDomainElementEditorModel pipe = (IDomainElementEditorModel)list.ListViewEditorModel;
                ((IPositioningFieldDefinition)pipe.FieldDefinitionNamed("CatalogConduitShape")).SetValueAt(position, (int)CatalogConduitShapeEnum.PipeArch);
                ((IPositioningFieldDefinition)pipe.FieldDefinitionNamed("CatalogConduitRise")).SetValueAt(position, 2.0);
                ((IPositioningFieldDefinition)pipe.FieldDefinitionNamed("CatalogConduitSpan")).SetValueAt(position, 3.0);
                ((IPositioningFieldDefinition)pipe.FieldDefinitionNamed("CatalogConduit_Material")).SetValueAt(position, "Concrete");
                list.ListViewEditorModel.Commit();
                // Read back after Commit, while the dialog is still open, for the assertions after
                // Execute returns.
                catalogPipes = list.ListViewEditorModel.Count;
                shape = ((IPositioningFieldDefinition)pipe.FieldDefinitionNamed("CatalogConduitShape")).GetValueAt(position);
                rise = ((IPositioningFieldDefinition)pipe.FieldDefinitionNamed("CatalogConduitRise")).GetValueAt(position);
                span = ((IPositioningFieldDefinition)pipe.FieldDefinitionNamed("CatalogConduitSpan")).GetValueAt(position);
                material = ((IPositioningFieldDefinition)pipe.FieldDefinitionNamed("CatalogConduit_Material")).GetValueAt(position);
                // Setting DialogResult closes the modal dialog with OK.
                form.DialogResult = DialogResult.OK;
            });

            // Blocks until the dialog closes. Closed with OK and nothing selected, the editor
            // gives -2, as asserted below.
            int id = m_factory.GetOpenCatalogConduitEditor().Execute();

            Assert.Equal(-2, id);
            Assert.Equal(1, catalogPipes);
            Assert.Equal((int)CatalogConduitShapeEnum.PipeArch, Convert.ToInt32(shape));
            // SetValueAt took 2.0 and 3.0 in feet, while GetValueAt gives display inches: 2 × 12 =
            // 24 and 3 × 12 = 36.
            Assert.Equal(24.0, Convert.ToDouble(rise, System.Globalization.CultureInfo.InvariantCulture), 6);
            Assert.Equal(36.0, Convert.ToDouble(span, System.Globalization.CultureInfo.InvariantCulture), 6);
            Assert.Equal("Concrete", material);
            // Stored in the model's catalog: the sizes in feet (shown in inches).
            ISupportElementManager catalog = DataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
            Assert.Equal(1, catalog.Count);
            // Single throws unless the catalog holds exactly one pipe, so no extra row was stored
            // either.
            int pipeId = catalog.ElementIDs().Cast<int>().Single();
            Assert.Equal((int)CatalogConduitShapeEnum.PipeArch, Convert.ToInt32(catalog.SupportElementField("CatalogConduitShape").GetValue(pipeId)));
            Assert.Equal(2.0, (double)catalog.SupportElementField("CatalogConduitRise").GetValue(pipeId), 6);
            Assert.Equal(3.0, (double)catalog.SupportElementField("CatalogConduitSpan").GetValue(pipeId), 6);
            Assert.Equal("Concrete", catalog.SupportElementField("CatalogConduit_Material").GetValue(pipeId));
        }

        [Fact]
        public void SelectInTheConduitCatalogEditorReturnsTheChosenCatalogPipe()
        {
            WhenShown<CatalogConduitEditorForm>("j202catalog_4", form =>
            {
                CatalogConduitListViewControlModel list = ((CatalogConduitEditorFormModel)form.FormModel).CatalogConduitControlModel;
                // One blank pipe is added and committed, so there is an element for Select to
                // return.
                list.ListViewEditorModel.AddNew();
                list.ListViewEditorModel.Commit();
                ((Button)typeof(CatalogConduitEditorForm).GetField("buttonSelect", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form)).PerformClick();
            });

            int id = m_factory.GetOpenCatalogConduitEditor(-1).Execute();

            ISupportElementManager catalog = DataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
            // The returned id equals the only catalog id, which shows that Select returned the new
            // pipe rather than -2.
            Assert.Equal(catalog.ElementIDs().Cast<int>().Single(), id);
        }

        /// <summary>
        /// The conduit catalog editor's list (the editor model its form binds, from the storm-sewer
        /// editor model factory): a catalog pipe added with its shape, size and material is kept in
        /// the model's catalog, its size set and stored in feet and shown in inches.
        /// </summary>
        [Fact]
        public void TheConduitCatalogEditorsListAddsAPipeArchWithItsSizeAndMaterial()
        {
            // Works the list's editor model directly, with no dialog. The model's factory is cast
            // to the storm-sewer one to reach its catalog-conduit method.
            StormSewerEditorModelFactory factory = (StormSewerEditorModelFactory)m_model.EditorModelFactory;
            // Disposed at the end of the block; the stored values are then checked from the
            // dataset, which still holds them.
            using (Syrofen.StormSewer.EditorModel.CatalogConduitElementListViewEditorModel pipes = factory.NewCatalogConduitElementListViewEditorModel(-1))
            {
                int position = pipes.AddNew();
                ((IPositioningFieldDefinition)pipes.FieldDefinitionNamed("CatalogConduitShape")).SetValueAt(position, (int)CatalogConduitShapeEnum.PipeArch);
                ((IPositioningFieldDefinition)pipes.FieldDefinitionNamed("CatalogConduitRise")).SetValueAt(position, 2.0);
                ((IPositioningFieldDefinition)pipes.FieldDefinitionNamed("CatalogConduitSpan")).SetValueAt(position, 3.0);
                ((IPositioningFieldDefinition)pipes.FieldDefinitionNamed("CatalogConduit_Material")).SetValueAt(position, "Concrete");
                pipes.Commit();

                Assert.Equal(1, pipes.Count);
                // The rise set as 2.0 feet reads back in display inches: 24.
                Assert.Equal(24.0, Convert.ToDouble(((IPositioningFieldDefinition)pipes.FieldDefinitionNamed("CatalogConduitRise")).GetValueAt(position), System.Globalization.CultureInfo.InvariantCulture), 6);
            }

            ISupportElementManager catalog = DataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
            int pipeId = catalog.ElementIDs().Cast<int>().Single();
            Assert.Equal((int)CatalogConduitShapeEnum.PipeArch, Convert.ToInt32(catalog.SupportElementField("CatalogConduitShape").GetValue(pipeId)));
            Assert.Equal(2.0, (double)catalog.SupportElementField("CatalogConduitRise").GetValue(pipeId), 6);
            Assert.Equal(3.0, (double)catalog.SupportElementField("CatalogConduitSpan").GetValue(pipeId), 6);
            Assert.Equal("Concrete", catalog.SupportElementField("CatalogConduit_Material").GetValue(pipeId));
        }

        [Fact]
        public void TheInletEditorFromTheFactoryStoresAnAddedAndEditedInletAndReturnsIt()
        {
            object width = null;
            WhenShown<InletEditorForm>("j202catalog_2", form =>
            {
                InletEditorFormModel formModel = (InletEditorFormModel)form.FormModel;
                IListViewEditorModel list = formModel.InletListViewControlModel.ListViewEditorModel;
                int position = list.AddNew();
                IDomainElementEditorModel inlet = (IDomainElementEditorModel)list;
                ((IPositioningFieldDefinition)inlet.FieldDefinitionNamed("Inlet_StructureWidth")).SetValueAt(position, 4.0);
                list.Commit();
                width = ((IPositioningFieldDefinition)inlet.FieldDefinitionNamed("Inlet_StructureWidth")).GetValueAt(position);
                // The selected id is what the action returns once the dialog closes with Yes.
                formModel.SelectedElementId = inlet.ElementId;
                form.DialogResult = DialogResult.Yes;
            });

            int id = m_factory.GetOpenInletsEditorAction(true).Execute();

            ISupportElementManager inlets = DataSet.SupportElementManager((int)SupportElementType.InletElementManager);
            // Comparing with a one-element array checks that exactly one inlet was stored and that
            // it is the returned one.
            Assert.Equal(new[] { id }, inlets.ElementIDs().Cast<int>());
            Assert.Equal(4.0, Convert.ToDouble(width, System.Globalization.CultureInfo.InvariantCulture), 6);
            // Unlike the catalog sizes, the width reads back unchanged: 4.0 set, shown and stored.
            Assert.Equal(4.0, (double)inlets.SupportElementField("Inlet_StructureWidth").GetValue(id));
        }

        [Fact]
        public void TheLidControlEditorFromTheFactoryStoresAnAddedControl()
        {
            WhenShown<LIDControlEditorForm>("j202catalog_3", form =>
            {
                LIDControlEditorFormModel formModel = (LIDControlEditorFormModel)form.FormModel;
                // Added but never committed. Closing the form still leaves one LID control stored,
                // which the count checks.
                formModel.LIDControlListViewControlModel.ListViewEditorModel.AddNew();
                // Closed without a dialog result, so the action returns -2.
                form.Close();
            });

            int id = m_factory.GetOpenLIDControlsEditorAction().Execute();

            Assert.Equal(-2, id);
            ISupportElementManager controls = DataSet.SupportElementManager((int)SupportElementType.LIDControl);
            Assert.Equal(1, controls.Count);
        }


        /// <summary>
        /// The inlet editor's angle fields (throat angle, UK kerb angles) are shown with the
        /// degree formatter: 139's schema named it "Ang0", the formatter is "ang0".
        /// </summary>
        [Fact]
        public void TheInletEditorsThroatAngleIsShownInDegrees()
        {
            StormSewerEditorModelFactory factory = (StormSewerEditorModelFactory)m_model.EditorModelFactory;
            using (Syrofen.StormSewer.EditorModel.InletListViewEditorModel inlets = factory.NewInletListViewEditorModel(-1))
            {
                // The cast throws unless the field is unitized; its display unit label must be the
                // degrees unit's label.
                UnitizedDomainFieldDefinition angle = (UnitizedDomainFieldDefinition)inlets.FieldDefinitionNamed("InletType_ThroatAngle");
                Assert.Equal(Unit.AngleDegrees.Label, angle.DisplayUnitLabel);
            }
        }

        /// <summary>
        /// Works the dialog of the given type once it shows (a moment later, once it has painted)
        /// and closes it.
        /// </summary>
        private void WhenShown<TForm>(string screenshot, Action<TForm> work) where TForm : Form
        {
            // Declared before it is assigned, so the lambda can remove itself from Idle.
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                TForm shown = null;
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                    shown = shown ?? form as TForm;
                // Idle fires again and again while the dialog loop waits, so the handler just
                // returns until the form exists and is visible.
                if (shown == null || !shown.Visible)
                    return;
                // Unhooked at once, so the timer is started only once even though Idle keeps
                // firing during the wait.
                System.Windows.Forms.Application.Idle -= idle;
                // Cleared so that Dispose has nothing left to remove.
                m_idle = null;
                // A WinForms timer ticks on the UI thread, inside the dialog's message loop. The
                // one-second wait lets the form paint before the capture.
                Timer later = new Timer { Interval = 1000 };
                later.Tick += (s, a) =>
                {
                    // Stopped first, so a slow capture or slow work cannot let it tick again.
                    later.Stop();
                    Capture(screenshot);
                    try
                    {
                        work(shown);
                    }
                    finally
                    {
                        // If the work neither closes the form nor hides it, or throws, the dialog
                        // is still closed. Execute then returns and the test does not hang.
                        if (shown.Visible)
                            shown.Close();
                    }
                };
                later.Start();
            };
            // Kept so that Dispose can unhook a handler whose dialog never showed.
            m_idle = idle;
            System.Windows.Forms.Application.Idle += idle;
        }

        private static void Capture(string name)
        {
            string folder = Environment.GetEnvironmentVariable("SYROFEN_SCREENSHOTS");
            // Without SYROFEN_SCREENSHOTS, nothing is captured.
            if (string.IsNullOrEmpty(folder))
                return;
            // Runs the import tool on the whole root window into <name>.png in that folder. It
            // waits so the file is written before the dialog is worked.
            using (Process process = Process.Start(new ProcessStartInfo("import", "-window root \"" + Path.Combine(folder, name + ".png") + "\"") { UseShellExecute = false }))
                process.WaitForExit();
        }
    }

    /// <summary>
    /// The storm-sewer editor model factory with its property grid, report and table members made
    /// to throw NotSupportedException, so reaching any of them ends the test with that exception.
    /// </summary>
    internal sealed class CatalogStormEditorModelFactory : StormSewerEditorModelFactory
    {
        public CatalogStormEditorModelFactory(IDomainApplicationModel applicationModel) : base(applicationModel) { }

        public override IPropertyGridEditorModel NewCalculationOptionsPropertyGridEditorModel(int id) { throw new NotSupportedException(); }
        public override IPropertyGridEditorModel NewComputeCenterCalculationOptionsPropertyGridEditorModel() { throw new NotSupportedException(); }
        public override IPropertyGridEditorModel NewComputeCenterScenarioPropertyGridEditorModel(int id) { throw new NotSupportedException(); }
        public override IPropertyGridEditorModel NewScenarioPropertyEditorModel(int id) { throw new NotSupportedException(); }
        public override IReportEditorModel PropertyGridEditorModelFor(SupportElementType atypeSupport, int aintId) { throw new NotSupportedException(); }
        public override IReportEditorModelEx GetDomainReportEditorModelFor(int domainElementTypeId, int elementId, IProject project) { throw new NotSupportedException(); }
        public override IReportEditorModelEx GetSupportReportEditorModelFor(int supportElementTypeId, int elementId) { throw new NotSupportedException(); }
        public override ITableEditorModel GetTableEditorModel(int aintElementTypeId) { throw new NotSupportedException(); }
    }

    /// <summary>
    /// The storm-sewer form model factory with its docking panels, batch run, profile, inventory
    /// report and pump curve members made to throw NotSupportedException.
    /// </summary>
    internal sealed class CatalogStormEditorFormModelFactory : StormSewerEditorFormModelFactory
    {
        public CatalogStormEditorFormModelFactory(GraphicalApplicationModel applicationModel) : base(applicationModel) { }

        protected override EnergyPricingListViewControlModel NewEnergyPricingListViewControlModel() { throw new NotSupportedException(); }
        public override BatchRunEditorFormModel NewBatchRunEditorFormModel(BatchRunType atypeBatchRun, int aintSelectedId) { throw new NotSupportedException(); }
        public override IProfileShortestPathHelper NewProfileShortestPathHelper() { throw new NotSupportedException(); }
        public override IReportFormModel NewProjectInventoryReportFormModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewAerialViewUserControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewAlternativesUserControlModel(ZoomToElementHandler zoomToHandler) { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewCalculationOptionsManagerUserControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewContourControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewElementSymbologyUserControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewFlexTableManagerUserControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewGraphListViewUserControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewNamedViewUserControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewProfileManagerListViewControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewPrototypeUserControlModel(HmIDCollection aelementIds) { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewScenarioAnimationOptionsControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewScenarioManagerUserControlModel() { throw new NotSupportedException(); }
        public override Syrofen.Water.Forms.Application.Components.Curves.PumpCurvePlotViewerFormModelBase NewPumpCurvePlotViewerFormModel(int elementID, IApplicationModel applicationModel, Syrofen.Water.Forms.Support.Components.Curves.PumpCurve pumpCurve, Syrofen.Water.Forms.Support.Components.Curves.PlotTimeMode plotTimeMode, IDictionary selectedTimes, Syrofen.Support.User.IProgressIndicator aprogressIndicator) { throw new NotSupportedException(); }
    }

    /// <summary>
    /// The storm-sewer product's application model as far as these editors ask for it: a shown
    /// window as the user interface, the storm-sewer factories and projects on a storm-sewer model.
    /// </summary>
    internal sealed class CatalogStormApplicationModel : GraphicalApplicationModel
    {
        private readonly CatalogStormDescription m_description;

        public CatalogStormApplicationModel(string directory, SyrofenForm window)
            : base(new object[0])
        {
            // The description, whose directory is the test folder, is made before anything reads
            // Description.
            m_description = new CatalogStormDescription(directory);
            SetUserInterface(window);
            // A static setting, so form models made afterwards find this model as the session's.
            PreInitializedSyrofenFormModel.SessionApplicationModel = this;
            // A Moq mock with default behaviour: its members do nothing and return default values.
            FeatureManager = new Mock<IFeatureManager>().Object;
        }

        public override IApplicationDescription Description { get { return m_description; } }
        public override bool SupportsDomainElementChangeLogging { get { return false; } }
        public override bool SupportsMultipleViewIndependence { get { return false; } }
        /// <summary>
        /// Each new project is the storm-sewer test project, bound to the base's project manager.
        /// </summary>
        public override IProject InstantiateProject() { return new CatalogStormProject(ProjectManagerBase); }
        public override IProjectCloseQuestionHandler CreateProjectWiseClosePrompt() { return null; }
        public override IReportFormModelFactory ReportFormModelFactory { get { return null; } }
        /// <summary>
        /// An empty numeric formatter map; the project's DefaultFormatters supply the formatters
        /// the fields are shown with.
        /// </summary>
        protected override Hashtable NewNumericFormatterMap() { return new Hashtable(); }
        protected override ReportSectionFactoryBase NewReportSectionFactory() { return null; }
        protected override void GlobalUserOptions_AllowEditChanged(object sender, EventArgs e) { }
        protected override void ProjectManager_ProjectAllowEditChanged(object aobject, ProjectEventArgs apea) { }
        protected override IEditorModelFactory NewEditorModelFactory() { return new CatalogStormEditorModelFactory(this); }
        protected override SyrofenEditorFormModelFactory NewEditorFormModelFactory() { return new CatalogStormEditorFormModelFactory(this); }

        /// <summary>
        /// Ignores the directory passed in and keeps the user options file in the description's
        /// test folder.
        /// </summary>
        protected override GlobalUserOptionsSettingsFile NewGlobalUserOptionsSettingsFile(string astringDirectory)
        {
            return base.NewGlobalUserOptionsSettingsFile(m_description.AppFilesDirectory);
        }

        /// <summary>
        /// No extended period simulation, polygons, statistics or scenario comparison, and no graph
        /// model.
        /// </summary>
        public override bool SupportsEPS { get { return false; } }
        public override bool SupportsPolygonElementTypes { get { return false; } }
        public override bool SupportsStatistics { get { return false; } }
        public override bool SupportsScenarioComparison { get { return false; } }
        public override IGraphModel NewGraphModel(GraphElement graphElement) { return null; }
    }

    internal sealed class CatalogStormDescription : ApplicationDescriptionBase
    {
        private readonly string m_directory;

        public CatalogStormDescription(string directory)
            : base(HmiProductBeta.StormSewer, "Storm sewer", new Version(1, 0, 0, 0), "1.0", "2024")
        {
            m_directory = directory;
        }

        /// <summary>
        /// The test folder: where the prototype database lies and the user options file is kept.
        /// </summary>
        public override string AppFilesDirectory { get { return m_directory; } }
        /// <summary>
        /// Matches the extension of the project file the test constructor creates.
        /// </summary>
        public override string LeadFileExtension { get { return "stsw"; } }
    }

    /// <summary>
    /// A graphical project whose database is a storm-sewer model (139's StormSewerDataSource on
    /// SQLite), copied from a prototype model.
    /// </summary>
    internal sealed class CatalogStormProject : GraphicalDomainProjectBase
    {
        /// <summary>
        /// US customary units: lengths are stored in feet and catalog sizes shown in inches in the
        /// tests.
        /// </summary>
        public CatalogStormProject(ProjectManagerBase manager)
            : base(ProjectMode.File, UnitSystem.UsCustomary, manager)
        {
        }

        /// <summary>
        /// Passed through from the database file, which gives null while it is not open.
        /// </summary>
        public override IDomainDataSet DomainDataSet { get { return DatabaseProjectFile.DomainDataSet; } }
        protected override string SettingsFileExtension { get { return ".stsw"; } }
        /// <summary>
        /// The storm-sewer formatters and the standard ones the inlet and catalog conduit fields are shown with.
        /// </summary>
        protected override IList DefaultFormatters
        {
            get
            {
                // Starts from the storm-sewer formatters and adds the standard length, short
                // length, flow, diameter, slope, area and volume ones; a new list is built on each
                // read.
                ArrayList formatters = new ArrayList(StandardFormatters.StormSewerFormatters());
                formatters.AddRange(new[] { StandardFormatters.Length(), StandardFormatters.Length_Short(), StandardFormatters.Flow(),
                    StandardFormatters.Diameter(), StandardFormatters.Slope(), StandardFormatters.Area(), StandardFormatters.Volume() });
                return formatters;
            }
        }
        protected override IList DefaultElementLabelGenerators { get { return new ArrayList(); } }
        protected override IList DefaultElementSymbologyRootElements { get { return new ArrayList(); } }

        protected override IDomainDatabaseProjectFile NewDatabaseProjectFile(ProjectFileProperties apfp)
        {
            // The extension follows the connection type set in the test constructor.
            apfp.Extension = "." + DomainApplicationModel.GetCurrentDatabaseFileExtension();
            // The database file is given the app files directory, where the prototype was written.
            return new CatalogStormDatabaseFile(apfp, ProjectManager.ApplicationModel.Description.AppFilesDirectory);
        }

        /// <summary>
        /// The product's settings file is the storm-sewer one (202), as the storm-sewer editors read it.
        /// </summary>
        protected override IProjectFile NewSettingsProjectFile(ProjectFileProperties apfp)
        {
            // The settings file gets this project's extension and the model's storage write
            // context before it is made.
            apfp.Extension = SettingsFileExtension;
            apfp.StorageWriteContext = ProjectManager.ApplicationModel.StorageWriteContext;
            // The storm-sewer settings file, built from this project's formatters, managers and
            // options, as the storm-sewer editors read it.
            return new StormSewerSettingsFile(apfp, DefaultFormatters, DefaultElementLabelGenerators, ElementSymbologyManagerCollection,
                DefaultElementSymbologyRootElements, GraphElementManager, FlexTableStorageElement, ProjectReportOptions, GetDomainDataSet,
                new ContourDefinitionManager(GetDomainDataSet), DrawingStyleEnum.GIS, UserNotificationManager, (IMappingApplicationModel)ProjectManager.ApplicationModel, this);
        }
    }

    internal sealed class CatalogStormDatabaseFile : DomainDatabaseFileWithResults
    {
        /// <summary>
        /// The name the test constructor writes the prototype under and the base's
        /// PrototypeDatabaseFileName returns.
        /// </summary>
        public const string PrototypeName = "Prototype.sqlite";

        /// <summary>
        /// One storm-sewer data source per database file, made with it.
        /// </summary>
        private readonly StormSewerDataSource m_dataSource = new StormSewerDataSource();

        public CatalogStormDatabaseFile(ProjectFileProperties apfp, string directory)
            : base(apfp, directory)
        {
        }

        /// <summary>
        /// Null while the file is closed, so the project's DomainDataSet is null too.
        /// </summary>
        public override IDomainDataSet DomainDataSet { get { return IsOpen ? m_dataSource.StormSewerDomainDataSet : null; } }
        protected override DataSourceBase DataSource { get { return m_dataSource; } }
        protected override string PrototypeDatabaseFileName { get { return PrototypeName; } }
        /// <summary>
        /// Nothing needs doing before the data source opens or after it closes.
        /// </summary>
        protected override void AboutToOpenDataSource() { }
        protected override void ClosedDataSource() { }
    }
}
