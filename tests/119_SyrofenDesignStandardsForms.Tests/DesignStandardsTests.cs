/*
 * Drives the design standards editor and its message views end to end. It works on a temporary
 * SQLite storm-sewer project with three conduits of 0.3, 0.6 and 1.5 m diameter. Each editor test
 * first queues its dialog work with WhenShown and then executes the action that shows the editor.
 * The editor is modal, so its message loop fires the timer, and the callback fills grid rows
 * through Set, runs Compute and presses OK. The asserts then read the project's messages manager
 * or a messages view built by ShowMessagesView. Exceptions from Windows Forms handlers and from
 * callbacks collect in m_errors, which the tests that open forms assert empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.DesignStandards.Calculations;
using Syrofen.DesignStandards.Forms.Application;
using Syrofen.DesignStandards.Forms.EditorModel;
using Syrofen.DesignStandards.Forms.Form;
using Syrofen.DesignStandards.Forms.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Support.Actions.Tools;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.DesignStandards.Forms.Tests
{
    using Application = System.Windows.Forms.Application;
    using Timer = System.Windows.Forms.Timer;
    using Form = System.Windows.Forms.Form;

    /// <summary>
    /// Design standards on a storm-sewer model (139) with three conduits, under X (Xvfb). Conduit
    /// velocity is a result of the GVF engine, which the standards do not offer (the editor lists an
    /// element type's input fields, and 118's DesignStandardLibrary resolves only the gravity-derived
    /// engine's length, rise and slope), so the standards limit the conduits'
    /// diameter (ConduitDiameter, an input field of the Physical alternative) and their maximum
    /// velocity (Design_LocalMaxVelocity, an input field of the Design alternative). The
    /// editor is opened by 202's OpenDesignStandardDefinitionsAction (the Open Design Standards command), and the messages
    /// view sits on a tab page as in 204's notification window. When SYROFEN_SCREENSHOTS names a
    /// folder, each window is captured there (ImageMagick's import).
    /// </summary>
    public class DesignStandardsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own folder,
        /// database and project.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "119-standards-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Storm sewer" };
        private readonly StormSewerApplicationModel m_model;
        /// <summary>
        /// A callback runs inside the modal dialog's loop, not on the test method's stack, so its
        /// exceptions are stored here and asserted after Execute returns.
        /// </summary>
        private readonly List<Exception> m_errors = new List<Exception>();
        /// <summary>
        /// Maps each conduit label to the element id that Add returned, so the reported ElementIds
        /// can be compared by label.
        /// </summary>
        private readonly Dictionary<string, int> m_conduits = new Dictionary<string, int>();
        /// <summary>
        /// Receives every element id that the messages view hands to its zoom handler.
        /// </summary>
        private readonly List<int> m_zoomed = new List<int>();

        public DesignStandardsTests()
        {
            Directory.CreateDirectory(m_directory);
            // Exceptions that escape Windows Forms event handlers reach RecordError instead of the
            // default error dialog, which would block the test.
            Application.ThreadException += RecordError;
            // The connection type and the prototype database file are both in place before the
            // model is created over the folder.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            StormSewerDatabaseFile.WritePrototype(Path.Combine(m_directory, StormSewerDatabaseFile.PrototypeName));
            m_model = new StormSewerApplicationModel(m_directory, m_window);
            // The permission is asserted only while LicensedFeatureSet is read, and the finally
            // block reverts it even if the read throws. The discard keeps only the property's side
            // effect.
            TestUnitPermission.Assert();
            try
            {
                _ = m_model.LicensedFeatureSet;
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
            // The main window is shown before the project is created, and WhenShown skips it when
            // it looks for dialogs.
            m_window.Show();
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Design drains.stsw"));

            IDomainElementManager conduits = Project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            // Diameters are given in metres and converted by Feet. Against the 0.5–1.0 m range
            // used below, CO-1 (0.3) and CO-3 (1.5) fall outside and CO-2 (0.6) falls inside.
            foreach (KeyValuePair<string, double> conduit in new Dictionary<string, double> { { "CO-1", 0.3 }, { "CO-2", 0.6 }, { "CO-3", 1.5 } })
            {
                int id = conduits.Add();
                ((IEditField)conduits.ModelingElementField("Label")).SetValue(id, conduit.Key);
                ((IEditField)conduits.DomainElementField("ConduitDiameter", "Physical")).SetValue(id, Feet(conduit.Value));
                // Add returns the new element's id, and the label and diameter are set on that id.
                m_conduits[conduit.Key] = id;
            }
        }

        public void Dispose()
        {
            // ToArray takes a snapshot because each Close removes a form from OpenForms during the
            // loop.
            foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != m_window).ToArray())
            {
                open.Close();
            }
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            Application.ThreadException -= RecordError;
            try
            {
                // A file still held open makes Delete throw IOException, which is ignored so that
                // cleanup does not fail the test.
                Directory.Delete(m_directory, true);
            }
            catch (IOException)
            {
            }
        }

        private IDomainProject Project
        {
            get { return (IDomainProject)m_model.ProjectManager.CurrentProject; }
        }

        [Fact]
        public void AConduitDiameterRangeRunFromTheEditorReportsTheConduitsOutsideIt()
        {
            // This callback is queued before Execute below shows the editor, and it runs while the
            // editor is up.
            WhenShown<DesignStandardsDefinitionForm>(form =>
            {
                // Passing -1 leaves the operator unset here, so the range operator can be set on
                // the next lines.
                DesignStandardsEditorModel editor = NewConduitDiameterRow(form, "Conduit size", -1);
                int row = editor.Position;
                Set(editor, row, DesignStandardsFieldName.MessageLevel, NotificationLevel.Warning);
                Set(editor, row, DesignStandardsFieldName.ComparisonOperator, editor.RangeComparisonOperatorInt);
                // The limits are typed as text in metres, as the expected message "0.50 m to 1.00
                // m" shows.
                Set(editor, row, DesignStandardsFieldName.MinimumValue, "0.5");
                Set(editor, row, DesignStandardsFieldName.MaximumValue, "1.0");
                Screenshot("design-standards-editor");
                Find<ToolStrip>(form, "toolStripDesignStandards").Items["toolStripButtonCompute"].PerformClick();
                // An empty status bar after Compute is the check that the run set no status text.
                Assert.Equal("", form.StatusBarPanelMessages.Text);
                Find<Button>(form, "buttonOkay").PerformClick();
            });
            // Execute returns only after the callback has pressed OK, so the callback's recorded
            // errors are checked just after it.
            Assert.True(new OpenDesignStandardDefinitionsAction(new QueryApplicationState(m_model)).Execute());
            Assert.Empty(m_errors);

            // The messages view, as 204's notification window holds it.
            DesignStandardsMessagesListViewControl view = ShowMessagesView();
            ListViewControlEx list = Find<ListViewControlEx>(view, "listViewControlDesignStandardsMessages");
            DesignStandardsMessageListViewEditorModel messages = (DesignStandardsMessageListViewEditorModel)list.ListViewModel;
            // Pump keeps the message loop running until the list holds rows. Null stands for "not
            // yet", and the single row is the range rule's group.
            Assert.Equal(1, Pump(() => messages.Count > 0 ? (int?)messages.Count : null));
            DesignStandardMessageCollection group = Assert.IsType<DesignStandardMessageCollection>(messages.DesignStandardMessageAt(0));
            // The group holds CO-1 (0.3 m, below 0.5) and CO-3 (1.5 m, above 1.0), but not CO-2.
            Assert.Equal(new[] { m_conduits["CO-1"], m_conduits["CO-3"] }, group.Messages.Select(m => m.ElementId).OrderBy(id => id));
            Assert.Equal(NotificationLevel.Warning, group.Level);
            Assert.Equal("ConduitDiameter is outside the range 0.50 m to 1.00 m for several elements", messages.DesignStandardQueryBasedMessagesManager.GetMessageFor(group));
            Screenshot("design-standards-messages");

            // A double click on the group opens its conduits' messages.
            list.ListView.Items[0].Selected = true;
            // The handler acts on the selected and focused item. It is non-public, so it is
            // invoked through reflection with the list view as sender.
            list.ListView.Items[0].Focused = true;
            typeof(ListViewControl).GetMethod("ListView_DoubleClickEvent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(list, new object[] { list.ListView, EventArgs.Empty });
            // The detail form opens without blocking this method, so Pump polls for its first
            // visible instance.
            DesignStandardsMessagesDetailEditorForm details = Pump(() => Application.OpenForms.OfType<DesignStandardsMessagesDetailEditorForm>().FirstOrDefault(f => f.Visible));
            ListViewControl rows = Descendants(details).OfType<ListViewControl>().Single();
            // In each detail row, the one cell starting with "CO-" is the conduit label. Single
            // requires exactly one such cell per row.
            Assert.Equal(new[] { "CO-1", "CO-3" }, Enumerable.Range(0, rows.ListView.Items.Count).Select(i => rows.ListView.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text).Single(t => t.StartsWith("CO-"))).OrderBy(l => l));
            Assert.Contains(rows.ListView.Items.Cast<ListViewItem>().SelectMany(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>()), c => c.Text == "ConduitDiameter is 1.50 m, outside the range 0.50 m to 1.00 m");
            Screenshot("design-standards-message-details");
        }

        /// <summary>
        /// A standard on the conduits' velocity: the standards check input fields (design standards run
        /// before a calculation, in 204's ValidateAction), so the limited velocity is the conduits' maximum
        /// velocity (Design_LocalMaxVelocity of the Design alternative), each conduit's own (local constraints).
        /// </summary>
        [Fact]
        public void AConduitVelocityRangeRunFromTheEditorReportsTheConduitsOutsideIt()
        {
            // Each conduit is given its own maximum velocity, converted from m/s to ft/s. Against
            // 2.0–5.0 m/s, CO-1 (1.5) and CO-3 (6.0) are outside and CO-2 (3.0) is inside.
            IDomainElementManager conduits = Project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            foreach (KeyValuePair<string, double> conduit in new Dictionary<string, double> { { "CO-1", 1.5 }, { "CO-2", 3.0 }, { "CO-3", 6.0 } })
            {
                ((IEditField)conduits.DomainElementField("Design_SpecifyLocalConduitConstraint", "Design")).SetValue(m_conduits[conduit.Key], true);
                ((IEditField)conduits.DomainElementField("Design_LocalMaxVelocity", "Design")).SetValue(m_conduits[conduit.Key],
                    Syrofen.Support.Units.Unit.VelocityFeetPerSecond.ConvertFrom(conduit.Value, Syrofen.Support.Units.Unit.VelocityMetersPerSecond));
            }
            WhenShown<DesignStandardsDefinitionForm>(form =>
            {
                // This row is built like NewConduitDiameterRow, but with Design_LocalMaxVelocity
                // as the criterion field.
                DesignStandardsEditorModel editor = (DesignStandardsEditorModel)Find<Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl>(form, "flexGridControlDesignStandards").TableModel;
                Find<ToolStrip>(form, "toolStripDesignStandards").Items["toolStripButtonNew"].PerformClick();
                int row = editor.Count - 1;
                editor.Position = row;
                Set(editor, row, DesignStandardsFieldName.StandardLabel, "Conduit velocity");
                Set(editor, row, DesignStandardsFieldName.ElementTypeID, (int)DomainElementType.ConduitElementManager);
                Set(editor, row, DesignStandardsFieldName.CriterionField, new KeyValuePair<string, string>("Design_LocalMaxVelocity", "Design"));
                Set(editor, row, DesignStandardsFieldName.ComparisonOperator, editor.RangeComparisonOperatorInt);
                Set(editor, row, DesignStandardsFieldName.MinimumValue, "2.0");
                Set(editor, row, DesignStandardsFieldName.MaximumValue, "5.0");
                Screenshot("design-standards-velocity-editor");
                Find<ToolStrip>(form, "toolStripDesignStandards").Items["toolStripButtonCompute"].PerformClick();
                Assert.Equal("", form.StatusBarPanelMessages.Text);
                Find<Button>(form, "buttonOkay").PerformClick();
            });
            Assert.True(new OpenDesignStandardDefinitionsAction(new QueryApplicationState(m_model)).Execute());
            Assert.Empty(m_errors);

            // The range rule gives a single group, not one message per conduit.
            DesignStandardMessageCollection group = Assert.IsType<DesignStandardMessageCollection>(Assert.Single(Messages.DesignStandardMessages));
            Assert.Equal(new[] { m_conduits["CO-1"], m_conduits["CO-3"] }, group.Messages.Select(m => m.ElementId).OrderBy(id => id));
            // One element's message carries that conduit's own value, shown in m/s like the
            // limits.
            Assert.Equal("Design_LocalMaxVelocity is 6.00 m/s, outside the range 2.00 m/s to 5.00 m/s", Messages.GetMessageFor(group.Messages.Single(m => m.ElementId == m_conduits["CO-3"])));
            ShowMessagesView();
            Screenshot("design-standards-velocity-messages");
        }

        /// <summary>
        /// A rule made with the New button (added to the empty grid) and its copy made with the
        /// Duplicate button (inserted at the current row) are both in a file exported before OK.
        /// </summary>
        [Fact]
        public void NewAndDuplicatedRulesAreExported()
        {
            string file = Path.Combine(m_directory, "standards.dstx");
            // Export runs inside the callback while the form is open. Its result is captured here
            // and asserted after Execute returns.
            bool exported = false;
            WhenShown<DesignStandardsDefinitionForm>(form =>
            {
                NewConduitDiameterRow(form, "Conduit size", (int)ComparisonOperator.LessThanOrEqualTo);
                // Duplicate copies the current row, which NewConduitDiameterRow moved to the new
                // rule, and labels it "Copy of Conduit size".
                Find<ToolStrip>(form, "toolStripDesignStandards").Items["toolStripButtonDuplicate"].PerformClick();
                exported = ((DesignStandardsDefinitionFormModel)form.FormModel).Export(file);
                Find<Button>(form, "buttonOkay").PerformClick();
            });
            Assert.True(new OpenDesignStandardDefinitionsAction(new QueryApplicationState(m_model)).Execute());
            Assert.Empty(m_errors);

            Assert.True(exported);
            string text = File.ReadAllText(file);
            // Count="2" in the exported file shows that both the rule and its copy were written.
            Assert.Contains("Count=\"2\"", text);
            Assert.Contains("Design_Standard_Label=\"Conduit size\"", text);
            Assert.Contains("Design_Standard_Label=\"Copy of Conduit size\"", text);
        }

        [Fact]
        public void TheValuePickerOffersTheConduitsDiametersAndThePickedOneIsTheLimit()
        {
            WhenShown<DesignStandardsDefinitionForm>(form =>
            {
                // With greater-than-or-equal and the picked 0.60 m, only CO-1 (0.30 m) fails, as
                // the asserts after Execute expect.
                DesignStandardsEditorModel editor = NewConduitDiameterRow(form, "Least size", (int)ComparisonOperator.GreaterThanOrEqualTo);
                int row = editor.Position;

                // The value cell's "..." button opens the picker over the conduits' diameters.
                string[] offered = null;
                // The picker is shown modally inside the editor's loop, so its callback is queued
                // before the "..." command runs.
                WhenShown<DesignStandardsValueSelectorForm>(picker =>
                {
                    ListViewControl values = Descendants(picker).OfType<ListViewControl>().Single();
                    offered = values.ListView.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    Screenshot("design-standards-value-picker");
                    // The second item, "0.60 (m)", is selected in the list view and in the model's
                    // Position. Then the non-public double-click handler is invoked to pick it.
                    values.ListView.Items[1].Selected = true;
                    values.ListView.Items[1].Focused = true;
                    values.ListViewModel.Position = 1;
                    typeof(ListViewControl).GetMethod("ListView_DoubleClickEvent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(values, new object[] { values.ListView, EventArgs.Empty });
                });
                ((FieldDefinition)editor.FieldDefinitionNamed(DesignStandardsFieldName.CriterionValue)).ExtraEditCommands[0].Execute();
                Assert.Equal(new[] { "0.30 (m)", "0.60 (m)", "1.50 (m)" }, offered);
                // The cell stores the picked value as "0.60", without its unit.
                Assert.Equal("0.60", ((FieldDefinition)editor.FieldDefinitionNamed(DesignStandardsFieldName.CriterionValue)).GetValueAt(row));

                Find<ToolStrip>(form, "toolStripDesignStandards").Items["toolStripButtonCompute"].PerformClick();
                Find<Button>(form, "buttonOkay").PerformClick();
            });
            Assert.True(new OpenDesignStandardDefinitionsAction(new QueryApplicationState(m_model)).Execute());
            Assert.Empty(m_errors);

            IDesignStandardMessage message = Assert.Single(Messages.DesignStandardMessages);
            Assert.Equal(m_conduits["CO-1"], message.ElementId);
            Assert.Equal("ConduitDiameter is 0.30 m, less than 0.60 m", Messages.GetMessageFor(message));
        }

        /// <summary>
        /// The project-wide run of the project's query-based standards by 202's
        /// ValidateDesignStandardsAction (as 204's ValidateAction runs it), and the messages' report (155).
        /// </summary>
        [Fact]
        public void TheProjectRunReportsItsMessagesAndTheirReportListsThem()
        {
            // The project's query-based definitions manager is reached through the lead project
            // file and given the project's data set.
            DesignStandardQueryBasedDefinitionsManager definitions = (DesignStandardQueryBasedDefinitionsManager)((IDesignStandardSettingsFile)((ProjectBase)Project).LeadProjectFile).ProjectDesignStandardDefinitionsManager;
            definitions.DomainDataSet = Project.DomainDataSet;
            IField diameter = Project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField("ConduitDiameter", "Physical");
            // A less-than-or-equal limit of 1.0 m is stored as text in feet, with Feet as its
            // unit. Only CO-3 (1.5 m) exceeds it.
            definitions.Add(new DesignStandardQueryBasedDefinition(true, "Most size", NotificationLevel.Error, (int)DomainElementType.ConduitElementManager, null, diameter,
                (int)ComparisonOperator.LessThanOrEqualTo, Feet(1.0).ToString(), 0, 0, 0, Syrofen.Support.Units.Unit.Feet, Guid.NewGuid()));

            // The run warns that definitions were violated; its message box is answered.
            string warning = null;
            // The match picks a form whose type name holds "MessageBox". The callback scans the
            // box's private string fields for the violated-definitions text and leaves warning
            // null if none matches. WhenShown then closes the box so the run can finish.
            WhenShown<Form>(box => warning = box.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)).FirstOrDefault(t => t == TextManager.Current["DefinitionsViolatedReferToValidationMessages"]),
                box => box.GetType().Name.Contains("MessageBox"));
            Assert.True(new ValidateDesignStandardsAction(new QueryApplicationState(m_model)).Execute());
            Assert.Equal(TextManager.Current["DefinitionsViolatedReferToValidationMessages"], warning);
            IDesignStandardMessage message = Assert.Single(Messages.DesignStandardMessages);
            Assert.Equal(m_conduits["CO-3"], message.ElementId);

            DesignStandardsMessagesListViewControl view = ShowMessagesView();
            string text = Path.Combine(m_directory, "report.txt");
            // The preview's callback exports the report as text into report.txt, and WhenShown
            // closes the preview afterwards.
            WhenShown<DevExpress.XtraPrinting.Preview.PrintPreviewFormEx>(preview =>
            {
                Screenshot("design-standards-report");
                preview.PrintControl.ExecCommand(DevExpress.XtraPrinting.PrintingSystemCommand.ExportTxt, new object[] { text });
            });
            // No printer is installed here: the program's test unit mode keeps the page setup from asking.
            TestUnitPermission.Assert();
            // The finally block reverts the test unit permission even if the click throws.
            try
            {
                // A click on the report button (under Mono, PerformClick does not raise the strip's ItemClicked).
                ToolStrip strip = Find<ToolStrip>(view, "toolStripUserNotification");
                typeof(ToolStrip).GetMethod("OnItemClicked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(strip, new object[] { new ToolStripItemClickedEventArgs(strip.Items["toolStripButtonReport"]) });
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
            Assert.Empty(m_errors);
            // The file is read after the preview has closed, and it must hold the failing
            // conduit's label and message.
            string printed = File.ReadAllText(text);
            Assert.Contains("CO-3", printed);
            Assert.Contains("ConduitDiameter is 1.50 m, greater than 1.00 m", printed);
        }

        /// <summary>
        /// 118's own runner over plain definitions (no queries): a range rule groups the conduits
        /// outside it, an enumerated rule reports the conduit of another shape.
        /// </summary>
        [Fact]
        public void TheLibraryRunnerChecksRangeAndEnumeratedRules()
        {
            IDomainDataSet model = Project.DomainDataSet;
            IDomainElementManager conduits = model.DomainElementManager((int)DomainElementType.ConduitElementManager);
            ((IEditField)conduits.DomainElementField("ConduitShape", "Physical")).SetValue(m_conduits["CO-2"], 3);
            List<IDesignStandardDefinition> definitions = new List<IDesignStandardDefinition>
            {
                new Syrofen.DesignStandards.Calculations.Definitions.DesignStandardDefinition(true, "Size", NotificationLevel.Warning, (int)DomainElementType.ConduitElementManager, conduits.DomainElementField("ConduitDiameter", "Physical"),
                    Enum.GetNames(typeof(ComparisonOperator)).Length + 1, "", Feet(0.5), Feet(1.0), 0, Syrofen.Support.Units.Unit.Feet, Guid.NewGuid()),
                new Syrofen.DesignStandards.Calculations.Definitions.DesignStandardDefinition(true, "Shape", NotificationLevel.Error, (int)DomainElementType.ConduitElementManager, conduits.DomainElementField("ConduitShape", "Physical"),
                    (int)ComparisonOperator.EqualTo, "CircularPipe", 0, 0, 2, Syrofen.Support.Units.Unit.None, Guid.NewGuid()),
            };

            DesignStandardRunner runner = new DesignStandardRunner(new DesignStandardDefinitionsManager(model, definitions, DesignStandardDefinitionManagerType.Project));
            List<IDesignStandardMessage> found = runner.GenerateMessages();
            // The data set is assigned after the messages are generated and before GetMessageFor
            // formats them.
            runner.MessagesManager.DomainDataSet = model;

            // The expected order puts the Shape message before the Size group, the reverse of the
            // definition list.
            Assert.Equal(new[] { "Shape", "Size" }, found.Select(m => m.StandardLabel));
            Assert.Equal(m_conduits["CO-2"], found[0].ElementId);
            Assert.Equal("ConduitShape is not CircularPipe", runner.MessagesManager.GetMessageFor(found[0]));
            Assert.Equal(new[] { m_conduits["CO-1"], m_conduits["CO-3"] }, ((DesignStandardMessageCollection)found[1]).Messages.Select(m => m.ElementId).OrderBy(id => id));
            // The definition's unit is feet, so CO-1's 0.3 m shows as 0.98 ft (0.3 × 3.2808)
            // against limits of 1.64 to 3.28 ft.
            Assert.Equal("ConduitDiameter is 0.98 ft, outside the range 1.64 ft to 3.28 ft", runner.MessagesManager.GetMessageFor(((DesignStandardMessageCollection)found[1]).Messages[0]));
        }

        private DesignStandardQueryBasedMessagesManager Messages
        {
            get { return (DesignStandardQueryBasedMessagesManager)((IDesignStandardSettingsFile)((ProjectBase)Project).LeadProjectFile).DesignStandardMessagesManager; }
        }

        /// <summary>
        /// A new row of the editor's grid (its New button), labelled, on the conduits' diameter, with
        /// the operator given (none: -1), entered as the grid enters edits.
        /// </summary>
        /// <summary>A length given in metres as the model stores it (feet, the unit that definitions made outside the editor name).</summary>
        private static double Feet(double metres)
        {
            // Converts into feet from the value in metres. For example, 1.0 m gives about 3.28 ft.
            return Syrofen.Support.Units.Unit.Feet.ConvertFrom(metres, Syrofen.Support.Units.Unit.Meters);
        }

        /// <summary>
        /// The editor comes back with Position on the new row, which callers read as the row to
        /// edit.
        /// </summary>
        private static DesignStandardsEditorModel NewConduitDiameterRow(DesignStandardsDefinitionForm form, string label, int comparison)
        {
            DesignStandardsEditorModel editor = (DesignStandardsEditorModel)Find<Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl>(form, "flexGridControlDesignStandards").TableModel;
            Find<ToolStrip>(form, "toolStripDesignStandards").Items["toolStripButtonNew"].PerformClick();
            int row = editor.Count - 1;
            editor.Position = row;
            Set(editor, row, DesignStandardsFieldName.StandardLabel, label);
            Set(editor, row, DesignStandardsFieldName.ElementTypeID, (int)DomainElementType.ConduitElementManager);
            Set(editor, row, DesignStandardsFieldName.CriterionField, new KeyValuePair<string, string>("ConduitDiameter", "Physical"));
            // A negative comparison leaves the operator as the New button made it.
            if (comparison >= 0)
                Set(editor, row, DesignStandardsFieldName.ComparisonOperator, comparison);
            return editor;
        }

        /// <summary>
        /// Each value goes in between BeginEdit and EndEdit, the way a grid edit reaches the model.
        /// </summary>
        private static void Set(DesignStandardsEditorModel editor, int row, string field, object value)
        {
            editor.BeginEdit();
            ((FieldDefinition)editor.FieldDefinitionNamed(field)).SetValueAt(row, value);
            editor.EndEdit();
        }

        /// <summary>
        /// A non-modal host form holds the view on a tab page. It is left open, and Dispose closes
        /// it through OpenForms.
        /// </summary>
        private DesignStandardsMessagesListViewControl ShowMessagesView()
        {
            Form host = new Form { Text = "Messages", Width = 900, Height = 300 };
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            TabPage page = new TabPage("Design Standard Messages");
            DesignStandardsMessagesListViewControl view = new DesignStandardsMessagesListViewControl { Dock = DockStyle.Fill };
            page.Controls.Add(view);
            tabs.TabPages.Add(page);
            host.Controls.Add(tabs);
            host.Show();
            // The main window's zoom to an element (141), which the views hand on.
            view.SetZoomToElementHandler(id => m_zoomed.Add(id));
            view.LoadUserControl(new DesignStandardMessagesUserControlModel(m_model));
            return view;
        }

        /// <summary>
        /// Runs act on the first visible form of type T once it appears: a modal dialog keeps the
        /// message loop running, so the timer fires while it is up. The form is closed afterwards
        /// if act left it open.
        /// </summary>
        private void WhenShown<T>(Action<T> act, Func<T, bool> match = null) where T : Form
        {
            // Polls every 200 ms. After 150 ticks with no matching form, about 30 s, the timer
            // stops and act never runs.
            Timer timer = new Timer { Interval = 200 };
            int ticks = 0;
            timer.Tick += (s, a) =>
            {
                // The main window and hidden forms are skipped, and match narrows the choice when
                // one is given.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f != m_window && (match == null || match(f)));
                if (form == null)
                {
                    if (++ticks > 150)
                        timer.Stop();
                    return;
                }
                // The timer is stopped before act, so a nested modal dialog inside act cannot run
                // this tick again on the same form. DoEvents lets the form finish showing first.
                timer.Stop();
                timer.Dispose();
                Application.DoEvents();
                try
                {
                    act(form);
                }
                catch (Exception e)
                {
                    m_errors.Add(e);
                }
                // Closing a form that act left open ends its modal loop, so the action that showed
                // it can return.
                if (form.Visible)
                    form.Close();
            };
            timer.Start();
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            // Yields each child before that child's own descendants, depth first.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches the whole control tree by name, and Single throws if the name is missing or
            // appears twice.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private void RecordError(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            m_errors.Add(e.Exception);
        }

        /// <summary>
        /// Polls find with DoEvents every 20 ms for up to 30 s. It then asserts that no errors were
        /// recorded and that a result was found.
        /// </summary>
        private T Pump<T>(Func<T> find)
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

        /// <summary>
        /// Does nothing unless SYROFEN_SCREENSHOTS is set. Otherwise it pumps messages for about
        /// 300 ms so the windows repaint, then captures the whole root window with import, waiting
        /// up to 20 s.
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
