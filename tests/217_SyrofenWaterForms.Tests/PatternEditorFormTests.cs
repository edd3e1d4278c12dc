/*
 * Drives the real PatternEditorForm, opened by WaterActionFactory's open pattern editor action, on
 * a project created by FactoryWaterApplicationModel. OpenTheEditor waits on Application.Idle for
 * the form to be visible with a handle, then posts the test's work to it with BeginInvoke and
 * closes it afterwards. A ThreadException handler records errors raised on the UI thread and
 * closes any open editor, so Execute can return. One test adds a hydraulic pattern in the tree,
 * fills its curve grid and reads the multipliers from the data set once the editor has closed. The
 * other checks that the operational pattern tab is present when the transient categories are
 * supported.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.ProjectWiseFacade;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Application.Components.Patterns;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;
using Syrofen.Water.Forms.Forms.Components.Patterns;
using Syrofen.Water.Forms.Support.Actions;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The pattern editor opened under Xvfb from WaterActionFactory on a water project (138's
    /// model, through the application model of WaterFactoriesTests that hands out the water
    /// factories): a hydraulic pattern added in its tree, as the tree's toolbar adds one, gets
    /// three made multipliers in its curve grid; closing the editor saves them on the pattern.
    /// </summary>
    public class PatternEditorFormTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-patternform-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        /// <summary>
        /// The factory-providing application model, which the action factory's mocked state hands
        /// out.
        /// </summary>
        private readonly FactoryWaterApplicationModel m_model;

        public PatternEditorFormTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new FactoryWaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Patterns.wtg"));
            // Called once the project exists, before any editor is opened on it.
            PatternEditorFormatters.Add(m_model.ProjectManager.CurrentProject);
        }

        public void Dispose()
        {
            // Closes every form but the main window, such as an editor left open by a failed test,
            // before the project stops. ToArray is needed because closing forms changes OpenForms.
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f != m_window).ToArray())
                form.Close();
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void APatternAddedInTheEditorKeepsItsMultipliersOnClosing()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            ISupportElementManager patterns = project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
            double[] multipliers = { 0.6, 1.4, 1.1 };
            // Stays -1 until the callback stores the new pattern's id; it is read only after the
            // editor has closed.
            int id = -1;
            // Only the hydraulic category is supported, so the tree is expected to have a single
            // root.
            OpenTheEditor(new Hashtable { { PatternCategoryEnum.Hydraulic, null } }, form =>
            {
                PatternTreeViewEditorModel tree = ((PatternEditorFormModel)form.FormModel).PatternTreeViewUserControlModel.PatternTreeViewEditorModel;
                ITreeNodeModel root = Assert.Single(tree.GetRootTreeNodeModels());
                // Adds under the hydraulic root, as the tree's toolbar does; the new node must be
                // that root's only child.
                tree.AddPattern(PatternCategoryEnum.Hydraulic);
                id = ((PatternTreeNodeModelBase)Assert.Single(tree.GetChildTreeNodeModels(root))).ElementID;
                // Selects the new pattern; DoEvents lets the form handle pending messages before
                // the grid's table model is read.
                tree.SetPositionById(id);
                System.Windows.Forms.Application.DoEvents();

                // The multipliers typed into the pattern's curve grid, 3 hours apart.
                CollectionFieldDefinitionControl grid = (CollectionFieldDefinitionControl)form.Controls.Find("collectionFieldDefinitionControlPatterns", true)[0];
                // The grid's table model is used as ElementEditorModelBase for field lookup and as
                // ITableEditorModel for adding rows and moving position.
                ElementEditorModelBase curve = (ElementEditorModelBase)grid.CollectionTableModel;
                for (int i = 0; i < multipliers.Length; i++)
                {
                    // Start times are 3, 6 and 9 for rows 0, 1 and 2.
                    int row = ((ITableEditorModel)curve).AddNew();
                    ((IDomainFieldDefinition)curve.FieldDefinitionNamed("PatternCurve_TimeFromStart")).SetValue(row, 3.0 * (i + 1));
                    ((IDomainFieldDefinition)curve.FieldDefinitionNamed("PatternCurve_Multiplier")).SetValue(row, multipliers[i]);
                }
                // The last row is left (a click back on the first), which ends its edit.
                ((ITableEditorModel)curve).Position = 0;
            });

            // Read after OpenTheEditor returns, so only what the editor saved before or on closing
            // is seen.
            ICollectionFieldListManager stored = (ICollectionFieldListManager)patterns.SupportElementField("PatternCurve").GetValue(id);
            Assert.Equal(multipliers.Length, stored.Count);
            IField multiplier = stored.Field("PatternCurve_Multiplier");
            // Each stored value is rounded to 6 places and the arrays are compared in order, so
            // row order must match the entry order.
            Assert.Equal(multipliers, Enumerable.Range(0, multipliers.Length).Select(i => Math.Round(Convert.ToDouble(multiplier.GetValue(i)), 6)).ToArray());
        }

        /// <summary>
        /// Opened for a product that supports the transient (operational pump, turbine and valve)
        /// patterns, the editor keeps its operational pattern tab.
        /// </summary>
        [Fact]
        public void TheEditorOfTheTransientPatternsKeepsItsOperationalTab()
        {
            // Stays false if the callback never ran, which fails the assertion.
            bool kept = false;
            // Hydraulic plus the three operational categories are passed as keys; the values are
            // null.
            Hashtable supported = new Hashtable { { PatternCategoryEnum.Hydraulic, null }, { PatternCategoryEnum.OperationalPump, null },
                { PatternCategoryEnum.OperationalTurbine, null }, { PatternCategoryEnum.OperationalValve, null } };
            OpenTheEditor(supported, form =>
            {
                // Searches all nested controls. If the tab control is missing, the [0] throws, and
                // OpenTheEditor rethrows that as "The editor failed".
                TabControl operational = (TabControl)form.Controls.Find("tabControlOperationalPatterns", true)[0];
                kept = operational.TabPages.Cast<TabPage>().Any(page => page.Name == "tabPageOperationalPattern");
            });

            Assert.True(kept);
        }

        /// <summary>
        /// Opens the pattern editor from WaterActionFactory for the supported pattern categories
        /// and, once it shows, runs <paramref name="use"/> on it and closes it; a failure in the
        /// editor is thrown here.
        /// </summary>
        private void OpenTheEditor(Hashtable supported, Action<PatternEditorForm> use)
        {
            // Holds the first error from the callback or from the UI thread; a callback error
            // replaces any earlier one.
            Exception failure = null;
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                PatternEditorForm form = System.Windows.Forms.Application.OpenForms.OfType<PatternEditorForm>().FirstOrDefault();
                // IsHandleCreated is required because BeginInvoke needs the form's window handle.
                if (form == null || !form.Visible || !form.IsHandleCreated)
                    return;
                // Unsubscribed before posting, so the callback is queued only once.
                System.Windows.Forms.Application.Idle -= idle;
                // BeginInvoke queues the work on the form's message loop, so it runs after this
                // idle handler has returned.
                form.BeginInvoke(new MethodInvoker(() =>
                {
                    try
                    {
                        use(form);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    finally
                    {
                        // Closed whether or not the callback threw, so Execute can return.
                        form.Close();
                    }
                }));
            };
            System.Windows.Forms.Application.Idle += idle;
            // Windows Forms raises ThreadException for exceptions that escape a UI message
            // handler. Here it keeps the first error and closes every open editor, so a failure
            // cannot leave Execute blocked.
            System.Threading.ThreadExceptionEventHandler error = (s2, e2) =>
            {
                failure = failure ?? e2.Exception;
                foreach (Form f in System.Windows.Forms.Application.OpenForms.OfType<PatternEditorForm>().ToArray())
                    f.BeginInvoke(new MethodInvoker(f.Close));
            };
            System.Windows.Forms.Application.ThreadException += error;
            Mock<Syrofen.Drawing.Control.Support.IQueryGraphicalApplicationState> state = new Mock<Syrofen.Drawing.Control.Support.IQueryGraphicalApplicationState>();
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(m_model);
            // Both handlers are removed in the finally, even if Execute throws, so they do not
            // carry over to later tests.
            try
            {
                new WaterActionFactory(state.Object).GetOpenPatternEditorAction(supported, -1).Execute();
            }
            finally
            {
                System.Windows.Forms.Application.ThreadException -= error;
                System.Windows.Forms.Application.Idle -= idle;
            }
            // The recorded error is kept as the inner exception, so the test reports the original
            // failure.
            if (failure != null)
                throw new Exception("The editor failed", failure);
        }
    }
}
