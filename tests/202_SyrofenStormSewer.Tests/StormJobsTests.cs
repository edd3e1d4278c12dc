/*
 * Runs the storm event editor the way the program does and drives it from inside its own message
 * loop. A StormSewerActionFactory built on a mocked application state opens the IDF storm events
 * editor on a project created from a prepared SQLite prototype. WhenShown hooks run the scripted
 * steps once each window appears: in the editor they add an IDF table, fill it, add an intensity
 * group and open the Chicago generator. The generator imports the table's 10-year storm through
 * the selector window. Results and any exception are kept in locals and asserted only after the
 * action's Execute returns. The nested classes supply the application model, factories, project
 * and database file the action needs.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Calculations.StormDerivedEngine.Support.StormEvents;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.StormSewer.EditorModel.Collections.StormEvents;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Forms.StormEvents;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.Components;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The storm events job run as the program runs it: StormSewerActionFactory (made on the
    /// application state, as the product makes it) gives the storm data action, which opens the IDF
    /// storm event editor on a storm-sewer project (139's model). In the open editor an IDF table is
    /// entered and a Chicago storm is generated from it (the intensity storm panel's generator dialog,
    /// importing the table's storm through the IDF storm selector). Under X (Xvfb); when
    /// SYROFEN_SCREENSHOTS names a folder, each window is captured there.
    /// </summary>
    public class StormJobsTests : IDisposable
    {
        /// <summary>
        /// Holds the prototype database, the project file, the settings and the model. Dispose
        /// deletes it recursively.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202jobs-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The main window given to the application model as its user interface. It is shown before
        /// the project is created, and closed in Dispose.
        /// </summary>
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Storm sewer" };
        /// <summary>
        /// The application model shared by the factory mock, the project and the tests.
        /// </summary>
        private readonly JobsApplicationModel m_model;

        /// <summary>
        /// The order matters. The connection type is set and the prototype is written before the
        /// application model exists, because a project's database is created from the prototype in
        /// the same directory that becomes the model's AppFilesDirectory. The project is created
        /// last, after the window is shown.
        /// </summary>
        public StormJobsTests()
        {
            // Paired with RevertAssert, the last step of Dispose.
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            JobsDatabaseFile.WritePrototype(Path.Combine(m_directory, JobsDatabaseFile.PrototypeName));
            m_model = new JobsApplicationModel(m_directory, m_window);
            m_window.Show();
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Storm network.stsw"));
        }

        /// <summary>
        /// The project manager is told the application stopped before the window closes and the
        /// directory is deleted, so the project's files are shut first.
        /// </summary>
        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        /// <summary>
        /// The action factory reads everything through the application state. Both application
        /// model queries return the test's model. The current project is given as a lambda, so Moq
        /// evaluates it on each call and sees the project created in the constructor.
        /// </summary>
        private StormSewerActionFactory NewFactory()
        {
            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(m_model);
            state.Setup(s => s.QueryApplicationModel<IDomainApplicationModel>()).Returns(m_model);
            state.Setup(s => s.QueryCurrentProject<IDomainProject>()).Returns(() => (IDomainProject)m_model.ProjectManager.CurrentProject);
            return new StormSewerActionFactory(state.Object);
        }

        /// <summary>
        /// Runs <paramref name="work"/> once a window of type T is shown (a moment after it painted).
        /// </summary>
        private static void WhenShown<T>(Action<T> work) where T : Form
        {
            // Declared null first so the lambda can refer to itself when it unsubscribes.
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                // Every idle pass looks for a visible open form of type T and does nothing until
                // one exists.
                T shown = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (shown == null)
                    return;
                // Unsubscribing at once means later idle passes cannot start the work a second
                // time.
                System.Windows.Forms.Application.Idle -= idle;
                // A Windows Forms timer, so its Tick runs on the UI thread. The 700 ms delay lets
                // the form finish painting before it is captured or driven.
                Timer later = new Timer { Interval = 700 };
                later.Tick += (s, a) =>
                {
                    // The timer is stopped and disposed before the work, so the work runs exactly
                    // once even if it pumps messages.
                    later.Stop();
                    later.Dispose();
                    work(shown);
                };
                later.Start();
            };
            System.Windows.Forms.Application.Idle += idle;
        }

        /// <summary>
        /// Captures the screen only when SYROFEN_SCREENSHOTS is set; otherwise it returns without
        /// doing anything.
        /// </summary>
        private static void Capture(string name)
        {
            string folder = Environment.GetEnvironmentVariable("SYROFEN_SCREENSHOTS");
            if (string.IsNullOrEmpty(folder))
                return;
            // Runs the external import command on the root window into a PNG named after the step.
            // It waits for the process to exit so the picture shows the state at that point.
            using (Process process = Process.Start(new ProcessStartInfo("import", "-window root \"" + Path.Combine(folder, name + ".png") + "\"") { UseShellExecute = false }))
                process.WaitForExit();
        }

        [Fact]
        public void TheStormEditorFromTheFactoryMakesAChicagoStormFromAnEnteredIdfTablePeakingAtTheTablesShortestDurationIntensity()
        {
            // These locals are written inside the shown-window callbacks and asserted after
            // Execute returns.
            Exception failure = null;
            double[] generated = null;
            double idfIntensity = double.NaN;
            string selectorTitle = null;

            // Registered before the action runs. The whole scripted session runs inside the
            // editor's message loop, once the editor form is visible.
            WhenShown<IDFStormEventsEditorForm>(editor =>
            {
                try
                {
                    Capture("j202storm2_1");
                    // The tree and the panels are driven through the editor's form model, not
                    // through its controls.
                    IDFStormEventsEditorFormModel formModel = (IDFStormEventsEditorFormModel)editor.FormModel;
                    IDFStormEventsTreeViewEditorModel tree = formModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel;

                    // A new IDF table, as its root's New menu adds it, selected in the tree.
                    ITreeNodeModel tables = tree.GetRootTreeNodeModel((int)IDFStormEventTreeNodeType.IdfTable);
                    // Adds a table under the IDF table root the way the root's New menu does.
                    // Single then checks that exactly one table now sits under that root.
                    Assert.True(tree.AddElement(tables, (int)IDFStormEventTreeNodeType.IdfTable));
                    ITreeNodeModel table = tree.GetChildTreeNodeModels(tables).Single();
                    // Selecting the node makes it the element the IDF table panel works on.
                    tree.SelectedNodeModel = table;

                    // Entered in the IDF table panel: 2 and 10 years; 5, 10 and 15 minutes.
                    IDFTableUserControlModel idf = formModel.IDFTableUserControlModel;
                    // Loads the new table's element into the panel before any entry.
                    idf.Refresh((int)table.Identifier);
                    // Two return periods and three durations. Row r of the array is duration r and
                    // column c is return period c, so the 10-year column reads 4.5, 3.6 and 3.0
                    // in/h.
                    IDFTableEditorModelEntry(idf, new[] { "2", "10" }, new[] { 5.0, 10.0, 15.0 },
                        new double[,] { { 3.0, 4.5 }, { 2.4, 3.6 }, { 2.0, 3.0 } });
                    // Writes the entry back to the model, so the table's storms can be found by
                    // StormOf later.
                    idf.Commit();
                    // The 10-year, 5-minute cell: first row, second column of the array.
                    idfIntensity = 4.5;

                    // A time-intensity storm group whose panel generates a Chicago storm.
                    ITreeNodeModel intensities = tree.GetRootTreeNodeModel((int)IDFStormEventTreeNodeType.Intensity);
                    // An intensity group, added and selected the same way as the table. Its panel
                    // hosts the Chicago generator.
                    Assert.True(tree.AddElement(intensities, (int)IDFStormEventTreeNodeType.Intensity));
                    ITreeNodeModel group = tree.GetChildTreeNodeModels(intensities).Single();
                    tree.SelectedNodeModel = group;
                    IntensityStormEventUserControlModel panel = formModel.IntensityStormEventUserControlModel;
                    panel.Refresh((int)group.Identifier);
                    // The panel's "generate from Chicago data": a new row, then the generator on it.
                    int row = panel.IntensityStormEventsEditorModel.AddNew();
                    GenerateChicagoStormEventFormModel generatorModel = panel.NewGenerateChicagoStormEventFormModel(row, true);
                    using (GenerateChicagoStormEventForm generator = new GenerateChicagoStormEventForm(generatorModel))
                    {
                        // Shown with the editor as owner. DoEvents lets the form load before its
                        // model is changed.
                        generator.Show(editor);
                        System.Windows.Forms.Application.DoEvents();
                        // Its data format chosen as an IDF table (alternating blocks), whose panel holds the import.
                        generatorModel.ChicagoStormGeneratorEditorModel.BindingFieldDefinitionNamed("ChicagoStormDataFormatType").Value = (int)ChicagoStormDataFormatType.IDFCurve_AltBlocks;
                        // The generator's "import from IDF table": the selector offers the model's
                        // IDF storms; the 10-year storm of the table is chosen.
                        WhenShown<IDFStormSelectorForm>(selector =>
                        {
                            selectorTitle = selector.Text;
                            Capture("j202storm2_3");
                            IDFStormSelectorEditorModel choice = (IDFStormSelectorEditorModel)((IDFStormSelectorFormModel)selector.FormModel).ChicagoStormEditorModel;
                            // Chooses the storm of the table entered above whose return event is
                            // 10 years.
                            choice.SelectedIDFStorm = StormOf(((IDomainProject)m_model.ProjectManager.CurrentProject).DomainDataSet, (int)table.Identifier, 10.0);
                            // The OK result, then Close, ends the selector so the import can go
                            // on.
                            selector.DialogResult = DialogResult.OK;
                            selector.Close();
                        });
                        // The import must report Success before the generator is validated.
                        Assert.Equal(ImportState.Success, generatorModel.ImportIDFTable());
                        System.Windows.Forms.Application.DoEvents();
                        Capture("j202storm2_2");
                        // Validate returning null means no validation message. Ok then builds the
                        // Chicago curve that is read next.
                        Assert.Null(generatorModel.Validate(false));
                        generatorModel.Ok();
                        generated = generatorModel.ChicagoStormEventCurve.ChicagoStormEvent.Intensities;
                        generator.Close();
                    }
                }
                catch (Exception exc)
                {
                    failure = exc;
                }
                finally
                {
                    // The editor is always closed so that Execute returns. A close error is
                    // recorded only when nothing failed before it.
                    try
                    {
                        editor.Close();
                    }
                    catch (Exception exc)
                    {
                        failure = failure ?? exc;
                        Console.WriteLine("closing: " + exc);
                    }
                }
            });

            // Opens the storm editor and returns only once it is closed. All the scripted steps
            // above run while this call is in progress.
            int chosen = NewFactory().GetOpenStormDataAction().Execute();

            Assert.Null(failure);
            // The value is compared exactly as Execute returns it.
            Assert.Equal(-2, chosen);
            // Shows the selector callback ran, which means the import went through the selector.
            Assert.NotNull(selectorTitle);
            // Alternating blocks of the table's 5-minute step: the peak block is the 10-year,
            // 5-minute intensity of the table.
            Assert.Equal(3, generated.Length);
            // The peak block equals the 10-year intensity at the shortest duration, 4.5 in/h.
            Assert.Equal(idfIntensity, generated.Max(), 6);
        }

        /// <summary>
        /// A duration is placed among an IDF table's rows in the unit it is entered and stored in
        /// (the minutes formatter's): after 5 minutes, 10 minutes goes at the end and 2 minutes
        /// first (the rows were read in seconds, so each later duration went first and the table
        /// came out in descending order).
        /// </summary>
        [Fact]
        public void AnIdfTableDurationIsPlacedAmongTheRowsInTheUnitItIsEnteredIn()
        {
            // Uses the project created in the constructor, so the table reads the project's
            // formatters, including the minutes formatter.
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            int group = project.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup).Add();
            // The nulls are passed as they stand.
            IDFCollectionFieldListManager idf = new IDFCollectionFieldListManager(IDFStormEventTreeNodeType.IdfTable, "IDFCurve",
                project.DomainDataSet, project.NumericPresentationManager, group, null, null);
            // Set before the first duration is added.
            idf.AddingRange = true;
            idf.AddDuration(5.0);

            // A Pair from NewDurationInserted: First tells whether the duration goes before an
            // existing row, and Second gives that row.
            Syrofen.Support.Support.Pair later = idf.NewDurationInserted(10.0);
            Syrofen.Support.Support.Pair earlier = idf.NewDurationInserted(2.0);

            // 10 minutes after 5 belongs at the end, so First is false.
            Assert.False((bool)later.First);
            Assert.True((bool)earlier.First);
            // 2 minutes comes before the 5-minute row, so First is true and Second is row 0.
            Assert.Equal(0, (int)earlier.Second);
        }

        /// <summary>
        /// The IDF table panel's entry: each return period and duration added through the panel's
        /// table model, then each cell typed (in in/h).
        /// </summary>
        private static void IDFTableEditorModelEntry(IDFTableUserControlModel idf, string[] years, double[] minutes, double[,] inPerHour)
        {
            // Return periods go through the panel model, durations through its table model.
            // Afterwards the active collection has one column for each return period and one row
            // for each duration.
            IDFTableEditorModel table = idf.IDFTableEditorModel;
            foreach (string period in years)
                idf.AddReturnPeriod(period);
            foreach (double duration in minutes)
                table.AddDuration(duration);
            FieldCollection columns = table.ActiveIDFCollection.Columns();
            // Each column is switched to in/h before its cells are set, so the values are entered
            // in that unit. Cells are addressed by the row index of each duration, in the order
            // the durations were added.
            for (int c = 0; c < columns.Count; c++)
            {
                IUnitizedField column = (IUnitizedField)columns[c];
                column.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
                for (int r = 0; r < minutes.Length; r++)
                    ((IEditField)column).SetValue(r, inPerHour[r, c]);
            }
        }

        /// <summary>The identifier of the storm of the given return period in a storm event group.</summary>
        private static Guid StormOf(IDomainDataSet dataSet, int group, double years)
        {
            // Reads the storm collection of the given group directly from the model, the same data
            // the selector offers.
            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            ICollectionFieldListManager storms = (ICollectionFieldListManager)groups.SupportElementField("StormEventsCollection").GetValue(group);
            IUnitizedField returnEvent = (IUnitizedField)storms.Field("StormEventsCollection_ReturnEvent");
            // Return events are compared in years, within 1e-6. The first match returns its stored
            // identifier string as a Guid; with no match, the result is Guid.Empty.
            returnEvent.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
            for (int i = 0; i < storms.Count; i++)
                if (Math.Abs(returnEvent.GetDoubleValue(i) - years) < 1e-6)
                    return new Guid((string)storms.Field("StormEventsCollection_StormIdentifier").GetValue(i));
            return Guid.Empty;
        }

        #region The product's part (204 is not built): application model, factories, project

        /// <summary>
        /// Only the members the product must supply are overridden. Each one throws
        /// NotSupportedException, so a call into any of them fails the test.
        /// </summary>
        private sealed class JobsEditorModelFactory : StormSewerEditorModelFactory
        {
            public JobsEditorModelFactory(IDomainApplicationModel applicationModel) : base(applicationModel) { }

            public override IPropertyGridEditorModel NewCalculationOptionsPropertyGridEditorModel(int id) { throw new NotSupportedException(); }
            public override IPropertyGridEditorModel NewComputeCenterCalculationOptionsPropertyGridEditorModel() { throw new NotSupportedException(); }
            public override IPropertyGridEditorModel NewComputeCenterScenarioPropertyGridEditorModel(int id) { throw new NotSupportedException(); }
            public override IPropertyGridEditorModel NewScenarioPropertyEditorModel(int id) { throw new NotSupportedException(); }
            public override IReportEditorModel PropertyGridEditorModelFor(SupportElementType atypeSupport, int aintId) { throw new NotSupportedException(); }
            public override IReportEditorModelEx GetDomainReportEditorModelFor(int domainElementTypeId, int elementId, IProject project) { throw new NotSupportedException(); }
            public override IReportEditorModelEx GetSupportReportEditorModelFor(int supportElementTypeId, int elementId) { throw new NotSupportedException(); }
            public override ITableEditorModel GetTableEditorModel(int aintElementTypeId) { throw new NotSupportedException(); }
            /// <summary>
            /// A warning becomes an exception carrying its message. Inside the editor session it
            /// ends up in failure.
            /// </summary>
            public override void ShowWarning(string astringMessage) { throw new NotSupportedException(astringMessage); }
        }

        /// <summary>
        /// Same as the editor model factory: each override the session should never reach throws
        /// NotSupportedException.
        /// </summary>
        private sealed class JobsEditorFormModelFactory : StormSewerEditorFormModelFactory
        {
            public JobsEditorFormModelFactory(GraphicalApplicationModel applicationModel) : base(applicationModel) { }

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
            public override void ShowWarning(string astringMessage) { throw new NotSupportedException(astringMessage); }
        }

        /// <summary>
        /// The storm-sewer product's application model: 202's StormSewerApplicationModel handing
        /// out 202's factories, whose projects keep a storm-sewer model (139).
        /// </summary>
        private sealed class JobsApplicationModel : StormSewerApplicationModel
        {
            /// <summary>
            /// Gives the model its application directory and file extension. The project and
            /// database files both read them through Description.
            /// </summary>
            private readonly JobsApplicationDescription m_description;

            /// <summary>
            /// Registers itself as the session application model and takes the test window as its
            /// user interface. A mock feature manager is set.
            /// </summary>
            public JobsApplicationModel(string directory, SyrofenForm window)
                : base(new object[0])
            {
                m_description = new JobsApplicationDescription(directory);
                SetUserInterface(window);
                PreInitializedSyrofenFormModel.SessionApplicationModel = this;
                FeatureManager = new Mock<IFeatureManager>().Object;
            }

            public override IApplicationDescription Description { get { return m_description; } }
            public override bool SupportsDomainElementChangeLogging { get { return false; } }
            public override bool SupportsMultipleViewIndependence { get { return false; } }
            /// <summary>
            /// Each project the manager makes is a JobsProject, so projects get the storm-sewer
            /// database and settings files.
            /// </summary>
            public override IProject InstantiateProject() { return new JobsProject(ProjectManagerBase); }
            public override IProjectCloseQuestionHandler CreateProjectWiseClosePrompt() { return null; }
            public override IReportFormModelFactory ReportFormModelFactory { get { return null; } }
            protected override Hashtable NewNumericFormatterMap() { return new Hashtable(); }
            protected override ReportSectionFactoryBase NewReportSectionFactory() { return null; }
            protected override void GlobalUserOptions_AllowEditChanged(object sender, EventArgs e) { }
            protected override void ProjectManager_ProjectAllowEditChanged(object aobject, ProjectEventArgs apea) { }
            /// <summary>
            /// The two factories the editors ask for are the stubbed test versions.
            /// </summary>
            protected override IEditorModelFactory NewEditorModelFactory() { return new JobsEditorModelFactory(this); }
            protected override SyrofenEditorFormModelFactory NewEditorFormModelFactory() { return new JobsEditorFormModelFactory(this); }

            /// <summary>
            /// User option settings go to the test directory, not to the directory passed in.
            /// </summary>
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

        /// <summary>
        /// Ties the application to the test directory. AppFilesDirectory is where the prototype is
        /// written and where the database file is created.
        /// </summary>
        private sealed class JobsApplicationDescription : ApplicationDescriptionBase
        {
            private readonly string m_directory;

            public JobsApplicationDescription(string directory)
                : base(HmiProductBeta.StormCAD, "StormSewer", new Version(1, 0, 0, 0), "1.0", "2024")
            {
                m_directory = directory;
            }

            public override string AppFilesDirectory { get { return m_directory; } }
            /// <summary>
            /// Matches the extension of the project file created in the test's constructor.
            /// </summary>
            public override string LeadFileExtension { get { return "stsw"; } }
        }

        /// <summary>
        /// A storm-sewer project: its model in a storm-sewer database, its settings in 202's
        /// StormSewerSettingsFile (which keeps the storm event tree's expanded nodes).
        /// </summary>
        private sealed class JobsProject : Syrofen.Drawing.Domain.GraphicalDomainProjectBase
        {
            /// <summary>
            /// A file-based project in US customary units, owned by the given manager.
            /// </summary>
            public JobsProject(ProjectManagerBase manager)
                : base(ProjectMode.File, UnitSystem.UsCustomary, manager)
            {
            }

            /// <summary>
            /// The model data set is the one held by the project's database file, so it is null
            /// while that file is closed.
            /// </summary>
            public override IDomainDataSet DomainDataSet { get { return DatabaseProjectFile.DomainDataSet; } }
            protected override string SettingsFileExtension { get { return ".stsw"; } }
            /// <summary>The storm-sewer formatters.</summary>
            protected override IList DefaultFormatters
            {
                get
                {
                    // Starts from the storm-sewer formatters and adds each extra one only if no
                    // formatter with the same name is already there, so no name appears twice.
                    ArrayList formatters = new ArrayList(StandardFormatters.StormSewerFormatters());
                    // With those of the product's project (204) that the storm editors read.
                    foreach (NumericFormatter formatter in new[] { StandardFormatters.RainfallIntensity(), StandardFormatters.Time_Short(), StandardFormatters.Time_Long(),
                        StandardFormatters.Time_Medium(), StandardFormatters.Time_Very_Short(), StandardFormatters.Time_Extended() })
                        if (!formatters.Cast<NumericFormatter>().Any(f => f.Name == formatter.Name))
                            formatters.Add(formatter);
                    return formatters;
                }
            }

            protected override IList DefaultElementLabelGenerators { get { return new ArrayList(); } }
            protected override IList DefaultElementSymbologyRootElements { get { return new ArrayList(); } }

            protected override IProjectFile NewSettingsProjectFile(ProjectFileProperties apfp)
            {
                // The settings file gets the project's extension and the application's write
                // context before it is built.
                apfp.Extension = SettingsFileExtension;
                apfp.StorageWriteContext = ProjectManager.ApplicationModel.StorageWriteContext;
                // The model is cast to the mapping application model, which the settings file and
                // its symbology collection use.
                IMappingApplicationModel mapping = (IMappingApplicationModel)ProjectManager.ApplicationModel;
                return new StormSewerSettingsFile(apfp, DefaultFormatters, DefaultElementLabelGenerators, new ElementSymbologyManagerCollection(mapping, this), DefaultElementSymbologyRootElements,
                    GraphElementManager, FlexTableStorageElement, ProjectReportOptions, GetDomainDataSet, new ContourDefinitionManager(() => DomainDataSet), DrawingStyleEnum.GIS, UserNotificationManager, mapping, this);
            }

            protected override IDomainDatabaseProjectFile NewDatabaseProjectFile(ProjectFileProperties apfp)
            {
                // The database extension follows the connection type set in the test's
                // constructor.
                apfp.Extension = "." + DomainApplicationModel.GetCurrentDatabaseFileExtension();
                // The formatters are passed as a lambda, so they are read when the data source is
                // opened, not when the file object is built.
                return new JobsDatabaseFile(apfp, ProjectManager.ApplicationModel.Description.AppFilesDirectory, () => NumericPresentationManager);
            }
        }

        /// <summary>
        /// The model database of a project, copied from an empty storm-sewer model on create.
        /// </summary>
        private sealed class JobsDatabaseFile : DomainDatabaseFileWithResults
        {
            /// <summary>
            /// The name the base class reads as PrototypeDatabaseFileName, and under which
            /// WritePrototype's file is written in the application directory.
            /// </summary>
            public const string PrototypeName = "Prototype.sqlite";

            private readonly Func<NumericPresentationManager> m_formatters;
            /// <summary>
            /// Replaced just before each open by a source that carries the current formatters'
            /// presentation units.
            /// </summary>
            private StormSewerDataSource m_dataSource = new StormSewerDataSource();

            public JobsDatabaseFile(ProjectFileProperties apfp, string directory, Func<NumericPresentationManager> formatters)
                : base(apfp, directory)
            {
                m_formatters = formatters;
            }

            /// <summary>
            /// Returns null while the file is closed.
            /// </summary>
            public override IDomainDataSet DomainDataSet { get { return IsOpen ? m_dataSource.StormSewerDomainDataSet : null; } }
            protected override DataSourceBase DataSource { get { return m_dataSource; } }
            protected override string PrototypeDatabaseFileName { get { return PrototypeName; } }
            protected override void AboutToOpenDataSource()
            {
                // Called before the data source opens. It builds a new source from the project's
                // formatters at that moment.
                m_dataSource = new StormSewerDataSource(new PresentationUnitsManager(m_formatters()));
            }
            protected override void ClosedDataSource() { }

            /// <summary>
            /// Creates an empty storm-sewer model on disk. The data set type and three extra fields
            /// are added within one schema edit, and the source is closed at the end.
            /// </summary>
            public static void WritePrototype(string fileName)
            {
                StormSewerDataSource source = new StormSewerDataSource();
                source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
                source.Create();
                source.Open();
                source.BeginSchemaEdit();
                IDomainDataSetType dataSetType = source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
                dataSetType.AddFieldType("HmiHasCONNECTProject", FieldDataType.Boolean);
                dataSetType.AddFieldType("HmiCONNECTProjectGUID", FieldDataType.Text);
                dataSetType.AddFieldType("HmiCONNECTProjectName", FieldDataType.Text);
                source.EndSchemaEdit();
                _ = source.StormSewerDomainDataSet;
                source.Close();
            }
        }

        #endregion
    }
}
