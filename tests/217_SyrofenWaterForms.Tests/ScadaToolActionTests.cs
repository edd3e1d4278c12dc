/*
 * Tests the water product's SCADA tool actions and their forms against a real water project built
 * for each test. The constructor copies the test water database into a temporary folder as the
 * prototype, creates a project from it, shows the main window, and sets the EPANET options so auto
 * compute runs every 15 minutes from a fixed analysis start. Dispose closes leftover forms, stops
 * the project and deletes the folder. Some tests run an action through a mocked application state
 * and find its window with OpenForm. Others build a form model on a mocked parent whose compute
 * command counts calls, then pump the message loop with PumpUntil until the expected compute
 * happens.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.LicensingFacade;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Forms.Import;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.Forms.SCADA;
using Syrofen.Water.Forms.Support;
using Syrofen.Water.Forms.Support.Actions.Tools;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The water product's SCADA tool actions (auto compute, training auto compute, historical
    /// overrides import) on a water project (189's ScadaWaterModel) whose EPANET options compute
    /// every 15 minutes from 1 March 2024 10:00. Under X (Xvfb). The parent form's compute command
    /// is a mock that counts what it is asked to compute.
    /// </summary>
    public class ScadaToolActionTests : IDisposable
    {
        /// <summary>
        /// The analysis start written into the options. The training test expects its first
        /// analysis start and simulated clock to equal this value, and the next analysis start to
        /// be 15 minutes later.
        /// </summary>
        private static readonly DateTime AnalysisStart = new DateTime(2024, 3, 1, 10, 0, 0);
        /// <summary>
        /// A unique temporary folder for each test instance, so repeated runs never share a
        /// prototype database or project file; Dispose deletes it recursively.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217sc-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;
        /// <summary>
        /// Its ApplicationModel returns m_model, and single tests add ExecuteCommand callbacks to
        /// count the computes a form asks for.
        /// </summary>
        private readonly Mock<IParentFormUIModel> m_parent = new Mock<IParentFormUIModel>();

        public ScadaToolActionTests()
        {
            // Asserted before any setup and reverted as the last step of Dispose, so it brackets
            // all setup and teardown.
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            // Set before the test model and application model are built, so the data sources they
            // open use Sqlite.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            // The model's file name is read before its source is closed; the file is then copied
            // into m_directory under the prototype name.
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            // A water product, as the SCADA forms ask of the application (its options are the EPANET engine's).
            ((ApplicationDescriptionBase)m_model.Description).ProductId = ProductId.Bentley_WaterGEMS;
            // Shown so it can own the test forms, and so the import test can check its Enabled
            // state.
            m_window.Show();
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Scada network.wtg"));

            // The options are edited on the active scenario's EpaNetEngine record, which OptionsID
            // resolves.
            ICalculationOptionsManager options = Project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
            IUnitizedField interval = (IUnitizedField)options.CalculationOptionsField("LiveAutoType_AutoComputeInterval");
            // The working unit is set to minutes before the value is written, so 15.0 means 15
            // minutes (900 s). That is the upper bound the compute tests check the countdown
            // against.
            interval.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            ((IEditField)interval).SetValue(OptionsID, 15.0);
            ((IEditField)options.CalculationOptionsField("EpaNetEngine_BaseDate")).SetValue(OptionsID, AnalysisStart.Date);
            ((IEditField)options.CalculationOptionsField("EpaNetEngine_AnalysisStartTime")).SetValue(OptionsID, AnalysisStart);

            // The import window's change tolerance is shown through the water product's unitless percent formatter.
            Project.NumericPresentationManager.AddFormatter(new NumericFormatter((int)StandardNumericFormatters.UnitlessPercent,
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitlessPercent), Unit.UnitlessPercent, "n", 1));

            // The form models read the application model from the parent, so the loose mock needs
            // this setup to return one.
            m_parent.Setup(p => p.ApplicationModel).Returns(m_model);
        }

        public void Dispose()
        {
            // Closes every form the test opened except the main window, which is closed only after
            // the project is stopped. ToArray takes a snapshot because closing a form changes
            // OpenForms during enumeration.
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f != m_window).ToArray())
                form.Close();
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            // Runs after the project is stopped and the test model disposed, because the project's
            // files sit in this folder.
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        private IDomainProject Project
        {
            get { return (IDomainProject)m_model.ProjectManager.CurrentProject; }
        }

        /// <summary>
        /// Resolved from the active scenario on each call, so it always names the options record
        /// that scenario currently uses.
        /// </summary>
        private int OptionsID
        {
            get
            {
                IScenario scenario = (IScenario)Project.ScenarioManager.Element(Project.ScenarioManager.ActiveScenarioID);
                return scenario.CalculationOptionsID("EpaNetEngine");
            }
        }

        /// <summary>
        /// A fresh mock on each call. It answers the application model queries with m_model and the
        /// project query with the current project.
        /// </summary>
        private Mock<IQueryGraphicalApplicationState> State()
        {
            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(m_model);
            state.Setup(s => s.QueryApplicationModel<IDomainApplicationModel>()).Returns(m_model);
            state.Setup(s => s.QueryCurrentProject<IProject>()).Returns(Project);
            return state;
        }

        /// <summary>
        /// Gives the first open form of the type, or null when none is open; callers assert that it
        /// is not null.
        /// </summary>
        private static T OpenForm<T>() where T : Form
        {
            return System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault();
        }

        /// <summary>Runs the message loop until the condition holds or ten seconds pass.</summary>
        private static bool PumpUntil(Func<bool> condition)
        {
            // Wall-clock deadline. Each pass processes pending window messages and then sleeps 20
            // ms, for up to 10 s. The final check reports whether the condition holds, not whether
            // time ran out.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }

        [Fact]
        public void AutoComputeActionOpensTheWindowWithTheFirstComputeDue()
        {
            Assert.True(new OpenAutoComputeAction(State().Object).Execute());

            AutoComputeForm form = OpenForm<AutoComputeForm>();
            Assert.NotNull(form);
            Assert.True(form.Visible);
            Assert.Equal("Auto Compute", form.Text);
            // No compute has run yet, so the first one is due at once and the countdown reads
            // zero.
            Assert.Equal("Next compute in 00:00:00", form.StatusLabel.Text);
        }

        [Fact]
        public void AutoComputeWindowComputesWhenDueThenWaitsOneIntervalAndCancelCloses()
        {
            int computes = 0;
            // Counts each EPANET compute request the form sends through the parent.
            m_parent.Setup(p => p.ExecuteCommand(CommandType.CalculationWaterDistEnginesEPANET)).Callback(() => computes++);
            AutoComputeFormModel model = new AutoComputeFormModel(m_model, m_parent.Object);
            AutoComputeForm form = new AutoComputeForm(model);
            form.Show(m_window);

            // Pumps messages until the form's own scheduling has made exactly the first compute.
            Assert.True(PumpUntil(() => computes == 1));
            Assert.False(model.IsComputeInProgress);
            // 15 minutes, less the moment the compute took.
            Assert.InRange(model.GetTimeSpanUntilNextStart().TotalSeconds, 880, 900);
            // Immediately after a compute, the next one is not yet due.
            Assert.False(model.ShouldTriggerNextCompute());

            // Cancel sets the pending flag and the status text at once; the window then hides or
            // disposes itself while messages are pumped.
            form.CancelButton.PerformClick();
            Assert.True(model.IsCancellationPending);
            Assert.Equal("Cancelling...", form.StatusLabel.Text);
            Assert.True(PumpUntil(() => form.IsDisposed || !form.Visible));
            // No second compute was requested before the window went away.
            Assert.Equal(1, computes);
        }

        [Fact]
        public void TrainingAutoComputeMovesTheAnalysisStartOneIntervalPerCompute()
        {
            // The action is run only to check that it shows the window. That window is closed, and
            // a separate form model drives the computes below.
            Assert.True(new OpenTrainingAutoComputeAction(State().Object).Execute());
            TrainingAutoComputeForm opened = OpenForm<TrainingAutoComputeForm>();
            Assert.NotNull(opened);
            Assert.Equal("Training Auto Compute", opened.Text);
            opened.Close();

            int computes = 0;
            // The training model computes through the current-scenario command, not the EPANET
            // command that auto compute uses.
            m_parent.Setup(p => p.ExecuteCommand(CommandType.ComputeCurrentScenario)).Callback(() => computes++);
            TrainingAutoComputeFormModel model = new TrainingAutoComputeFormModel(m_model, m_parent.Object);
            TrainingAutoComputeForm form = new TrainingAutoComputeForm(model);
            form.Show(m_window);

            Assert.True(PumpUntil(() => computes == 1));
            // The first compute analyses the scenario from its own start; the simulated clock starts there.
            Assert.Equal(AnalysisStart, model.GetAnalysisStartDateTime());
            Assert.Equal(AnalysisStart, model.LastStartDateTime);
            // The simulated clock starts at the analysis start and has moved by at most the 10 s
            // that PumpUntil allows.
            Assert.InRange(model.VirtualNow, AnalysisStart, AnalysisStart.AddSeconds(10));
            Assert.InRange(model.GetTimeSpanUntilNextStart().TotalSeconds, 880, 900);

            // The next compute analyses the scenario from one interval later.
            form.Close();
            // Called after the form is closed, with the compute count still at one; it moves the
            // analysis start on by one 15-minute interval.
            model.SetAnalysisStartDateTime();
            Assert.Equal(AnalysisStart.AddMinutes(15), model.GetAnalysisStartDateTime());
            Assert.Equal(1, computes);
        }

        [Fact]
        public void AResetAfterACancelStartsTheNextAutoComputeUncancelled()
        {
            AutoComputeFormModel model = new AutoComputeFormModel(m_model, m_parent.Object);
            // The same cancel-then-reset sequence is checked on both models: a Reset after a
            // cancel must leave no cancellation pending.
            model.Reset();
            model.CancelCompute();
            model.Reset();
            Assert.False(model.IsCancellationPending);

            TrainingAutoComputeFormModel training = new TrainingAutoComputeFormModel(m_model, m_parent.Object);
            training.Reset();
            training.CancelCompute();
            training.Reset();
            Assert.False(training.IsCancellationPending);
        }

        [Fact]
        public void HistoricalOverridesImportOpensOverTheDisabledMainWindowWhichClosingEnablesAgain()
        {
            Exception loadError = null;
            // Exceptions thrown on the UI thread while the window loads are reported through
            // Application.ThreadException. Capturing them here lets the test assert that none
            // occurred.
            ThreadExceptionEventHandler onError = (sender, e) => loadError = e.Exception;
            System.Windows.Forms.Application.ThreadException += onError;
            try
            {
                Assert.True(new OpenSCADAHistoricalOverridesImportAction(State().Object).Execute());
            }
            finally
            {
                // Unsubscribed in finally so the handler never outlives this test.
                System.Windows.Forms.Application.ThreadException -= onError;
            }

            OverridesImportForm form = OpenForm<OverridesImportForm>();
            Assert.NotNull(form);
            // The window loaded its settings and its preview of the scenario's overrides.
            Assert.Null(loadError);
            Assert.True(form.Visible);
            // The import window disables the main window while it is open, and closing it enables
            // the main window again.
            Assert.False(m_window.Enabled);

            form.Close();
            Assert.True(m_window.Enabled);
        }
    }
}
