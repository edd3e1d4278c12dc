using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Tools;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.InflowControlCenter;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.StormSewer.Application.SanitaryLoadsControlCenter;
using Syrofen.StormSewer.EditorModel.InflowControlCenter;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.StormSewer.Forms.InflowControlCenter;
using Syrofen.StormSewer.Forms.PondMaker;
using Syrofen.StormSewer.Forms.SanitaryLoadsControlCenter;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The pond maker, the sanitary-load control center and the bulk hydrograph import run from
    /// StormSewerActionFactory as the program runs them, on a storm-sewer project (139's model on
    /// SQLite) of a storm-sewer application model that plays the product's part (204's is not built).
    /// Under X (Xvfb); when SYROFEN_SCREENSHOTS names a folder, each window is captured there.
    /// </summary>
    public class PondJobsTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202pj-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Storm sewer" };
        private readonly PondJobsApplicationModel m_model;
        private readonly PondJobsLayoutController m_layout;

        public PondJobsTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            StormSewerDataSource prototype = new StormSewerDataSource();
            prototype.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, PondJobsDatabaseFile.PrototypeName));
            prototype.Create();
            prototype.Open();
            prototype.BeginSchemaEdit();
            prototype.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            prototype.EndSchemaEdit();
            prototype.Close();
            m_model = new PondJobsApplicationModel(m_directory, m_window);
            m_window.Show();
            // As the parent form does (SyrofenParentFormUIModelBase): the registry of the modeless
            // windows the pond maker and the control center open in closes them with the project.
            ModelessFormRegistry.Current.Initialize(m_model.ProjectManager);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Pond jobs.stsw"));
            m_layout = new PondJobsLayoutController(m_model);
            Mock<IFeatureManager> features = new Mock<IFeatureManager>();
            ElementIdentifier[] none = new ElementIdentifier[0];
            features.As<ISelectedElementsProvider>().Setup(f => f.GetSelectedElementIdentifiers(It.IsAny<IDomainProject>(), out none)).Returns(0);
            m_layout.FeatureManager = features.Object;
        }

        public void Dispose()
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f != m_window).ToArray())
                form.Close();
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            ModelessFormRegistry.Current.Dispose();
            m_window.Close();
            try { Directory.Delete(m_directory, true); } catch (IOException) { }
            TestUnitPermission.RevertAssert();
        }

        private IDomainProject Project
        {
            get { return (IDomainProject)m_model.ProjectManager.CurrentProject; }
        }

        /// <summary>The factory as the product makes it, over the application state the actions ask for.</summary>
        private StormSewerActionFactory Factory()
        {
            return new StormSewerActionFactory(State());
        }

        private IQueryGraphicalApplicationState State()
        {
            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(m_model);
            state.Setup(s => s.QueryApplicationModel<IDomainApplicationModel>()).Returns(m_model);
            state.Setup(s => s.QueryCurrentProject<IProject>()).Returns(Project);
            state.Setup(s => s.QueryCurrentProject<IDomainProject>()).Returns(Project);
            state.Setup(s => s.QueryLayoutController<LayoutControllerBase>()).Returns(m_layout);
            state.Setup(s => s.QueryFeatureManager<IFeatureManager>()).Returns(m_layout.FeatureManager);
            return state.Object;
        }

        private int AddElement(DomainElementType type, string label)
        {
            IDomainElementManager manager = Project.DomainDataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            return id;
        }

        /// <summary>
        /// Answers the first dialog of the given type that opens (pressing the named button), and
        /// the message boxes after it (noting their text).
        /// </summary>
        private static Timer Answer(string dialogType, string buttonText, ArrayList messages)
        {
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (!form.Visible)
                        continue;
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                        Screenshot("message");
                        form.Close();
                    }
                    else if (form.GetType().Name == dialogType)
                    {
                        // The stored-response prompt's buttons show their text keys ("buttonYes"):
                        // the support string table holds no text for them.
                        Button button = Descendants(form).OfType<Button>().FirstOrDefault(b => b.Visible &&
                            (b.Text.Replace("&", "") == buttonText || b.Text == "button" + buttonText));
                        if (button != null)
                            button.PerformClick();
                    }
                }
            };
            timer.Start();
            return timer;
        }

        private static IEnumerable Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (object grandchild in Descendants(child))
                    yield return grandchild;
            }
        }

        private static void Screenshot(string name)
        {
            System.Windows.Forms.Application.DoEvents();
            string folder = Environment.GetEnvironmentVariable("SYROFEN_SCREENSHOTS");
            if (string.IsNullOrEmpty(folder))
                return;
            using (Process import = Process.Start(new ProcessStartInfo("import", "-window root \"" + Path.Combine(folder, "j202pond_" + name + ".png") + "\"") { UseShellExecute = false }))
                import.WaitForExit(10000);
        }

        private SanitaryLoadControlCenterForm OpenControlCenter(ArrayList messages)
        {
            Timer timer = Answer("StoredResponseMessageBox", "Yes", messages);
            try
            {
                Assert.True(Factory().GetOpenSanitaryLoadsControlCenterAction().Execute());
            }
            finally
            {
                timer.Dispose();
            }
            return System.Windows.Forms.Application.OpenForms.OfType<SanitaryLoadControlCenterForm>().Single();
        }

        [Fact]
        public void ALoadAddedToAManholeInTheControlCenterOpenedFromTheFactoryIsListedAndStored()
        {
            int manhole = AddElement(DomainElementType.ManholeElementManager, "MH-1");
            AddElement(DomainElementType.ManholeElementManager, "MH-2");

            SanitaryLoadControlCenterForm form = OpenControlCenter(new ArrayList());
            Assert.True(form.Visible);
            SanitaryLoadControlCenterFormModel model = (SanitaryLoadControlCenterFormModel)form.FormModel;
            // A fixed-pattern load of 0.5 cfs on MH-1, as the form's add-load command hands it on.
            model.AddInflows(new NullProgressIndicator(), (int)DomainElementType.ManholeElementManager, new HmIDCollection(new[] { manhole }),
                (int)LoadDefinitionEnum.SanitaryPatternLoadType, 0, 0.5, -1, 0.0);
            Screenshot("loadcenter");

            ControlCenterTableEditorModelBase table = model.ControlCenterTableModelFor((int)DomainElementType.ManholeElementManager);
            Assert.Equal(1, table.Count);
            HmIDCollection listed = table.GetUniqueIds();
            Assert.Equal(1, listed.Count);
            Assert.Equal(manhole, listed[0]);
            // Read back from the manhole's own loads (the sanitary loading alternative).
            IDomainElementManager manager = Project.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            ICollectionFieldListManager loads = (ICollectionFieldListManager)manager.DomainElementField("SanitaryLoads", "SanitaryLoading").GetValue(manhole);
            Assert.Equal(1, loads.Count);
            Assert.Equal(LoadDefinitionEnum.SanitaryPatternLoadType, (LoadDefinitionEnum)loads.Field("LoadDefinition").GetValue(0));
            Assert.Equal(0.5, (double)loads.Field("SanitaryPatternLoadType_SanitaryBaseFlow").GetValue(0), 6);
        }

        [Fact]
        public void TheInflowControlCenterOpenedFromTheFactoryInitializesAFixedInflowOnAManhole()
        {
            int manhole = AddElement(DomainElementType.ManholeElementManager, "MH-1");

            Timer timer = Answer("StoredResponseMessageBox", "Yes", new ArrayList());
            try
            {
                Assert.True(Factory().GetOpenInflowControlCenterAction().Execute());
            }
            finally
            {
                timer.Dispose();
            }
            // Its tables show the chosen inflow's hydrograph (the inflow list's InflowHydrographList).
            InflowControlCenterForm form = System.Windows.Forms.Application.OpenForms.OfType<InflowControlCenterForm>().Single();
            ControlCenterFormModelBase model = (ControlCenterFormModelBase)form.FormModel;
            // As the form's "initialize fixed loads for selection" does.
            model.AddInflows(new NullProgressIndicator(), (int)DomainElementType.ManholeElementManager, new HmIDCollection(new[] { manhole }), (int)InflowTypeEnum.FixedLoadType);

            IDomainElementManager manager = Project.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            ICollectionFieldListManager inflows = (ICollectionFieldListManager)manager.DomainElementField("InflowList", "InfiltrationAndInflow").GetValue(manhole);
            Assert.Equal(1, inflows.Count);
            Assert.Equal(InflowTypeEnum.FixedLoadType, (InflowTypeEnum)inflows.Field("InflowType").GetValue(0));
        }

        [Fact]
        public void TheControlCentersPatternColumnOffersTheModelsFixedPatternAndKeepsTheLoadsPattern()
        {
            int manhole = AddElement(DomainElementType.ManholeElementManager, "MH-1");
            ISupportElementManager patterns = Project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
            int hourly = patterns.Add();
            ((IEditField)patterns.ModelingElementField("Label")).SetValue(hourly, "Hourly");
            ((IEditField)patterns.SupportElementField("PatternCategory")).SetValue(hourly, (int)global::Syrofen.Domain.LibraryObjects.PatternCategoryEnum.FIXED);

            SanitaryLoadControlCenterForm form = OpenControlCenter(new ArrayList());
            SanitaryLoadControlCenterFormModel model = (SanitaryLoadControlCenterFormModel)form.FormModel;
            model.AddInflows(new NullProgressIndicator(), (int)DomainElementType.ManholeElementManager, new HmIDCollection(new[] { manhole }),
                (int)LoadDefinitionEnum.SanitaryPatternLoadType, hourly, 0.5, -1, 0.0);
            Screenshot("patterncolumn");

            ControlCenterTableEditorModelBase table = model.ControlCenterTableModelFor((int)DomainElementType.ManholeElementManager);
            IChoiceFieldDefinition pattern = (IChoiceFieldDefinition)table.FieldDefinitionNamed("SanitaryPatternLoadType_PatternID");
            // The fixed-load entry (0) and the model's fixed pattern.
            Assert.Equal(new object[] { 0, hourly }, pattern.GetChoicesAt(0).Cast<DictionaryEntryEx>().Select(c => c.Value).ToArray());
            Assert.Equal(hourly, ((FieldDefinitionBase)pattern).GetValueAt(0));
        }

        [Fact]
        public void AFixedInflowEnteredInTheInflowControlCentersAddDialogIsStoredOnThePickedManhole()
        {
            int manhole = AddElement(DomainElementType.ManholeElementManager, "MH-1");
            Timer timer = Answer("StoredResponseMessageBox", "Yes", new ArrayList());
            try
            {
                Assert.True(Factory().GetOpenInflowControlCenterAction().Execute());
            }
            finally
            {
                timer.Dispose();
            }
            InflowControlCenterForm form = System.Windows.Forms.Application.OpenForms.OfType<InflowControlCenterForm>().Single();
            ControlCenterFormModelBase model = (ControlCenterFormModelBase)form.FormModel;

            // As the form does after the elements are picked: the add dialog, made through its
            // SyrofenFormModel constructor on the filled-in model and confirmed with OK; its model is
            // handed to AddInflows with the picked ids.
            InflowElementEditorFormModel dialog = model.InflowElementEditorFormModel((int)DomainElementType.ManholeElementManager);
            dialog.InflowElementEditorModel.InflowType = (int)InflowTypeEnum.FixedLoadType;
            dialog.InflowElementEditorModel.FixedLoad = 2.0;
            Form dialogForm = (Form)dialog.InflowElementFormType.GetConstructor(new[] { typeof(SyrofenFormModel) }).Invoke(new object[] { dialog });
            dialogForm.Shown += delegate { Screenshot("inflowdialog"); };
            Timer ok = Answer("InflowElementEditorForm", "OK", new ArrayList());
            try
            {
                Assert.Equal(DialogResult.OK, dialogForm.ShowDialog(form));
            }
            finally
            {
                ok.Dispose();
                dialogForm.Dispose();
            }
            model.AddInflows(new NullProgressIndicator(), (int)DomainElementType.ManholeElementManager, new HmIDCollection(new[] { manhole }), dialog);

            IDomainElementManager manager = Project.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            ICollectionFieldListManager inflows = (ICollectionFieldListManager)manager.DomainElementField("InflowList", "InfiltrationAndInflow").GetValue(manhole);
            Assert.Equal(1, inflows.Count);
            Assert.Equal(InflowTypeEnum.FixedLoadType, (InflowTypeEnum)inflows.Field("InflowType").GetValue(0));
            Assert.Equal(2.0, (double)inflows.Field("FixedLoadType_FixedLoad").GetValue(0), 6);
        }

        [Fact]
        public void AMadeHydrographFileImportedThroughTheControlCenterGivesTheManholeAHydrographLoad()
        {
            int manhole = AddElement(DomainElementType.ManholeElementManager, "MH-1");
            string path = Path.Combine(m_directory, "loads.csv");
            File.WriteAllText(path, "MH-1,0,0\nMH-1,1,2.5\nMH-1,2,1\n");
            ArrayList messages = new ArrayList();
            SanitaryLoadControlCenterForm form = OpenControlCenter(messages);
            SanitaryLoadControlCenterFormModel model = (SanitaryLoadControlCenterFormModel)form.FormModel;

            Timer timer = Answer("none", "", messages);
            try
            {
                model.ImportHydrographs(new NullProgressIndicator(), path);
            }
            finally
            {
                timer.Dispose();
            }

            Assert.Empty(messages);
            IDomainElementManager manager = Project.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            ICollectionFieldListManager loads = (ICollectionFieldListManager)manager.DomainElementField("SanitaryLoads", "SanitaryLoading").GetValue(manhole);
            Assert.Equal(1, loads.Count);
            Assert.Equal(LoadDefinitionEnum.SanitaryHydrographType, (LoadDefinitionEnum)loads.Field("LoadDefinition").GetValue(0));
            ICollectionFieldListManager curve = (ICollectionFieldListManager)manager.DomainElementField("SanitaryInflowHydrographCurve", "SanitaryLoading").GetValue(manhole);
            Assert.Equal(3, curve.Count);
            Assert.Equal(2.5, (double)curve.Field("SanitaryInflowHydrographCurve_SanitaryHydFlow").GetValue(1), 6);
        }

        [Fact]
        public void AFileWithABadLineImportedThroughTheControlCenterGivesTheMessage()
        {
            AddElement(DomainElementType.ManholeElementManager, "MH-1");
            string path = Path.Combine(m_directory, "loads.csv");
            File.WriteAllText(path, "MH-1,0,0\nMH-1,one,2\n");
            ArrayList messages = new ArrayList();
            SanitaryLoadControlCenterForm form = OpenControlCenter(messages);
            SanitaryLoadControlCenterFormModel model = (SanitaryLoadControlCenterFormModel)form.FormModel;

            Timer timer = Answer("none", "", messages);
            try
            {
                model.ImportHydrographs(new NullProgressIndicator(), path);
            }
            finally
            {
                timer.Dispose();
            }

            string message = (string)Assert.Single(messages);
            Assert.Contains("Line 2: \"MH-1,one,2\"", message);
            Assert.Contains("No hydrographs were imported.", message);
        }

        [Fact]
        public void ThePondMakerOpensFromTheFactoryOnTheWorksheetOfThePond()
        {
            int pond = AddElement(DomainElementType.PondElementManager, "North Pond");

            Assert.True(Factory().GetOpenPondMakerAction(pond, new Mock<IPondMakerFactory>().Object, new Mock<IParentFormUIModel>().Object).Execute());
            PondMakerWorksheetForm form = System.Windows.Forms.Application.OpenForms.OfType<PondMakerWorksheetForm>().Single();
            Screenshot("pondmaker");

            Assert.True(form.Visible);
        }

        // 202's string table (059's TextManager finds it): the pond maker opened from the factory shows its title
        // and its worksheet summary group's text, not their keys.
        [Fact]
        public void ThePondMakerShowsItsTitleAndGroupTextsNotTheirKeys()
        {
            int pond = AddElement(DomainElementType.PondElementManager, "North Pond");

            Assert.True(Factory().GetOpenPondMakerAction(pond, new Mock<IPondMakerFactory>().Object, new Mock<IParentFormUIModel>().Object).Execute());
            PondMakerWorksheetForm form = System.Windows.Forms.Application.OpenForms.OfType<PondMakerWorksheetForm>().Single();

            Assert.Equal("Pond Maker Worksheet", form.Text);
            Assert.Equal("Worksheet summary", ((Control)typeof(PondMakerWorksheetForm).GetField("m_WorksheetSummaryGroupbox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text);
        }

        /// <summary>
        /// The pond maker's dimension generator, opened from the worksheet's dimensions step (its
        /// Generate button) with the storm-sewer product's pond maker factory and engine wrapper, on a
        /// worksheet whose design scenario (the base scenario) has no H&amp;H results yet: it opens on
        /// the worksheet's dimension fields and the engine's estimated dimensions, and its compute
        /// stops with the message that the design scenario has no results.
        /// </summary>
        [Fact]
        public void ThePondDimensionGeneratorOpensFromThePondMakerAndItsComputeAsksForTheDesignScenariosResults()
        {
            int pond = AddElement(DomainElementType.PondElementManager, "North Pond");
            IPondMakerFactory ponds = new Syrofen.StormSewerProduct.Support.PondMaker.StormSewerProductPondMakerFactory(m_model, null);
            Assert.True(Factory().GetOpenPondMakerAction(pond, ponds, new Mock<IParentFormUIModel>().Object).Execute());
            PondMakerWorksheetForm worksheet = System.Windows.Forms.Application.OpenForms.OfType<PondMakerWorksheetForm>().Single();
            PondMakerWorksheetFormModel worksheetModel = (PondMakerWorksheetFormModel)worksheet.FormModel;

            ISupportElementManager pondMakers = Project.DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
            int pondMaker = pondMakers.ElementIDs()[0];
            IEditField rowsField = (IEditField)pondMakers.SupportElementField("PondMakerWorksheetCollection");
            ICollectionFieldListManager rows = (ICollectionFieldListManager)rowsField.GetValue(pondMaker);
            rows.Add();
            ((IEditField)rows.Field("PondMakerWorksheetCollection_DesignScenarioID")).SetValue(0, Project.DomainDataSet.ScenarioManager.ActiveScenarioID);
            rowsField.SetValue(pondMaker, rows);
            ((IEditField)pondMakers.SupportElementField("PondMaker_PondDimension")).SetValue(pondMaker, (int)PondMakerPondDimensionType.SlopeAndTopSurfaceArea);
            ((IEditField)pondMakers.SupportElementField("PondDepthType_TopSurfaceArea")).SetValue(pondMaker, 20000.0);

            PondMakerGeneratePondDimensionFormModel generator = worksheetModel.PondMakerPondDimensionsUserControlModel.NewPondMakerGeneratePondDimensionFormModel();
            using (PondMakerGeneratePondDimensionForm form = new PondMakerGeneratePondDimensionForm(generator))
            {
                form.Show(worksheet);
                Screenshot("ponddimensions");
                Assert.Equal(PondMakerPondDimensionType.SlopeAndTopSurfaceArea, generator.GetDimensionType());

                ArrayList messages = new ArrayList();
                Timer timer = Answer("none", "", messages);
                try
                {
                    Assert.False(generator.ComputePondDimensions());
                }
                finally
                {
                    timer.Dispose();
                }
                string message = (string)Assert.Single(messages);
                Assert.Contains(((IScenario)Project.DomainDataSet.ScenarioManager.Element(Project.DomainDataSet.ScenarioManager.ActiveScenarioID)).Label, message);
            }
        }
        /// <summary>
        /// The pond maker's estimate run from its dimension step (the dimension generator's Compute button), after the
        /// worksheet's design run: 204's engine wrapper (ComputePondDimensionsForElevationTypes) runs the pond maker through
        /// the H&amp;H engine (PondPackNumericalEngine), whose loader factory (087) gives it the pond maker loader and the
        /// design scenario's pond inflow, and whose solver (085) the estimated storage and pond dimension calculators; the
        /// run leaves the pond's bottom and top elevations and areas. Checked by hand: for the slope and top surface area
        /// kind (3H:1V, 2,000 ft² at 105 ft, no freeboard) the bottom radius is the top radius less 3 × depth, and the
        /// frustum between the two areas holds the made volume (the curvilinear storage estimate for the 0.5 cfs target,
        /// between the inflow above the target, about 660 ft³, and the whole inflow, about 3,400 ft³). (On the way: 085's
        /// engine listed the pond maker's kind under no calculation type and its dispatch and calculator factory had no
        /// estimate step for it; the pond maker's inflow rows and the pond's dimension checks were read under other kinds;
        /// the inflow's time steps were the H&amp;H engine's where its flows are the product engine's.)
        /// </summary>
        [Fact]
        public void ThePondMakersEstimateRunLeavesThePondMakersResults()
        {
            OpenProductDesignWorksheet(out Syrofen.StormSewerProduct.Application.StormSewerProductApplicationModel productModel, out IDomainProject project, out IPondMakerFactory pondMakerFactory,
                out PondMakerWorksheetFormModel worksheetModel, out int pondMaker, out int scenario, true);
            Assert.Empty(RunDesign(worksheetModel, project));
            ISupportElementManager pondMakers = project.DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
            ((IEditField)pondMakers.SupportElementField("PondMaker_PondDimension")).SetValue(pondMaker, (int)PondMakerPondDimensionType.SlopeAndTopSurfaceArea);
            ((IEditField)pondMakers.SupportElementField("PondDepthType_TopSurfaceArea")).SetValue(pondMaker, 2000.0);
            ((IEditField)pondMakers.SupportElementField("PondMaker_TopPondElevation")).SetValue(pondMaker, 105.0);

            PondMakerGeneratePondDimensionFormModel generator = worksheetModel.PondMakerPondDimensionsUserControlModel.NewPondMakerGeneratePondDimensionFormModel();
            ArrayList messages = new ArrayList();
            using (PondMakerGeneratePondDimensionForm form = new PondMakerGeneratePondDimensionForm(generator))
            {
                form.Show(System.Windows.Forms.Application.OpenForms.OfType<PondMakerWorksheetForm>().Single());
                Timer timer = Answer("none", "", messages);
                try
                {
                    Descendants(form).OfType<Button>().Single(b => b.Name == "buttonCompute").PerformClick();
                }
                finally
                {
                    timer.Dispose();
                }
                Screenshot("ponddimensionsestimate");
            }
            Assert.Empty(messages);

            Func<string, UnitConversionManager.UnitIndex, double> result = (name, unit) =>
            {
                IResultNonTimeVariantField field = (IResultNonTimeVariantField)project.DomainDataSet.FieldManager.ResultField("PeakFlowEstimatedStorageResults_" + name, "PondPackNumericalEngine", "PeakFlowEstimatedStorageResults");
                ((IUnitizedField)field).WorkingUnitIndex = unit;
                return (double)field.GetValue(pondMaker, pondMaker);
            };
            double made = result("MaximumComputedStorage", UnitConversionManager.UnitIndex.CubicFeet);
            double bottom = result("BottomElevation", UnitConversionManager.UnitIndex.Feet), top = result("TopPondElevation", UnitConversionManager.UnitIndex.Feet);
            double bottomArea = result("BottomSurfaceArea", UnitConversionManager.UnitIndex.SquareFeet), topArea = result("TopSurfaceArea", UnitConversionManager.UnitIndex.SquareFeet);
            Assert.InRange(made, 660.0, 3400.0);
            Assert.Equal(105.0, top, 6);
            Assert.Equal(2000.0, topArea, 3);
            double depth = top - bottom;
            Assert.Equal(3.0, (Math.Sqrt(topArea / Math.PI) - Math.Sqrt(bottomArea / Math.PI)) / depth, 3);
            Assert.Equal(made, depth / 3.0 * (topArea + bottomArea + Math.Sqrt(topArea * bottomArea)), 1);
            productModel.ProjectManager.CloseCurrentProject(ProjectProperties.Default);
        }

        /// <summary>
        /// The pond maker's outlet step, chosen in the worksheet's step tree: the worksheet shows the composite outlet
        /// structure editor the storm-sewer product's pond maker factory makes.
        /// </summary>
        [Fact]
        public void ThePondMakersOutletStepShowsTheCompositeOutletStructureEditor()
        {
            int pond = AddElement(DomainElementType.PondElementManager, "North Pond");
            IPondMakerFactory ponds = new Syrofen.StormSewerProduct.Support.PondMaker.StormSewerProductPondMakerFactory(m_model, null);
            Assert.True(Factory().GetOpenPondMakerAction(pond, ponds, new Mock<IParentFormUIModel>().Object).Execute());
            PondMakerWorksheetForm worksheet = System.Windows.Forms.Application.OpenForms.OfType<PondMakerWorksheetForm>().Single();

            // As the step tree's selection does.
            typeof(PondMakerWorksheetForm).GetMethod("ShowUserControlForStep", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(worksheet, new object[] { PondMakerTreeNodeModelType.Step4_OutletDesign });
            Screenshot("outletstep");

            Control outletStep = (Control)typeof(PondMakerWorksheetForm).GetField("m_pondMakerOutletStructureUserControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(worksheet);
            Assert.True(outletStep.Visible);
        }
        /// <summary>
        /// The storm-sewer product's pond maker factory over the product's application model, parent form model and UI model
        /// as the product makes them, on a new project of the product's (the batch run asks the product's application model
        /// for its terrain model): a drawn pond that a catchment under the scenario's storm drains to (with its outlet network if asked), the scenario computed
        /// with GVF-Convex over the storm's hydrographs (the solver the product's licence runs: 204's SWMM compute refuses it),
        /// and the pond's worksheet opened from the factory with one row, the scenario designed for a 0.5 cfs target (below the pond's peak inflow).
        /// </summary>
        private void OpenProductDesignWorksheet(out Syrofen.StormSewerProduct.Application.StormSewerProductApplicationModel productModel, out IDomainProject project, out IPondMakerFactory pondMakerFactory,
            out PondMakerWorksheetFormModel worksheetModel, out int pondMaker, out int scenario, bool withOutletNetwork = false)
        {
            // The product's application model, parent form model and UI model as its Main makes them, with a new
            // storm project of its own (its prototype store beside the program).
            Version version = typeof(Syrofen.StormSewerProduct.Application.StormSewerProductApplicationModel).Assembly.GetName().Version;
            IApplicationDescription productDescription = Syrofen.StormSewerProduct.Library.ProductizationLibrary.NewStormCADApplicationDescription(
                version, Syrofen.LicensingFacade.LicensePlatformType.StandaloneWithBentleyAccountSupport, version.ToString());
            productModel = new Syrofen.StormSewerProduct.Application.StormSewerProductApplicationModel(new string[0], productDescription);
            var parentFormModel = new Syrofen.StormSewerProduct.Application.StormSewerProductParentFormModel(productModel);
            var uiModel = new Syrofen.StormSewerProduct.Application.StormSewerProductParentFormUIModel(parentFormModel, false);
            uiModel.InitializeOnStartUp();
            // The window the parent form's start gives the model (that start checks the licence, and is not run here).
            uiModel.SetCOMUserInterface(m_window);
            // As the parent form does: the registry of modeless windows closes them with the product's project.
            ModelessFormRegistry.Current.Initialize(productModel.ProjectManager);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            productModel.ProjectManager.CreateProject(Path.Combine(m_directory, "Design run." + productDescription.LeadFileExtension));
            project = (IDomainProject)productModel.ProjectManager.CurrentProject;
            IDomainElementManager ponds = project.DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);
            int pond = ponds.Add();
            ((IEditField)ponds.ModelingElementField("Label")).SetValue(pond, "North Pond");
            // Drawn, the pond is active in the scenario's topology.
            ((IEditField)ponds.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(pond, true);
            if (withOutletNetwork)
                PondJobsModel.AddOutletNetwork(project.DomainDataSet, pond);
            PondJobsModel.AddCatchmentUnderAStorm(project.DomainDataSet, pond);
            // The scenario's solver the product's licence runs, GVF-Convex (its calculation options' sub-engine), over the
            // storm's hydrographs (an extended period run, which computes the hydrology).
            ICalculationOptionsManager options = project.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            int optionsId = ((IScenario)project.DomainDataSet.ScenarioManager.Element(project.DomainDataSet.ScenarioManager.ActiveScenarioID)).CalculationOptionsID("IxsalioProductEngine");
            ((IEditField)options.CalculationOptionsField("HmiActiveSubNumericalEngine")).SetValue(optionsId, project.DomainDataSet.DomainDataSetType().NumericalEngineType("GVFPressureEngine").Id);
            ((IEditField)options.CalculationOptionsField("TimeAnalysisType")).SetValue(optionsId, (int)GVFPressureCalculationType.GVFAndHH);
            // The store's pressure friction method (Hazen-Williams) is one GVF-Convex refuses; Manning's is chosen, as a user would.
            ((IEditField)options.CalculationOptionsField("PressureFrictionMethod")).SetValue(optionsId, 0);
            pondMakerFactory = new Syrofen.StormSewerProduct.Support.PondMaker.StormSewerProductPondMakerFactory(productModel, parentFormModel);
            Assert.True(productModel.GetActionFactory<StormSewerActionFactory>().GetOpenPondMakerAction(pond, pondMakerFactory, uiModel).Execute());
            PondMakerWorksheetForm worksheet = System.Windows.Forms.Application.OpenForms.OfType<PondMakerWorksheetForm>().Single();
            worksheetModel = (PondMakerWorksheetFormModel)worksheet.FormModel;

            ISupportElementManager pondMakers = project.DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
            pondMaker = pondMakers.ElementIDs()[0];
            IEditField rowsField = (IEditField)pondMakers.SupportElementField("PondMakerWorksheetCollection");
            ICollectionFieldListManager rows = (ICollectionFieldListManager)rowsField.GetValue(pondMaker);
            rows.Add();
            scenario = project.DomainDataSet.ScenarioManager.ActiveScenarioID;
            ((IEditField)rows.Field("PondMakerWorksheetCollection_DesignScenarioID")).SetValue(0, scenario);
            ((IEditField)rows.Field("PondMakerWorksheetCollection_TargetSource")).SetValue(0, (int)PondMakerTargetSourceEnum.UserDefinedFlowValue);
            ((IEditField)rows.Field("PondMakerWorksheetCollection_TargetPeakOutflow")).SetValue(0, 0.5);
            rowsField.SetValue(pondMaker, rows);
        }

        /// <summary>
        /// The worksheet's design run (its first step's compute) with the message boxes it shows noted; returns what
        /// stopped it (the exception, the boxes' text and the project's run messages), empty when nothing did.
        /// </summary>
        private static string RunDesign(PondMakerWorksheetFormModel worksheetModel, IDomainProject project)
        {
            ArrayList messages = new ArrayList();
            Timer timer = Answer("none", "", messages);
            Exception stop;
            try
            {
                stop = Record.Exception(() => worksheetModel.ComputeTargetFlowAndVolume());
            }
            finally
            {
                timer.Dispose();
            }
            if (stop == null && messages.Count == 0)
                return "";
            UserNotificationManager notes = (UserNotificationManager)project.UserNotificationManager;
            return stop + " | " + string.Join(" | ", messages.Cast<string>()) + " || " + string.Join(" | ", Enumerable.Range(0, notes.Count).Select(i => notes.GetMessageFor(i)));
        }

        /// <summary>
        /// The worksheet's design run, its batch run of the design scenario (the pond maker calculator's, as its first step's
        /// compute starts it): the product's batch run computes the scenario with its H&amp;H run, which leaves the
        /// catchment's runoff into the pond. (On the way: the product's data set had no pond maker type, the layout
        /// controller's redraw after a run read the active topology under the topology alternative and fields the
        /// headwall and the channel had not, and the H&amp;H network parser had no ponds among its nodes.)
        /// </summary>
        [Fact]
        public void TheWorksheetsBatchRunComputesTheDesignScenariosHydrology()
        {
            OpenProductDesignWorksheet(out Syrofen.StormSewerProduct.Application.StormSewerProductApplicationModel productModel, out IDomainProject project, out IPondMakerFactory pondMakerFactory,
                out PondMakerWorksheetFormModel worksheetModel, out int pondMaker, out int scenario);
            IPondMakerCalculator calculator = pondMakerFactory.NewPondMakerCalculator(project.DomainDataSet, pondMaker, pondMakerFactory.NewEngineWrapperForPondMaker(project));
            Screenshot("designworksheet");

            Assert.True(calculator.BatchCompute(true));
            Assert.True(((IScenario)project.DomainDataSet.ScenarioManager.Element(scenario)).ResultManager("PondPackNumericalEngine").HasResults);
            productModel.ProjectManager.CloseCurrentProject(ProjectProperties.Default);
        }

        /// <summary>
        /// The worksheet's design run (its first step's compute) on the worksheet above: the design scenario is computed
        /// through the product's batch run and the row takes the pond's peak inflow and inflow volume from its results.
        /// (On the way: the worksheet rows' target scenario and node columns were not in 139's schema, and closing the
        /// worksheet's results read them; 090's pond volume table run, which the GVF profile asks for the pond's volume, had
        /// no loader, read none of the pond's headers and wrote its results file under another name than it was read by.)
        /// </summary>
        [Fact]
        public void TheWorksheetsDesignRunComputesTheDesignScenario()
        {
            OpenProductDesignWorksheet(out Syrofen.StormSewerProduct.Application.StormSewerProductApplicationModel productModel, out IDomainProject project, out IPondMakerFactory pondMakerFactory,
                out PondMakerWorksheetFormModel worksheetModel, out int pondMaker, out int scenario, true);
            Assert.Empty(RunDesign(worksheetModel, project));
            Screenshot("designrun");
            Assert.True(((IScenario)project.DomainDataSet.ScenarioManager.Element(scenario)).ResultManager("PondPackNumericalEngine").HasResults);
            // The row's pond inflow: the catchment's runoff (CN 80 under one inch: 0.083 in over 10 acres, about 3,000 ft³).
            ICollectionFieldListManager rows = (ICollectionFieldListManager)project.DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker)
                .SupportElementField("PondMakerWorksheetCollection").GetValue(pondMaker);
            IUnitizedField peak = (IUnitizedField)rows.Field("PondMakerWorksheetCollection_PeakPondInflow"), volume = (IUnitizedField)rows.Field("PondMakerWorksheetCollection_TotalInflowVolume");
            peak.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            volume.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;
            Assert.InRange(volume.GetDoubleValue(0), 2700.0, 3700.0);
            Assert.InRange(peak.GetDoubleValue(0), 0.5, 2.0);
            productModel.ProjectManager.CloseCurrentProject(ProjectProperties.Default);
        }
    }

    internal static class PondJobsModel
    {
        /// <summary>
        /// What a drawn pond drains through, as a user lays it out: the pond over an elevation-volume table (100 ft to
        /// 106 ft), its outlet structure with a composite outlet (a 2 ft riser at 103 ft spilling into an 18 inch
        /// culvert), and an 18 inch, 200 ft conduit at 1% from the outlet structure to an outfall.
        /// </summary>
        public static void AddOutletNetwork(IDomainDataSet dataSet, int pond)
        {
            SetValues(dataSet, DomainElementType.PondElementManager, pond, "Physical", "VolumeType", (int)global::VolumeTypeEnum.ElevationVolumeType);
            IEditField tableField = (IEditField)dataSet.DomainElementManager((int)DomainElementType.PondElementManager).DomainElementField("ElevationVolumeListItem", "Physical");
            ICollectionFieldListManager table = (ICollectionFieldListManager)tableField.GetValue(pond);
            double[] cumulative = { 0, 20000, 42000, 66000, 92000, 120000, 150000 };
            for (int i = 0; i < cumulative.Length; i++)
            {
                table.Add();
                SetRow(table, i, "ElevationVolumeListItem_PondElevation", 100.0 + i, "ElevationVolumeListItem_PondVolume", cumulative[i]);
            }
            tableField.SetValue(pond, table);

            ISupportElementManager outlets = dataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager);
            int outlet = outlets.Add();
            ((IEditField)outlets.ModelingElementField("Label")).SetValue(outlet, "OS-1 outlet");
            IEditField outletList = (IEditField)outlets.SupportElementField("OutletStructureList");
            ICollectionFieldListManager rows = (ICollectionFieldListManager)outletList.GetValue(outlet);
            rows.Add();
            rows.Add();
            SetRow(rows, 0, "OutletStructureType", (int)OutletStructureType.Riser, "RiserType", (int)RiserType.Circular,
                "OutletStructureList_OutletID", "R1", "OutletStructureList_DownstreamOutletID", "C1", "OutletStructureList_Elevation", 103.0,
                "StandPipeType_Diameter", 2.0, "RiserType_WeirCoefficient", 3.0, "RiserType_OrificeCoefficient", 0.6);
            SetRow(rows, 1, "OutletStructureType", (int)OutletStructureType.Culvert, "CulvertType", (int)CulvertType.Circular,
                "OutletStructureList_OutletID", "C1", "OutletStructureList_DownstreamOutletID", "TW", "CircularType_Diameter", 1.5,
                "CulvertType_UpstreamInvert", 100.0, "CulvertType_DownstreamInvert", 99.5, "CulvertType_Length", 50.0,
                "CulvertType_K", 0.0098, "CulvertType_M", 2.0, "CulvertType_C", 0.0398, "CulvertType_Y", 0.67,
                "CulvertType_HWDEndUnsubmerged", 1.0, "CulvertType_HWDBeginSubmerged", 1.2);
            outletList.SetValue(outlet, rows);
            ((IEditField)outlets.SupportElementField("UserDefinedType_Minimum")).SetValue(outlet, 100.0);
            ((IEditField)outlets.SupportElementField("UserDefinedType_Maximum")).SetValue(outlet, 106.0);

            GeometryPoint upstream = new GeometryPoint(20.0, 0.0), downstream = new GeometryPoint(220.0, 0.0);
            int structure = AddDrawn(dataSet, DomainElementType.PondOutletStructureElementManager, "OS-1", upstream);
            SetValues(dataSet, DomainElementType.PondOutletStructureElementManager, structure, "Physical", "Physical_UpstreamPondID", pond,
                "Physical", "PondOutletDataType", 0, "Physical", "PondCompositeOutletType_CompositeOutletStrucuteID", outlet);
            int outfall = AddDrawn(dataSet, DomainElementType.OutfallElementManager, "O-1", downstream);
            SetValues(dataSet, DomainElementType.OutfallElementManager, outfall, "Physical", "Physical_InvertElevation", 97.5);
            int conduit = AddDrawn(dataSet, DomainElementType.ConduitElementManager, "CO-1", new GeometryPoint[] { upstream, downstream });
            SetValues(dataSet, DomainElementType.ConduitElementManager, conduit, "HMIDataSetTopology", "HMITopologyStartNodeID", structure,
                "HMIDataSetTopology", "HMITopologyStopNodeID", outfall, "Physical", "Physical_UpstreamInvert", 99.5, "Physical", "Physical_DownstreamInvert", 97.5,
                "Physical", "Physical_IsUserDefinedLength", true, "Physical", "Physical_UserDefinedLength", 200.0,
                "Physical", "ConduitDiameter", 1.5, "Physical", "Physical_ManningsN", 0.013);
        }

        private static int AddDrawn(IDomainDataSet dataSet, DomainElementType type, string label, object geometry)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            SetValues(dataSet, type, id, "HMIActiveTopology", "HMIActiveTopologyIsActive", true, "HmiDataSetGeometry", "HMIGeometry", geometry);
            return id;
        }

        /// <summary>Sets an element's fields (alternative, field, value triples).</summary>
        private static void SetValues(IDomainDataSet dataSet, DomainElementType type, int id, params object[] values)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            for (int i = 0; i < values.Length; i += 3)
                ((IEditField)manager.DomainElementField((string)values[i + 1], (string)values[i])).SetValue(id, values[i + 2]);
        }

        /// <summary>Sets a collection row's fields (name, value pairs).</summary>
        private static void SetRow(ICollectionFieldListManager list, int row, params object[] values)
        {
            for (int i = 0; i < values.Length; i += 2)
                ((IEditField)list.Field((string)values[i])).SetValue(row, values[i + 1]);
        }

        /// <summary>
        /// A drawn catchment draining to the given element (10 acres, SCS unit hydrograph, curve number 80, Tc 0.5 h)
        /// under the scenario's storm, a two-hour rainfall of one inch: the design run's H&amp;H run computes its runoff.
        /// </summary>
        public static void AddCatchmentUnderAStorm(IDomainDataSet dataSet, int outflowElement)
        {
            IDomainElementManager catchments = dataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            int catchment = catchments.Add();
            ((IEditField)catchments.ModelingElementField("Label")).SetValue(catchment, "CM-1");
            object[] values = { "HMIActiveTopology", "HMIActiveTopologyIsActive", true, "Hydrologic", "Hydrologic_Area", 10.0,
                "Hydrologic", "Hydrologic_OutflowNode", outflowElement, "Hydrologic", "RunoffMethodType", (int)global::RunoffMethodTypeEnum.UnitHydrographTypeType,
                "Hydrologic", "UnitHydrographMethodType", 1, "Hydrologic", "LossMethodType", 2, "Hydrologic", "ScsCnType_CN", 80.0,
                "Hydrologic", "Hydrologic_TimeOfConcentration", 0.5 };
            for (int i = 0; i < values.Length; i += 3)
                ((IEditField)catchments.DomainElementField((string)values[i + 1], (string)values[i])).SetValue(catchment, values[i + 2]);
            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            int group = groups.Add();
            ((IEditField)groups.SupportElementField("StormEventGroupType")).SetValue(group, (int)StormEventGroupTypeEnum.Rainfall);
            IEditField stormsField = (IEditField)groups.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager storms = (ICollectionFieldListManager)stormsField.GetValue(group);
            storms.Add();
            string storm = Guid.NewGuid().ToString();
            object[] stormValues = { "StormEventsCollection_StormIdentifier", storm, "StormEventsCollection_Label", "Storm", "StormEventDepthType", 1,
                "StormEvent_StartTime", 0.0, "StormEvent_Increment", 60.0, "StormEvent_EndTime", 2.0 };
            for (int i = 0; i < stormValues.Length; i += 2)
                ((IEditField)storms.Field((string)stormValues[i])).SetValue(0, stormValues[i + 1]);
            ICollectionFieldListManager depths = (ICollectionFieldListManager)storms.Field("StormEventDepths").GetValue(0);
            double[] cumulative = { 0.0, 0.6, 1.0 };
            for (int i = 0; i < cumulative.Length; i++)
            {
                depths.Add();
                ((IEditField)depths.Field("StormEventDepths_StormEventDepth")).SetValue(i, cumulative[i]);
            }
            ((IEditField)storms.Field("StormEventDepths")).SetValue(0, depths);
            stormsField.SetValue(group, storms);
            int rainfallRunoff = ((IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID)).AlternativeID((int)AlternativeType.RainfallRunoffAlternative);
            ((IEditField)dataSet.FieldManager.SystemRecordField("SystemStormEventID", (int)AlternativeType.RainfallRunoffAlternative)).SetValue(rainfallRunoff, storm);
        }
    }

    internal sealed class PondJobsApplicationModel : StormSewerApplicationModel
    {
        private readonly PondJobsApplicationDescription m_description;

        public PondJobsApplicationModel(string directory, SyrofenForm window)
            : base(new object[0])
        {
            m_description = new PondJobsApplicationDescription(directory);
            SetUserInterface(window);
            PreInitializedSyrofenFormModel.SessionApplicationModel = this;
        }

        public override IApplicationDescription Description { get { return m_description; } }
        public override bool SupportsDomainElementChangeLogging { get { return false; } }
        public override bool SupportsMultipleViewIndependence { get { return false; } }
        public override IProject InstantiateProject() { return new PondJobsProject(ProjectManagerBase); }
        public override IProjectCloseQuestionHandler CreateProjectWiseClosePrompt() { return null; }
        public override IReportFormModelFactory ReportFormModelFactory { get { return null; } }
        protected override Hashtable NewNumericFormatterMap() { return new Hashtable(); }
        protected override ReportSectionFactoryBase NewReportSectionFactory() { return null; }
        protected override void GlobalUserOptions_AllowEditChanged(object sender, EventArgs e) { }
        protected override void ProjectManager_ProjectAllowEditChanged(object aobject, ProjectEventArgs apea) { }
        protected override IEditorModelFactory NewEditorModelFactory() { return null; }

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

    internal sealed class PondJobsApplicationDescription : ApplicationDescriptionBase
    {
        private readonly string m_directory;

        public PondJobsApplicationDescription(string directory)
            : base(HmiProductBeta.StormCAD, "Storm sewer", new Version(1, 0, 0, 0), "1.0", "2024")
        {
            m_directory = directory;
        }

        public override string AppFilesDirectory { get { return m_directory; } }
        public override string LeadFileExtension { get { return "stsw"; } }
    }

    internal sealed class PondJobsProject : MultiFileDomainProjectBase
    {
        public PondJobsProject(ProjectManagerBase manager)
            : base(ProjectMode.File, UnitSystem.UsCustomary, manager)
        {
        }

        public override IDomainDataSet DomainDataSet { get { return DatabaseProjectFile.DomainDataSet; } }
        protected override string SettingsFileExtension { get { return ".stsw"; } }
        /// <summary>
        /// The storm-sewer formatters and the standard ones the pond maker's and the control center's fields are shown with.
        /// </summary>
        protected override IList DefaultFormatters
        {
            get
            {
                ArrayList formatters = new ArrayList(StandardFormatters.StormSewerFormatters());
                formatters.AddRange(new[] { StandardFormatters.Length(), StandardFormatters.Elevation(), StandardFormatters.Flow(), StandardFormatters.Flow_Small(),
                    StandardFormatters.Area(), StandardFormatters.Coefficient(), StandardFormatters.Time_Extended(), StandardFormatters.Diameter(), StandardFormatters.Slope(), StandardFormatters.SideSlope(),
                    // The storm-sewer product's "volume" (cubic feet; 146's standard Volume is "volumeunit", in gallons).
                    new NumericFormatter(202001, "volume", Unit.CubicFeet, "n", 0, Unit.CubicMeters, Unit.CubicFeet) });
                return formatters;
            }
        }

        protected override IDomainDatabaseProjectFile NewDatabaseProjectFile(ProjectFileProperties apfp)
        {
            apfp.Extension = "." + DomainApplicationModel.GetCurrentDatabaseFileExtension();
            return new PondJobsDatabaseFile(apfp, ProjectManager.ApplicationModel.Description.AppFilesDirectory);
        }
    }

    internal sealed class PondJobsDatabaseFile : DomainDatabaseFileWithResults
    {
        public const string PrototypeName = "Prototype.sqlite";

        private readonly StormSewerDataSource m_dataSource = new StormSewerDataSource();

        public PondJobsDatabaseFile(ProjectFileProperties apfp, string directory)
            : base(apfp, directory)
        {
        }

        public override IDomainDataSet DomainDataSet { get { return IsOpen ? m_dataSource.StormSewerDomainDataSet : null; } }
        protected override DataSourceBase DataSource { get { return m_dataSource; } }
        protected override string PrototypeDatabaseFileName { get { return PrototypeName; } }
        protected override void AboutToOpenDataSource() { }
        protected override void ClosedDataSource() { }
    }

    /// <summary>The drawing's layout controller, with no drawing tools (the map is not drawn here).</summary>
    internal sealed class PondJobsLayoutController : LayoutControllerBase
    {
        public PondJobsLayoutController(IDomainApplicationModel applicationModel)
            : base(applicationModel, null)
        {
        }

        protected override IDictionary LinkTools { get { return new Hashtable(); } }
        protected override IDictionary NodeTools { get { return new Hashtable(); } }
        protected override IDictionary PolygonTools { get { return new Hashtable(); } }
        protected override IDictionary LayoutTools { get { return new Hashtable(); } }
        protected override IDomainManager NewDomainManager() { return null; }
        protected override void HandleDomainElementEventChannel_ElementsChanged(object aobject, DomainElementsChangedEventArgs e) { }
        protected override void HandleSupportElementEventChannel_ElementsChanged(object aobject, DomainElementsChangedEventArgs e) { }
        protected override void HandleModelingElementEventChannel_ElementsChanged(object aobject, DomainElementsChangedEventArgs e) { }
        protected override IList ManagersToSynchronize(IGraphicalProject aproject) { return new ArrayList(); }
        protected override ArrayList NewDrawingTools() { return new ArrayList(); }
        protected override void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e) { }
        protected override IList GetLinkToolNodes(DomainElementType atypeLink) { return new ArrayList(); }
        protected override HmIDCollection GetLinkTypesThatSupportFlowArrows() { return new HmIDCollection(); }
        protected override DomainSelectionTool NewDomainSelectionTool() { return null; }
        protected override TextToolBase NewTextTool() { return null; }
        protected override DrawingSynchronizerBase NewDrawingSynchronizer(IList ailistDomainElementManager, IProgressIndicator aprogressindicator) { return null; }
    }
}
