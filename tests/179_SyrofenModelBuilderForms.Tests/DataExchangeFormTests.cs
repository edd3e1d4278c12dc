/*
 * Drives the model builder's Windows Forms dialogs inside a live storm-sewer application model
 * that is rebuilt for each test in a temp folder of its own. The constructor writes the prototype
 * database, builds the application model around a shown owner window, stubs one action of the
 * drawing's action factory and creates a project. Because ShowDialog blocks, each test first arms
 * WhenShown, which polls Application.OpenForms on a WinForms timer and runs a callback on the
 * dialog once it is visible. Only then does the test open the dialog, and callbacks nest to reach
 * a dialog that another dialog opens. Exceptions from the callbacks and the UI thread are gathered
 * in m_errors, and every dialog test asserts that list is empty. Private fields and protected
 * click handlers are reached through reflection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Moq;
using Syrofen.DesignStandards.Forms.Tests;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.ModelBuilder.Forms.Tests
{
    using Application = System.Windows.Forms.Application;
    using Timer = System.Windows.Forms.Timer;
    using Form = System.Windows.Forms.Form;

    /// <summary>
    /// The model builder window on a storm-sewer project (139), opened as 141's ModelBuilderAction
    /// opens it, under X (Xvfb). The test application plays the product (204), whose application
    /// model is the session's, which the window's form model (a PreInitializedSyrofenFormModel) takes.
    /// When SYROFEN_SCREENSHOTS names a folder, the window is captured there (ImageMagick's import).
    /// </summary>
    public class DataExchangeFormTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID gives each test instance a folder of its own, which holds the prototype,
        /// the project and any shapefiles.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "179-modelbuilder-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This window is the owner passed to the application model; WhenShown leaves it out when
        /// looking for a dialog.
        /// </summary>
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Storm sewer" };
        private readonly StormSewerApplicationModel m_model;
        /// <summary>
        /// Filled both by RecordError and by the catch in WhenShown; the tests read it only after
        /// their dialog has returned.
        /// </summary>
        private readonly List<Exception> m_errors = new List<Exception>();

        public DataExchangeFormTests()
        {
            Directory.CreateDirectory(m_directory);
            // With a handler attached, an exception thrown in a UI event goes to m_errors instead
            // of the default error dialog; the handler is detached again in Dispose.
            Application.ThreadException += RecordError;
            // The connection type is set before the application model is built below.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            // The prototype database is written into the folder under its expected name, before
            // the model and the project are created.
            StormSewerDatabaseFile.WritePrototype(Path.Combine(m_directory, StormSewerDatabaseFile.PrototypeName));
            m_model = new StormSewerApplicationModel(m_directory, m_window);
            // The assert is reverted in a finally block, so it is undone even if reading
            // LicensedFeatureSet throws.
            TestUnitPermission.Assert();
            try
            {
                // The value is discarded; the property is only read.
                _ = m_model.LicensedFeatureSet;
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
            // The drawing window's action factory, as its UI model (141) sets it; nothing is selected in the drawing.
            Mock<ActionFactory> actions = new Mock<ActionFactory>(null) { CallBase = true };
            // CallBase keeps the factory's real behaviour for everything else; only the
            // find-selected-elements action is replaced, by a mock action.
            actions.Setup(a => a.GetFindSelectedDrawingElementsAction(It.IsAny<object>())).Returns(new Mock<ActionBase<ElementIdentifier[], IQueryApplicationState>>("FindSelectedDrawingElementsAction", null).Object);
            m_model.SetActionFactory(actions.Object);
            // The owner window is shown before the project is created and before any dialog is
            // given it as owner.
            m_window.Show();
            // The project file is placed inside the temp folder, so Dispose removes it along with
            // everything else.
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Drains.stsw"));
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            Application.ThreadException -= RecordError;
            try
            {
                Directory.Delete(m_directory, true);
            }
            catch (IOException)
            {
            }
        }

        [Fact]
        public void TheWindowShowsItsConnectionsAndNewStartsTheWizardOnItsDataSourcePage()
        {
            // These values are set inside the callbacks and asserted after ShowDialog returns; if
            // a callback never runs, null and -1 make the assertions fail.
            string firstPage = null;
            int columns = -1;
            // Armed before ShowDialog, because ShowDialog blocks until the form closes.
            WhenShown<DataExchangeForm>(form =>
            {
                ListView connections = (ListView)form.Controls.Find("m_listViewConnections", true).Single();
                columns = connections.Columns.Count;
                Screenshot("model-builder");
                // The nested watcher is armed before New is clicked, so its timer is already
                // running when the wizard opens modally.
                WhenShown<ModelBuilderWizardForm>(wizard =>
                {
                    // The visible control whose type name starts with HmExternalDatabasePage, or
                    // null when there is none.
                    firstPage = Descendants(wizard).FirstOrDefault(c => c.Visible && c.GetType().Name.StartsWith("HmExternalDatabasePage"))?.GetType().Name;
                    Screenshot("model-builder-wizard");
                });
                // The tool strip's click on its New button (Mono's PerformClick raises no ItemClicked).
                ToolStrip tools = (ToolStrip)form.Controls.Find("m_toolStrip", true).Single();
                // The New button is found by its Tag; Single fails unless exactly one item carries
                // "New".
                ToolStripItem newButton = tools.Items.Cast<ToolStripItem>().Single(i => "New".Equals(i.Tag));
                // The protected OnItemClicked is invoked through reflection. The wizard it opens
                // blocks here until the nested callback closes it.
                typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tools, new object[] { new ToolStripItemClickedEventArgs(newButton) });
            });
            // As the action calls it: no ArcGIS helper, polygons as a data target, no manual DLL loading.
            using (DataExchangeForm form = new DataExchangeForm())
            {
                // Returns once the outer callback, or WhenShown's close, has shut the form.
                form.ShowDialog(m_model.UserInterface.OwnerWindow, m_model.ProjectManager.CurrentProject, null, true, false);
            }
            Assert.Empty(m_errors);
            Assert.True(columns > 0);
            Assert.Equal("HmExternalDatabasePage1", firstPage);
        }

        /// <summary>
        /// The wizard's first page shows its texts from 179's string table, not their keys.
        /// </summary>
        [Fact]
        public void TheWizardsFirstPageShowsItsTextsRatherThanTheirKeys()
        {
            string caption = null;
            string[] labels = null;
            WhenShown<DataExchangeForm>(form =>
            {
                WhenShown<ModelBuilderWizardForm>(wizard =>
                {
                    caption = wizard.Text;
                    // Only the visible labels' texts are collected, across every nested control of
                    // the wizard.
                    labels = Descendants(wizard).OfType<Label>().Where(l => l.Visible).Select(l => l.Text).ToArray();
                });
                ToolStrip tools = (ToolStrip)form.Controls.Find("m_toolStrip", true).Single();
                ToolStripItem newButton = tools.Items.Cast<ToolStripItem>().Single(i => "New".Equals(i.Tag));
                typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tools, new object[] { new ToolStripItemClickedEventArgs(newButton) });
            });
            using (DataExchangeForm form = new DataExchangeForm())
            {
                form.ShowDialog(m_model.UserInterface.OwnerWindow, m_model.ProjectManager.CurrentProject, null, true, false);
            }
            Assert.Empty(m_errors);
            Assert.StartsWith("Model Builder Wizard - ", caption);
            Assert.Contains("Data source", labels);
            // A resource key showing in place of its text would fail this check.
            Assert.DoesNotContain("MBDataSourceTitle", labels);
        }

        /// <summary>
        /// The wizard walked to its last page: on the data source page a shapefile of manholes is chosen
        /// (as the browse button leaves it in the connection) and its table ticked; the table is mapped
        /// to manholes keyed by LABEL on the field mapping page; Next leads through every page to the
        /// last one (create the model now), which is looked at once.
        /// </summary>
        [Fact]
        public void TheWizardWalksFromItsDataSourcePageToItsLastPage()
        {
            Syrofen.Shapefile.ShapefileDataSourceWriter writer = new Syrofen.Shapefile.ShapefileDataSourceWriter();
            writer.CreateDataFile(Path.Combine(m_directory, "manholes.shp"), new[] { new Syrofen.Shapefile.DBFFieldInfo("LABEL", Syrofen.Shapefile.DBFFieldType.Text) { FieldLength = 20 } }, true, Syrofen.Shapefile.ShapeType.Point);
            writer.AddRecordBegin();
            writer.WriteFieldData("MH-1", "LABEL");
            writer.WritePointGeometry(new GeometryPoint(5, 5));
            writer.AddRecordEnd();
            writer.Close();

            // pages holds the type name of each page in the order the pages are visited; blank
            // holds "Page.Control" names for visible controls that show no text.
            List<string> pages = new List<string>();
            List<string> blank = new List<string>();
            bool finishEnabled = false;
            WhenShown<DataExchangeForm>(form =>
            {
                WhenShown<ModelBuilderWizardForm>(wizard =>
                {
                    // Both buttons are private fields of the SyrofenWizardForm base class, so they
                    // are read through reflection on that type.
                    Button next = (Button)typeof(SyrofenWizardForm).GetField("m_buttonNext", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard);
                    Button finish = (Button)typeof(SyrofenWizardForm).GetField("m_buttonFinish", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard);
                    HmExternalDatabasePage1 first = Descendants(wizard).OfType<HmExternalDatabasePage1>().Single();
                    // The page's private link is set the way the browse button leaves it:
                    // shapefile type, folder and dataset name.
                    IExternalDatabaseLink link = (IExternalDatabaseLink)typeof(HmExternalDatabasePage1).GetField("m_externalDatabaseLink", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(first);
                    link.ExternalDatabaseType = HmExternalDatabaseType.AvailableExternalDatabaseTypes(null).Cast<IExternalDatabaseType>()
                        .Single(t => t.ID == HmEnumExternalDatabaseTypes.ArcGISGeodatabaseShapefiles);
                    link.ExternalDataSource = m_directory;
                    link.ArcGisDatasetName = "manholes.shp";
                    // The table list is refreshed from the link so that the shapefile's table
                    // appears, and its first row is then ticked.
                    first.m_listViewTableLinks_Update();
                    ((ListView)first.Controls.Find("m_listViewTableLinks", true).Single()).Items[0].Checked = true;
                    // At most 10 clicks. The loop stops early when Next is disabled or hidden, or
                    // when a click leaves the page unchanged; the seven expected pages need six
                    // clicks.
                    for (int i = 0; i < 10 && next.Enabled && next.Visible; i++)
                    {
                        pages.Add(wizard.ActivePage.WizardPageControl.GetType().Name);
                        LookAtPage(wizard, pages, blank);
                        // On the field-mapping page, each selected table is mapped to manholes
                        // keyed by LABEL before Next is clicked.
                        if (wizard.ActivePage.WizardPageControl is HmExternalDatabasePage3)
                        {
                            foreach (IExternalTableLink table in link.ExternalTableLinksSelected)
                            {
                                table.ElementType = (int)DomainElementType.ManholeElementManager;
                                table.TableDataType = TableDataType.DomainElement;
                                table.KeyField = "LABEL";
                            }
                        }
                        int index = wizard.ActivePageIndex;
                        next.PerformClick();
                        // Pending messages are pumped so the page change is handled before the
                        // index is compared.
                        Application.DoEvents();
                        // An unchanged index means Next did not advance, so the loop stops rather
                        // than clicking the same page again.
                        if (wizard.ActivePageIndex == index)
                        {
                            break;
                        }
                    }
                    // The loop records a page only before leaving it, so the page that ends the
                    // walk is recorded here.
                    pages.Add(wizard.ActivePage.WizardPageControl.GetType().Name);
                    LookAtPage(wizard, pages, blank);
                    finishEnabled = finish.Enabled;
                });
                ToolStrip tools = (ToolStrip)form.Controls.Find("m_toolStrip", true).Single();
                ToolStripItem newButton = tools.Items.Cast<ToolStripItem>().Single(i => "New".Equals(i.Tag));
                typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tools, new object[] { new ToolStripItemClickedEventArgs(newButton) });
            });
            using (DataExchangeForm form = new DataExchangeForm())
            {
                form.ShowDialog(m_model.UserInterface.OwnerWindow, m_model.ProjectManager.CurrentProject, null, true, false);
            }
            Assert.Empty(m_errors);
            Assert.Equal("HmExternalDatabasePage4", pages.Last());
            // Both the order and the full set of pages are checked, not only the last one.
            Assert.Equal(new[] { "HmExternalDatabasePage1", "HmExternalDatabasePage2", "HmExternalDatabasePage2a", "HmExternalDatabasePage2b", "HmExternalDatabasePage3", "HmExternalDatabasePage3b", "HmExternalDatabasePage4" }, pages);
            Assert.True(finishEnabled);
            // Each page's labels, check boxes and option buttons show their texts (their .resx's layout).
            Assert.Empty(blank);
        }

        /// <summary>
        /// Looks at the wizard's page once (a capture when SYROFEN_SCREENSHOTS is set) and notes each
        /// visible label (other than a picture panel), check box or option button that shows no text.
        /// </summary>
        private static void LookAtPage(ModelBuilderWizardForm wizard, List<string> pages, List<string> blank)
        {
            Control page = (Control)wizard.ActivePage.WizardPageControl;
            // Pending messages are pumped so the page is laid out before the capture and the text
            // check.
            Application.DoEvents();
            // pages.Count is part of the capture name, so the images sort in the order the pages
            // were visited.
            Screenshot("model-builder-wizard-" + pages.Count + "-" + page.GetType().Name);
            // Because && binds tighter than ||, the image and border tests apply only to labels;
            // visibility and empty text then apply to labels, check boxes and option buttons
            // alike.
            blank.AddRange(Descendants(page).Where(c => (c is Label && ((Label)c).Image == null && ((Label)c).BorderStyle == BorderStyle.None || c is CheckBox || c is RadioButton) && c.Visible && string.IsNullOrEmpty(c.Text))
                .Select(c => page.GetType().Name + "." + c.Name));
        }

        /// <summary>
        /// On the data source page the table list's Duplicate tool button (told apart by the image
        /// index its .resx gives it) puts a copy of the selected table after it.
        /// </summary>
        [Fact]
        public void TheDataSourcePagesDuplicateButtonCopiesTheSelectedTable()
        {
            Syrofen.Shapefile.ShapefileDataSourceWriter writer = new Syrofen.Shapefile.ShapefileDataSourceWriter();
            writer.CreateDataFile(Path.Combine(m_directory, "manholes.shp"), new[] { new Syrofen.Shapefile.DBFFieldInfo("LABEL", Syrofen.Shapefile.DBFFieldType.Text) { FieldLength = 20 } }, true, Syrofen.Shapefile.ShapeType.Point);
            writer.AddRecordBegin();
            writer.WriteFieldData("MH-1", "LABEL");
            writer.WritePointGeometry(new GeometryPoint(5, 5));
            writer.AddRecordEnd();
            writer.Close();

            // Both start at -1, so a callback that never runs fails the assertions.
            int before = -1, after = -1;
            WhenShown<DataExchangeForm>(form =>
            {
                WhenShown<ModelBuilderWizardForm>(wizard =>
                {
                    HmExternalDatabasePage1 first = Descendants(wizard).OfType<HmExternalDatabasePage1>().Single();
                    IExternalDatabaseLink link = (IExternalDatabaseLink)typeof(HmExternalDatabasePage1).GetField("m_externalDatabaseLink", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(first);
                    link.ExternalDatabaseType = HmExternalDatabaseType.AvailableExternalDatabaseTypes(null).Cast<IExternalDatabaseType>()
                        .Single(t => t.ID == HmEnumExternalDatabaseTypes.ArcGISGeodatabaseShapefiles);
                    link.ExternalDataSource = m_directory;
                    link.ArcGisDatasetName = "manholes.shp";
                    first.m_listViewTableLinks_Update();
                    ListView tables = (ListView)first.Controls.Find("m_listViewTableLinks", true).Single();
                    // The first table is selected and messages are pumped, so the page's selection
                    // handling has run before Duplicate is clicked.
                    tables.Items[0].Selected = true;
                    Application.DoEvents();
                    before = tables.Items.Count;
                    ToolBar tools = (ToolBar)first.Controls.Find("m_toolBar", true).Single();
                    // The button comes from a private field and the ToolBar's protected
                    // OnButtonClick is invoked directly, as a click on it would do.
                    ToolBarButton duplicate = (ToolBarButton)typeof(HmExternalDatabasePage1).GetField("m_toolBarButtonDuplicate", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(first);
                    typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tools, new object[] { new ToolBarButtonClickEventArgs(duplicate) });
                    // Read right after the click; the table count should go from 1 to 2.
                    after = tables.Items.Count;
                });
                ToolStrip toolStrip = (ToolStrip)form.Controls.Find("m_toolStrip", true).Single();
                ToolStripItem newButton = toolStrip.Items.Cast<ToolStripItem>().Single(i => "New".Equals(i.Tag));
                typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(toolStrip, new object[] { new ToolStripItemClickedEventArgs(newButton) });
            });
            using (DataExchangeForm form = new DataExchangeForm())
            {
                form.ShowDialog(m_model.UserInterface.OwnerWindow, m_model.ProjectManager.CurrentProject, null, true, false);
            }
            Assert.Empty(m_errors);
            Assert.Equal(1, before);
            Assert.Equal(2, after);
        }

        /// <summary>
        /// The customer extended-data setup (as 141's customer table action opens it) reads the setup
        /// stored in the project: a shapefile of customer meters, its table and key field; OK accepts it.
        /// </summary>
        [Fact]
        public void TheCustomerDataSetupOpensOnItsStoredTableAndOKAcceptsIt()
        {
            Syrofen.Shapefile.ShapefileDataSourceWriter writer = new Syrofen.Shapefile.ShapefileDataSourceWriter();
            writer.CreateDataFile(Path.Combine(m_directory, "meters.shp"), new[] { new Syrofen.Shapefile.DBFFieldInfo("ACCOUNT", Syrofen.Shapefile.DBFFieldType.Text) { FieldLength = 20 } }, true, Syrofen.Shapefile.ShapeType.Point);
            writer.AddRecordBegin();
            writer.WriteFieldData("A-100", "ACCOUNT");
            writer.WritePointGeometry(new GeometryPoint(5, 5));
            writer.AddRecordEnd();
            writer.Close();

            // The setup is stored in the settings of the current project's lead file, where the
            // form reads it.
            CustomerExtSetupManager setup = ((DomainSettingsFile)((ProjectBase)m_model.ProjectManager.CurrentProject).LeadProjectFile).CustomerExtSetupManager;
            // After Add, ElementAt(0) is the new element because the project is newly created and
            // holds no setup elements before it.
            setup.Add();
            CustomerExtSetupElement stored = (CustomerExtSetupElement)setup.ElementAt(0);
            stored.DatabaseTypeID = (int)HmEnumExternalDatabaseTypes.ArcGISGeodatabaseShapefiles;
            stored.ExternalDatasource = m_directory;
            stored.ArcGisDatasetName = "meters.shp";
            stored.SelectedTableLabel = "meters";
            stored.KeyField = "ACCOUNT";

            string table = null;
            object keyField = null;
            // The table and key field are read as the form shows them, and OK is then clicked.
            WhenShown<CustomerExtSetupForm>(form =>
            {
                table = ((ComboBox)form.Controls.Find("comboBoxTable", true).Single()).Text;
                keyField = ((ComboBox)form.Controls.Find("comboBoxKeyField", true).Single()).SelectedItem;
                ((Button)form.Controls.Find("buttonOK", true).Single()).PerformClick();
            });
            CustomerExtSetupForm setupForm = new CustomerExtSetupForm(m_model.ProjectManager, null, null, false);
            // Blocks until the callback has clicked OK; the result is asserted true below.
            bool accepted = setupForm.ShowSetupDialog();

            Assert.Empty(m_errors);
            Assert.Contains("meters", table);
            Assert.Equal("ACCOUNT", keyField);
            Assert.True(accepted);
        }

        /// <summary>
        /// The selection set picker (as the window's sync by selection opens it) on a project
        /// without selection sets.
        /// </summary>
        [Fact]
        public void TheSelectionSetPickerOpensOnAProjectWithoutSelectionSets()
        {
            SelectionSetPickerFormModel picker = new SelectionSetPickerFormModel("SelectionSetPickerFormModel", m_model);
            using (SelectionSetPickerForm form = new SelectionSetPickerForm(picker))
            {
                // A project without selection sets gives null as the current selection set.
                Assert.Null(picker.GetCurrentSelectionSet());
            }
        }

        /// <summary>
        /// Runs act on the first visible form of type T once it appears (a modal dialog keeps the
        /// message loop running); the form is closed afterwards if act left it open.
        /// </summary>
        private void WhenShown<T>(Action<T> act) where T : Form
        {
            // The timer polls every 200 ms and gives up after 150 empty ticks, about 30 s; if it
            // does, act never runs and the caller's initial values fail its assertions.
            Timer timer = new Timer { Interval = 200 };
            int ticks = 0;
            timer.Tick += (s, a) =>
            {
                // The first visible form of type T other than the owner window.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f != m_window);
                if (form == null)
                {
                    if (++ticks > 150)
                        timer.Stop();
                    return;
                }
                // The timer is stopped and disposed before act runs. A modal dialog opened inside
                // act keeps a message loop going, and a live timer would run this handler again.
                timer.Stop();
                timer.Dispose();
                // Messages are pumped once more so the form finishes showing before act inspects
                // it.
                Application.DoEvents();
                try
                {
                    act(form);
                }
                catch (Exception e)
                {
                    // Exceptions are recorded rather than thrown, since the test thread is itself
                    // inside ShowDialog; each dialog test then asserts that m_errors is empty.
                    m_errors.Add(e);
                }
                // Closing a form that is still visible lets the ShowDialog waiting on it return.
                if (form.Visible)
                    form.Close();
            };
            timer.Start();
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            // A pre-order, depth-first walk in which each child comes before its own descendants;
            // the parent itself is not included.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        private void RecordError(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            m_errors.Add(e.Exception);
        }

        /// <summary>
        /// Does nothing unless SYROFEN_SCREENSHOTS is set. Otherwise it pumps messages for about
        /// 300 ms (ten pumps with 30 ms sleeps) and then captures the whole X screen to name.png in
        /// that folder with ImageMagick's import, waiting at most 20 s.
        /// </summary>
        private static void Screenshot(string name)
        {
            string folder = Environment.GetEnvironmentVariable("SYROFEN_SCREENSHOTS");
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(30);
            }
            using (Process process = Process.Start(new ProcessStartInfo("import", "-window root \"" + Path.Combine(folder, name + ".png") + "\"") { UseShellExecute = false }))
            {
                process.WaitForExit(20000);
            }
        }
    }
}
