/*
 * Exercises the product's hydrograph editor against a real storm-sewer model created in a fresh
 * SQLite file under a per-test temporary folder. NewModel builds that model and keeps its data
 * source in a field, so Dispose can close it before deleting the folder. NewApplication wraps the
 * model in a mocked application whose project, event channels, undo manager and formatters are
 * what the editor, its form model and its list read. ProductFormatters supplies the product's own
 * formatters by reflection. The first test drives the real modal dialog from a Windows Forms
 * timer, the second imports from a made database file, and the third builds the list model
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.LicensingFacade;
using Syrofen.StormSewerProduct.Application.Components.Hydrology;
using Syrofen.StormSewerProduct.Forms.Components.Hydrology;
using Syrofen.StormSewerProduct.Library;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The hydrograph editor as the product opens it (StormSewerProductActionFactory's
    // GetOpenHydrographEditorAction, the action the estimated-storage table's "edit hydrographs"
    // choice runs), over a storm-sewer model (139) that holds one made hydrograph: the dialog lists
    // the hydrograph, shows its flows in its table, and a flow typed into the table is stored in the
    // model when the dialog closes.
    public class HydrographEditorTests : IDisposable
    {
        /// <summary>
        /// A random name under the temporary path keeps repeated or parallel runs from sharing a
        /// model file.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "204hy_" + Path.GetRandomFileName());
        private StormSewerDataSource m_source;

        public HydrographEditorTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        /// <summary>
        /// The source is closed before the folder is deleted, so the delete does not meet the open
        /// model file. An IOException from the delete is ignored so cleanup cannot fail the test.
        /// </summary>
        public void Dispose()
        {
            if (m_source != null && m_source.IsOpen())
                m_source.Close();
            try { Directory.Delete(m_directory, true); } catch (IOException) { }
        }

        [Fact]
        public void TheEditorOpensOnAMadeHydrographAndStoresAnEditedFlow()
        {
            IDomainDataSet dataSet = NewModel();
            ISupportElementManager hydrographs = dataSet.SupportElementManager(113);
            // A start of 0, an increment of 3600 and an end of 7200 give three time steps (0, 3600
            // and 7200), which matches the three flows added below.
            int hydrograph = hydrographs.Add();
            ((IEditField)hydrographs.ModelingElementField("Label")).SetValue(hydrograph, "Made hydrograph");
            ((IEditField)hydrographs.SupportElementField("Hydrographs_StartTime")).SetValue(hydrograph, 0.0);
            ((IEditField)hydrographs.SupportElementField("Hydrographs_Increment")).SetValue(hydrograph, 3600.0);
            ((IEditField)hydrographs.SupportElementField("Hydrographs_EndTime")).SetValue(hydrograph, 7200.0);
            IField collection = hydrographs.SupportElementField("HydrographCollection");
            // Three rows with flows 0, 5 and 0 are appended. The collection is then set back on
            // the hydrograph so the model holds them before the editor opens.
            ICollectionFieldListManager flows = (ICollectionFieldListManager)collection.GetValue(hydrograph);
            foreach (double flow in new[] { 0.0, 5.0, 0.0 })
            {
                int row = flows.Add();
                ((IEditField)flows.Field("HydrographCollection_Flow")).SetValue(row, flow);
            }
            ((IEditField)collection).SetValue(hydrograph, flows);

            // Passing true gives the application the product's own description rather than the
            // folder-only mock.
            IDomainApplicationModel application = NewApplication(dataSet, true);
            // The action factory finds the application through this state. Both generic queries
            // return the same mocked model.
            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(application);
            state.Setup(s => s.QueryApplicationModel<IDomainApplicationModel>()).Returns(application);
            StormSewerProductActionFactory factory = new StormSewerProductActionFactory(state.Object);

            List<string> listed = new List<string>();
            // The value -1 means the timer never reached the table, so a dialog that never shows
            // fails the row-count check.
            int shownRows = -1;
            // Exceptions inside the Tick handler are stored here instead of being thrown. Thrown
            // from the handler, they would surface in the dialog's message loop rather than in the
            // test.
            Exception failure = null;
            // A Windows Forms timer ticks on the UI thread, inside the modal dialog's message
            // loop. It can therefore inspect and close the form while Execute is still blocked
            // showing it. It polls every 200 ms until a visible editor form exists.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                HydrographEditorForm form = System.Windows.Forms.Application.OpenForms.OfType<HydrographEditorForm>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                // The timer is stopped first so that no later tick acts on the same form while it
                // closes.
                timer.Stop();
                try
                {
                    // Collects the text of every list view item in the form, however deeply the
                    // list view is nested among the controls.
                    listed.AddRange(Descendants(form).OfType<ListView>().SelectMany(l => l.Items.Cast<ListViewItem>()).Select(i => i.Text));
                    CollectionFieldDefinitionControl table = Descendants(form).OfType<CollectionFieldDefinitionControl>().Single();
                    shownRows = table.CollectionTableModel.Count;
                    // The flow column is the table's last editable column; the second flow becomes 7.5.
                    int column = Enumerable.Range(0, table.CollectionTableModel.ColumnDefinitions.Count)
                        .Last(c => !((ColumnDefinition)table.CollectionTableModel.ColumnDefinitions[c]).ColumnReadOnly);
                    // Row 1 is the second of the three flows (5.0). Writing the grid cell's Value
                    // makes the edit, and closing the form commits it to the model.
                    table.FlexGridControl.Grid.Rows[1].Cells[column].Value = 7.5;
                }
                catch (Exception e)
                {
                    failure = e;
                }
                // The form is closed even after a failure, so the modal Execute call returns and
                // the test does not hang.
                form.Close();
            };
            timer.Start();
            // What the form's handlers throw while it is shown (its load, its commit on closing) comes here.
            List<Exception> thrown = new List<Exception>();
            // The handler is detached in the finally block so that later tests do not keep adding
            // to this list.
            System.Threading.ThreadExceptionEventHandler onThrown = (sender, e) => thrown.Add(e.Exception);
            System.Windows.Forms.Application.ThreadException += onThrown;
            try
            {
                // This call blocks until the dialog closes; meanwhile the timer's tick does the
                // work on the dialog.
                factory.GetOpenHydrographEditorAction().Execute();
            }
            finally
            {
                System.Windows.Forms.Application.ThreadException -= onThrown;
            }
            timer.Dispose();

            Assert.Null(failure);
            Assert.Empty(thrown);
            Assert.Contains(listed, text => text.Contains("Made hydrograph"));
            Assert.Equal(3, shownRows);
            ICollectionFieldListManager stored = (ICollectionFieldListManager)collection.GetValue(hydrograph);
            IField storedFlow = stored.Field("HydrographCollection_Flow");
            Assert.Equal(7.5, Convert.ToDouble(storedFlow.GetValue(1)), 6);
        }

        // The editor's import (its Import button runs the form model's IsValidFile, then
        // ImportHydrographs): a made pond model file (a Jet database) with one hydrograph of three
        // flows at a 600 s increment, and one other element, becomes one hydrograph of the model.
        [Fact]
        public void TheEditorImportsTheHydrographsOfAMadePondFile()
        {
            IDomainDataSet dataSet = NewModel();
            string file = Path.Combine(m_directory, "pond.ppw");
            using (DaoDatabase db = new DaoDatabase())
            {
                // The made file has three tables: elements with an id, a type and a label;
                // hydrograph headers keyed by the same id; and flow rows keyed by hydrograph id,
                // in insertion order.
                db.CreateDatabase(file, CultureInfo.InvariantCulture);
                db.Execute("CREATE TABLE HMIModelingElement (ElementID LONG PRIMARY KEY, ElementType LONG, Label TEXT(50))");
                db.Execute("CREATE TABLE HMIHydrograph (HydrographID LONG PRIMARY KEY, BeginTime DOUBLE, Increment DOUBLE, StopTime DOUBLE)");
                db.Execute("CREATE TABLE HMIHydrographFlow (HydrographID LONG, Flow DOUBLE)");
                // Element 7 has a header row and flow rows under its id. Element 8 has neither,
                // and the single-hydrograph assertion below requires that it is not imported.
                db.Execute("INSERT INTO HMIModelingElement (ElementID, ElementType, Label) VALUES (7, 32, 'Pond inflow')");
                db.Execute("INSERT INTO HMIModelingElement (ElementID, ElementType, Label) VALUES (8, 16, 'A pattern')");
                // A begin time of 0, an increment of 600 and a stop time of 1200 give three steps,
                // matching the three flows 1.5, 4 and 2.25.
                db.Execute("INSERT INTO HMIHydrograph (HydrographID, BeginTime, Increment, StopTime) VALUES (7, 0, 600, 1200)");
                foreach (string flow in new[] { "1.5", "4", "2.25" })
                    db.Execute("INSERT INTO HMIHydrographFlow (HydrographID, Flow) VALUES (7, " + flow + ")");
                db.Close();
            }

            // Passing false gives the application the mocked description whose temporary folder is
            // the test folder, which the import uses for its copy of the file. The form model is
            // disposed once the import returns.
            using (HydrographEditorFormModel formModel = new HydrographEditorFormModel(NewApplication(dataSet, false)))
            {
                Assert.True(formModel.IsValidFile(file));
                formModel.ImportHydrographs(file, new NullProgressIndicator());
            }

            ISupportElementManager hydrographs = dataSet.SupportElementManager(113);
            // Assert.Single fails if the other element was also brought in as a hydrograph.
            int hydrograph = Assert.Single(hydrographs.ElementIDs().Cast<int>());
            Assert.Equal("Pond inflow", hydrographs.ModelingElementField("Label").GetValue(hydrograph));
            Assert.Equal(600.0, Convert.ToDouble(hydrographs.SupportElementField("Hydrographs_Increment").GetValue(hydrograph)), 6);
            ICollectionFieldListManager flows = (ICollectionFieldListManager)hydrographs.SupportElementField("HydrographCollection").GetValue(hydrograph);
            Assert.Equal(3, flows.Count);
            // The second row holding 4 shows that the flows kept their order.
            Assert.Equal(4.0, Convert.ToDouble(flows.Field("HydrographCollection_Flow").GetValue(1)), 6);
        }

        // The hydrograph list's report (HydrographListViewEditorModel.NewReportGenerator) for a
        // hydrograph other than the list's current one is titled with that hydrograph's label.
        [Fact]
        public void TheReportOfAHydrographThatIsNotTheCurrentOneIsTitledWithItsLabel()
        {
            IDomainDataSet dataSet = NewModel();
            ISupportElementManager hydrographs = dataSet.SupportElementManager(113);
            int[] ids = new int[2];
            string[] labels = { "First hydrograph", "Second hydrograph" };
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = hydrographs.Add();
                ((IEditField)hydrographs.ModelingElementField("Label")).SetValue(ids[i], labels[i]);
                ((IEditField)hydrographs.SupportElementField("Hydrographs_Tag")).SetValue(ids[i], "T" + i);
            }
            IDomainApplicationModel application = NewApplication(dataSet, true);
            Syrofen.StormSewerProduct.EditorModel.Components.Hydrology.HydrographListViewEditorModel list =
                new Syrofen.StormSewerProduct.EditorModel.Components.Hydrology.HydrographListViewEditorModel(hydrographs,
                    application.ProjectManager.CurrentProject.NumericPresentationManager, application.SupportElementEventChannel, new UndoManager(10), application);
            // Position 0 makes the first hydrograph the current one, so the report requested next
            // is for a hydrograph that is not current.
            list.Position = 0;
            Assert.Equal(ids[0], list.ElementId);

            string title = list.NewReportGenerator(ids[1]).Label;

            // The title must carry the requested hydrograph's label and must not carry the current
            // one's.
            Assert.Contains(labels[1], title);
            Assert.DoesNotContain(labels[0], title);
        }

        /// <summary>
        /// The application over a project of the model: with the storm product's own application
        /// description (as the program's start makes it) or with one whose user folders are the
        /// test's folder (the import copies the file to the user's temporary folder).
        /// </summary>
        private IDomainApplicationModel NewApplication(IDomainDataSet dataSet, bool productDescription)
        {
            // With DefaultValue.Mock, any member that is not set up returns a further mock instead
            // of null. This lets the editor read properties the test does not configure.
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel> { DefaultValue = DefaultValue.Mock };
            Mock<IProjectManager> projects = new Mock<IProjectManager> { DefaultValue = DefaultValue.Mock };
            Mock<IDomainProject> project = new Mock<IDomainProject> { DefaultValue = DefaultValue.Mock };
            project.Setup(p => p.DomainDataSet).Returns(dataSet);
            project.Setup(p => p.ProjectManager).Returns(projects.Object);
            project.Setup(p => p.NumericPresentationManager).Returns(NumericPresentationManager.Initialized(ProductFormatters()));
            project.Setup(p => p.UndoManager).Returns(new UndoManager(10));
            projects.Setup(p => p.CurrentProject).Returns(project.Object);
            projects.Setup(p => p.ApplicationModel).Returns(application.Object);
            application.Setup(a => a.ProjectManager).Returns(projects.Object);
            application.Setup(a => a.SupportElementEventChannel).Returns(new SupportElementEventChannel());
            application.Setup(a => a.DomainElementEventChannel).Returns(new DomainElementEventChannel());
            application.Setup(a => a.ScenarioEventChannel).Returns(new ScenarioEventChannel());
            application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());
            // This description points both the user settings folder and the temporary folder at
            // the test folder, so Dispose removes anything written there.
            Mock<IApplicationDescription> description = new Mock<IApplicationDescription> { DefaultValue = DefaultValue.Mock };
            description.Setup(d => d.LocalUserSettingsDirectory).Returns(m_directory);
            description.Setup(d => d.LocalUserTemporaryDirectory).Returns(m_directory);
            if (productDescription)
                application.Setup(a => a.Description).Returns(ProductizationLibrary.NewStormCADApplicationDescription(new Version(10, 0), LicensePlatformType.Standalone, ""));
            else
                application.Setup(a => a.Description).Returns(description.Object);
            application.Setup(a => a.StorageWriteContext).Returns(new Syrofen.Support.Storage.StorageWriteContext(0, new Version(1, 0, 0, 0), string.Empty));
            return application.Object;
        }

        /// <summary>
        /// The numeric formatters a storm product project registers (StormSewerProductProject's
        /// DefaultFormatters), read from a project object that is not opened.
        /// </summary>
        private static System.Collections.IList ProductFormatters()
        {
            // GetUninitializedObject creates the project without running any constructor, so
            // nothing is opened. The non-public DefaultFormatters property is then read by
            // reflection, which works only while that property needs no state a constructor would
            // set.
            object project = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Syrofen.StormSewerProduct.Application.StormSewerProductProject));
            return (System.Collections.IList)typeof(Syrofen.StormSewerProduct.Application.StormSewerProductProject)
                .GetProperty("DefaultFormatters", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(project, null);
        }

        /// <summary>
        /// Yields controls depth first, each parent before its children, so controls nested inside
        /// panels and other containers are found too.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }

        private IDomainDataSet NewModel()
        {
            // The connection type is set before the source is created, so the model is made as a
            // SQLite file at the path below.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_source = new StormSewerDataSource();
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            // The file is created and opened, then the storm-sewer dataset type is added inside a
            // schema edit before the dataset is returned.
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            return m_source.StormSewerDomainDataSet;
        }
    }
}
