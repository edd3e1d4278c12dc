/*
 * Tests comparing two scenarios of a storm-sewer project, both directly through
 * GenericScenarioComparisonManager and through the comparison window. Each test gets a fresh
 * instance. The constructor builds a temp folder, a SQLite prototype database, an application
 * model around the shown main window, and a project with one conduit. The conduit's diameter is
 * 0.45 in the base scenario and 0.6 in a copied scenario whose Physical alternative is a child of
 * the base one. Window tests poll for controls with Pump, which asserts that m_errors is still
 * empty; that list is fed by Application.ThreadException and by WhenShown callbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.ChangeLog.Forms.Tests;
using Syrofen.ScenarioComparison.Application;
using Syrofen.ScenarioComparison.Components;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.ScenarioComparison.Forms;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.ScenarioComparison.Tests
{
    using Application = System.Windows.Forms.Application;
    using Timer = System.Windows.Forms.Timer;

    /// <summary>
    /// Two scenarios of a storm-sewer project (139's model, in the project that 148's tests play
    /// for the main window) that differ in one conduit's diameter: the second scenario is a copy
    /// of the base one whose physical alternative is a child of the base alternative. Under X
    /// (Xvfb); when SYROFEN_SCREENSHOTS names a folder, the window is captured there.
    /// </summary>
    public class ScenarioComparisonTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test instance, since xUnit constructs the class anew for each test;
        /// the project file and comparison store live here and Dispose deletes it.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "191-comparison-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Storm sewer" };
        private readonly StormSewerApplicationModel m_model;
        /// <summary>
        /// Exceptions raised on the UI thread or inside a WhenShown callback; Pump and the last
        /// test assert that it is empty, so a failure inside the message loop still fails the test.
        /// </summary>
        private readonly List<Exception> m_errors = new List<Exception>();
        /// <summary>
        /// The base scenario, the copied scenario and the one conduit, all assigned by the
        /// constructor.
        /// </summary>
        private readonly int m_scenario1, m_scenario2, m_conduit;

        public ScenarioComparisonTests()
        {
            Directory.CreateDirectory(m_directory);
            Application.ThreadException += RecordError;
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            // The prototype database is written into the folder under its expected name before the
            // application model is built on that folder.
            StormSewerDatabaseFile.WritePrototype(Path.Combine(m_directory, StormSewerDatabaseFile.PrototypeName));
            m_model = new StormSewerApplicationModel(m_directory, m_window);
            m_window.Show();
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Compared drains.stsw"));
            // The product's project holds the formatters that numbers are shown with (its default formatters).
            m_model.ProjectManager.CurrentProject.NumericPresentationManager.AddFormatter(StandardFormatters.Diameter());

            // The conduit is added while the base scenario is active, so its 0.45 diameter lands
            // in the base Physical alternative.
            IDomainElementManager conduits = Model.DomainElementManager((int)DomainElementType.ConduitElementManager);
            m_conduit = conduits.Add();
            ((IEditField)conduits.DomainElementField("ConduitDiameter", "Physical")).SetValue(m_conduit, 0.45);

            m_scenario1 = Model.ScenarioManager.ActiveScenarioID;
            IScenario scenario1 = (IScenario)Model.ScenarioManager.Element(m_scenario1);
            // A child of the base scenario's Physical alternative; scenario 2 is copied from
            // scenario 1 and then pointed at this child.
            int childPhysical = Model.AlternativeManager("Physical").Add(scenario1.AlternativeID("Physical"));
            m_scenario2 = Model.ScenarioManager.Copy(m_scenario1);
            ((IScenario)Model.ScenarioManager.Element(m_scenario2)).AlternativeID("Physical", childPhysical);
            // With scenario 2 active, setting 0.6 changes only the child alternative, so the base
            // keeps 0.45. Scenario 1 is made active again afterwards so every test starts on the
            // base scenario.
            Model.ScenarioManager.ActiveScenarioID = m_scenario2;
            ((IEditField)conduits.DomainElementField("ConduitDiameter", "Physical")).SetValue(m_conduit, 0.6);
            Model.ScenarioManager.ActiveScenarioID = m_scenario1;
        }

        public void Dispose()
        {
            // ToArray snapshots the other open forms first, because closing a form changes
            // Application.OpenForms while it is being enumerated.
            foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != m_window).ToArray())
            {
                open.Close();
            }
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            Application.ThreadException -= RecordError;
            // An IOException while deleting the folder is ignored, so cleanup cannot fail an
            // otherwise passing test.
            try
            {
                Directory.Delete(m_directory, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// Read from the current project on every access rather than cached, so it follows whatever
        /// project the manager holds.
        /// </summary>
        private IDomainDataSet Model
        {
            get { return ((IDomainProject)m_model.ProjectManager.CurrentProject).DomainDataSet; }
        }

        /// <summary>
        /// The comparison store of the project, where the window's model opens its manager.
        /// </summary>
        private string StorePath
        {
            // The tests open their own managers on this same path, so comparisons they store are
            // the ones the comparison window later lists.
            get { return ((ScenarioComparisonElementManager)((IDomainProject2)m_model.ProjectManager.CurrentProject).ScenarioComparisonManager).TransactionalPath; }
        }

        [Fact]
        public void ComparedScenariosStoreTheConduitWhoseDiameterDiffers()
        {
            int comparisonID;
            using (IScenarioComparisonManager manager = new GenericScenarioComparisonManager())
            {
                manager.Open(Model, StorePath);
                comparisonID = manager.Add(m_scenario1, m_scenario2);
                IScenarioComparison comparison = manager.Comparison(comparisonID);
                // Physical is the only alternative type listed to compare, the one whose
                // alternative scenario 2 replaced.
                Assert.Equal(new[] { (int)AlternativeType.PhysicalAlternative }, comparison.GetAlternativeTypeIDsToCompare().Cast<int>());
                // A null progress indicator runs the compare without any cancellation check from
                // the caller.
                comparison.ComputeAlternativeTypeDiffs((int)AlternativeType.PhysicalAlternative, null);

                // Stored results are cleared before they are computed again, and leave nothing behind.
                ApplicationException notCleared = Assert.Throws<ApplicationException>(() => comparison.ComputeAlternativeTypeDiffs((int)AlternativeType.PhysicalAlternative, null));
                // Computing a second time without invalidating throws; after
                // InvalidateAlternativeTypeResultDiffs the same compute succeeds.
                Assert.Equal("The stored differences of this alternative type must be cleared before they are computed again.", notCleared.Message);
                comparison.InvalidateAlternativeTypeResultDiffs((int)AlternativeType.PhysicalAlternative);
                comparison.ComputeAlternativeTypeDiffs((int)AlternativeType.PhysicalAlternative, null);
                // The manager is closed here and a new one is opened on the same path below, so
                // the assertions read only what was stored.
                manager.Close();
            }

            // Read back from the store, opened again.
            using (IScenarioComparisonManager manager = new GenericScenarioComparisonManager())
            {
                manager.Open(Model, StorePath);
                // The reader for the Physical results. It lists only the conduit, marks
                // ConduitDiameter as differing and ConduitRise as not, and returns just the
                // diameter field.
                IScenarioComparisonAlternativeTypeReader reader = manager.Comparison(comparisonID).ComparisonResultConnection.GetAlternativeTypeReader((int)AlternativeType.PhysicalAlternative);
                Assert.Equal(new[] { m_conduit }, reader.GetElementIDs().Cast<int>());
                Assert.True(reader.IsFieldDifferent("ConduitDiameter", m_conduit));
                Assert.False(reader.IsFieldDifferent("ConduitRise", m_conduit));
                Assert.Equal(new[] { "ConduitDiameter" }, reader.GetFields(m_conduit).Cast<IFieldType>().Select(f => f.Name));
                manager.Close();
            }
        }

        /// <summary>
        /// A compare the user cancels stores nothing, and the comparison can be run again.
        /// </summary>
        [Fact]
        public void ACancelledCompareStoresNothingAndCanBeRunAgain()
        {
            // The progress form is created already aborted, so the first compute sees a cancel at
            // once.
            using (IScenarioComparisonManager manager = new GenericScenarioComparisonManager())
            using (ProgressIndicatorForm cancelled = new ProgressIndicatorForm(false) { IsAborted = true })
            {
                manager.Open(Model, StorePath);
                IScenarioComparison comparison = manager.Comparison(manager.Add(m_scenario1, m_scenario2));
                comparison.ComputeAlternativeTypeDiffs((int)AlternativeType.PhysicalAlternative, cancelled);
                // No results are stored for Physical after the cancel, so the rerun with null
                // needs no invalidation first, unlike the repeated compute in the first test.
                Assert.False(comparison.ComparisonResultConnection.HasResultsForAlternativeType((int)AlternativeType.PhysicalAlternative));

                comparison.ComputeAlternativeTypeDiffs((int)AlternativeType.PhysicalAlternative, null);
                Assert.Equal(new[] { m_conduit }, comparison.ComparisonResultConnection.GetAlternativeTypeReader((int)AlternativeType.PhysicalAlternative).GetElementIDs().Cast<int>());
                manager.Close();
            }
        }

        [Fact]
        public void ComparisonWindowListsTheStoredComparisonAndShowsTheDifferingConduit()
        {
            using (IScenarioComparisonManager manager = new GenericScenarioComparisonManager())
            {
                manager.Open(Model, StorePath);
                IScenarioComparison comparison = manager.Comparison(manager.Add(m_scenario1, m_scenario2));
                comparison.Label = "Larger conduit";
                // The comparison is labelled and computed, then the manager is closed before the
                // window opens so the window reads it from the store.
                comparison.ComputeAlternativeTypeDiffs((int)AlternativeType.PhysicalAlternative, null);
                manager.Close();
            }

            // The names of the data set type's numerical engines, which the form model receives
            // along with three nulls.
            StringCollection engines = new StringCollection();
            foreach (INumericalEngineType engine in Model.DomainDataSetType().NumericalEngineTypes())
            {
                engines.Add(engine.Name);
            }
            ScenarioComparisonParentForm form = new ScenarioComparisonParentForm(new ScenarioComparisonParentFormModel(m_model, engines, null, null, null));
            form.Show(m_window);
            // Polls until the tree control holds a TreeView with nodes, which happens once the
            // window has loaded the stored comparison.
            TreeView tree = Pump(() => form.Controls.Find("treeViewControl", true).SelectMany(c => c.Controls.OfType<TreeView>()).FirstOrDefault(t => t.Nodes.Count > 0));
            Assert.Equal("Larger conduit", tree.Nodes[0].Text);

            // The physical alternative's results, as the user opens them in the tree.
            tree.ExpandAll();
            // Nodes flattens the whole tree; this picks the node whose tag is the Physical
            // alternative type's result model.
            tree.SelectedNode = Pump(() => Nodes(tree.Nodes).FirstOrDefault(n => n.Tag is AlternativeTypeResultTreeNodeModel && ((AlternativeTypeResultTreeNodeModel)n.Tag).AlternativeType.Id == (int)AlternativeType.PhysicalAlternative));
            AlternativeRecordUserControl record = (AlternativeRecordUserControl)form.Controls.Find("alternativeRecordUserControl", true).Single();
            // Waits until the record control is visible and shows an alternative record table,
            // which selecting the node brings about.
            AlternativeRecordTableEditorModel table = Pump(() => record.Visible ? record.CurrentTableEditorModel as AlternativeRecordTableEditorModel : null);
            Assert.Equal(1, table.Count);
            // One row whose label begins with the conduit's ID and a colon.
            Assert.StartsWith(m_conduit + ":", table.GetRowLabelAt(0));
            // The product's standard types read their labels from the string tables (131's, for 136's types and fields).
            Assert.Contains("Active Topology", Nodes(tree.Nodes).Select(n => n.Text));
            Assert.Equal("Label", ((Syrofen.Framework.Adapting.FieldDefinitionBase)table.FieldDefinitions[0]).Label);
            Screenshot("scenario-comparison");
        }

        /// <summary>
        /// The comparison as the user makes it in the window: New asks for the two scenarios,
        /// Compare on the new comparison finds their differences, and the physical alternative's
        /// results show the conduit's diameter in each scenario.
        /// </summary>
        [Fact]
        public void TheWindowComparesTheScenariosPickedAndShowsTheConduitsTwoDiameters()
        {
            StringCollection engines = new StringCollection();
            foreach (INumericalEngineType engine in Model.DomainDataSetType().NumericalEngineTypes())
            {
                engines.Add(engine.Name);
            }
            ScenarioComparisonParentForm form = new ScenarioComparisonParentForm(new ScenarioComparisonParentFormModel(m_model, engines, null, null, null));
            form.Show(m_window);
            ToolBar bar = Pump(() => form.Controls.Find("toolBarComparisons", true).OfType<ToolBar>().FirstOrDefault());

            // The pickers are set by the scenario's position in ElementIDs, so this relies on each
            // combo box listing scenarios in that order.
            List<int> scenarios = Model.ScenarioManager.ElementIDs().Cast<int>().ToList();
            // Registered before clicking New because New shows the picker as a modal dialog, and
            // Click returns only once that dialog closes.
            WhenShown<ScenariosToCompareForm>(picker =>
            {
                ComboBox[] lists = picker.Controls.OfType<ComboBox>().ToArray();
                lists[0].SelectedIndex = scenarios.IndexOf(m_scenario1);
                lists[1].SelectedIndex = scenarios.IndexOf(m_scenario2);
                Screenshot("scenario-comparison-new");
                picker.AcceptButton.PerformClick();
            });
            Click(bar, "New");
            TreeView tree = Pump(() => form.Controls.Find("treeViewControl", true).SelectMany(c => c.Controls.OfType<TreeView>()).FirstOrDefault(t => t.Nodes.Count > 0));
            tree.SelectedNode = tree.Nodes[0];
            // Compare acts on the comparison selected in the tree, the one New just added.
            Click(bar, "Compare");

            tree.ExpandAll();
            tree.SelectedNode = Pump(() => Nodes(tree.Nodes).FirstOrDefault(n => n.Tag is AlternativeTypeResultTreeNodeModel && ((AlternativeTypeResultTreeNodeModel)n.Tag).AlternativeType.Id == (int)AlternativeType.PhysicalAlternative));
            AlternativeRecordUserControl record = (AlternativeRecordUserControl)form.Controls.Find("alternativeRecordUserControl", true).Single();
            AlternativeRecordTableEditorModel table = Pump(() => record.Visible ? record.CurrentTableEditorModel as AlternativeRecordTableEditorModel : null);
            Assert.Equal(1, table.Count);
            Assert.StartsWith(m_conduit + ":", table.GetRowLabelAt(0));
            Assert.Empty(m_errors);
            // The base scenario's and the child's diameter, in inches (the diameter formatter's unit; stored as 0.45 and 0.6 ft).
            Assert.Equal(new[] { 5.4, 7.2 }, new[] { 1, 2 }.Select(i => Math.Round(Convert.ToDouble(((Syrofen.Framework.Adapting.FieldDefinitionBase)table.FieldDefinitions[i]).GetValueAt(0)), 6)));
        }

        /// <summary>A click on the window's tool bar button with the tag given.</summary>
        private static void Click(ToolBar bar, string tag)
        {
            // ToolBar.OnButtonClick is protected, so it is invoked by reflection to raise
            // ButtonClick as a real click would. Single throws if no button, or more than one,
            // carries the tag.
            typeof(ToolBar).GetMethod("OnButtonClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(bar.Buttons.Cast<ToolBarButton>().Single(b => (string)b.Tag == tag)) });
        }

        /// <summary>
        /// Runs act on the first visible form of type T once it appears: a modal dialog keeps the
        /// message loop running, so the timer fires while it is up. The form is closed afterwards
        /// if act left it open.
        /// </summary>
        private void WhenShown<T>(Action<T> act) where T : Form
        {
            // The Windows Forms timer ticks only while the message loop is pumped. At 200 ms a
            // tick, 150 empty ticks give up after about 30 seconds, matching Pump's timeout.
            Timer timer = new Timer { Interval = 200 };
            int ticks = 0;
            timer.Tick += (s, a) =>
            {
                // The main window is excluded, so only another visible form of type T counts.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f != m_window);
                if (form == null)
                {
                    if (++ticks > 150)
                        timer.Stop();
                    return;
                }
                // The timer is stopped before act runs, so a tick cannot re-enter while act pumps
                // messages. DoEvents lets the form finish showing first.
                timer.Stop();
                timer.Dispose();
                Application.DoEvents();
                try
                {
                    act(form);
                }
                catch (Exception e)
                {
                    // The exception is recorded instead of rethrown from the tick, so Pump or the
                    // test's own assertion reports it.
                    m_errors.Add(e);
                }
                // Closing a form that act left open ends the modal call that is waiting on it.
                if (form.Visible)
                    form.Close();
            };
            timer.Start();
        }

        /// <summary>
        /// Depth-first, each node before its children, so every node at any depth is searched.
        /// </summary>
        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
        }

        private void RecordError(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            m_errors.Add(e.Exception);
        }

        /// <summary>
        /// Calls find, then pumps messages and sleeps 20 ms between tries, for up to 30 seconds. A
        /// final DoEvents runs before the checks, so the result is returned only when no error was
        /// recorded and find gave non-null.
        /// </summary>
        private T Pump<T>(Func<T> find) where T : class
        {
            Stopwatch watch = Stopwatch.StartNew();
            T found;
            while ((found = find()) == null && watch.ElapsedMilliseconds < 30000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Application.DoEvents();
            Assert.Empty(m_errors);
            Assert.NotNull(found);
            return found;
        }

        private static void Screenshot(string name)
        {
            // Without SYROFEN_SCREENSHOTS this does nothing.
            string folder = Environment.GetEnvironmentVariable("SYROFEN_SCREENSHOTS");
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            // Ten rounds of pumping and 30 ms sleeps give the window time to paint before capture.
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(30);
            }
            // The import command captures the whole X root window into folder/name.png; this waits
            // at most 20 seconds for it.
            using (Process process = Process.Start(new ProcessStartInfo("import", "-window root \"" + Path.Combine(folder, name + ".png") + "\"") { UseShellExecute = false }))
            {
                process.WaitForExit(20000);
            }
        }
    }
}
