/*
 * Drives change tracking on a storm-sewer project through the same actions as the user commands,
 * with the real forms shown on screen. The constructor builds a fresh temporary folder, writes a
 * prototype database into it, makes the application model, shows the main window and creates a
 * project. Dispose undoes these steps in reverse order. Modal dialogs are scripted with WhenShown,
 * whose timer is set before the action that opens the dialog. Non-modal forms are waited for with
 * Pump, which keeps the message loop running and fails the test on any error recorded from an
 * event handler. Controls are reached by their designer names through Find.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.ChangeLog.Application;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Framework.ChangeLog.Forms.Forms;
using Syrofen.Framework.ChangeLog.Forms.Support;
using Syrofen.Framework.ChangeLog.Forms.Support.Actions;
using Syrofen.Framework.ChangeLog.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Framework.ChangeLog.Forms.Tests
{
    using Application = System.Windows.Forms.Application;
    using Timer = System.Windows.Forms.Timer;

    /// <summary>
    /// Change tracking on a storm-sewer model (139), through the actions that the main window's
    /// commands run (141's GraphicalActionFactory makes them with the application's query state),
    /// under X (Xvfb). The licensed feature set is made under the program's test permission (the
    /// licence stand-in refuses); the actions then run without it, as they do for a user. When
    /// SYROFEN_SCREENSHOTS names a folder, each window is captured there (ImageMagick's import).
    /// </summary>
    public class ChangeTrackingTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test: xUnit makes a new instance per test, so no two tests share a
        /// database or settings file.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "148-tracking-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The main window; WhenShown ignores it when looking for dialogs, and Dispose closes it
        /// last.
        /// </summary>
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Storm sewer" };
        private readonly StormSewerApplicationModel m_model;
        private readonly IQueryApplicationState m_state;
        // An error in a window's event handler goes to the thread's exception event, not to the test.
        private readonly List<Exception> m_errors = new List<Exception>();

        public ChangeTrackingTests()
        {
            // The folder must exist first: the prototype is written into it, and the application
            // description returns it as the directory for app files.
            Directory.CreateDirectory(m_directory);
            Application.ThreadException += RecordError;
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            // Written under PrototypeName, which StormSewerDatabaseFile names as its prototype
            // database; the project's database is copied from this file on create.
            StormSewerDatabaseFile.WritePrototype(Path.Combine(m_directory, StormSewerDatabaseFile.PrototypeName));
            m_model = new StormSewerApplicationModel(m_directory, m_window);
            // The permission covers only this read of the feature set. RevertAssert in finally
            // withdraws it even if the read throws, so every action afterwards runs without it.
            TestUnitPermission.Assert();
            try
            {
                // The discard exists only to run the property getter.
                _ = m_model.LicensedFeatureSet;
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
            // Every action in the tests gets this query state over the model.
            m_state = new QueryApplicationState(m_model);
            m_window.Show();
            // The file name takes the product's lead extension, stsw; the Model property needs
            // this project as the current one.
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Tracked drains.stsw"));
        }

        public void Dispose()
        {
            // ToArray takes a snapshot because closing a form removes it from
            // Application.OpenForms while the loop would still be walking it.
            foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != m_window).ToArray())
            {
                open.Close();
            }
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            // ThreadException is a static event; without this line the handler would keep this
            // instance alive and gather errors from later tests.
            Application.ThreadException -= RecordError;
            try
            {
                // If deletion fails with an IOException, for example on a file still held open,
                // the folder is left behind instead of failing the test.
                Directory.Delete(m_directory, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// Valid only once a project is open; the cast expects the current project to be a domain
        /// project.
        /// </summary>
        private IDomainDataSet Model
        {
            get { return ((IDomainProject)m_model.ProjectManager.CurrentProject).DomainDataSet; }
        }

        [Fact]
        public void TrackedEditsShowInTheChangeLogAndFilterByElementThenByField()
        {
            // TrackChangesAction toggles tracking; from off, it turns tracking on and returns
            // true.
            Assert.True(new TrackChangesAction(m_state, false).Execute());
            Assert.True(Model.ChangeTrackingEnabled);

            // Two manholes: each gets a label, and each gets one physical field edited, so both
            // have logged changes.
            IDomainElementManager manholes = Model.DomainElementManager((int)DomainElementType.ManholeElementManager);
            int mh1 = manholes.Add();
            int mh2 = manholes.Add();
            ((IEditField)manholes.ModelingElementField("Label")).SetValue(mh1, "MH-1");
            ((IEditField)manholes.ModelingElementField("Label")).SetValue(mh2, "MH-2");
            ((IEditField)manholes.DomainElementField("Physical_GroundElevation", "Physical")).SetValue(mh1, 105.0);
            ((IEditField)manholes.DomainElementField("Physical_InvertElevation", "Physical")).SetValue(mh2, 100.5);

            Assert.True(new OpenChangeLogAction(m_state, 0, null, null, null, null).Execute());
            // Opening the log is not modal; Pump polls until the form is visible.
            ChangeLogForm log = Pump(() => Application.OpenForms.OfType<ChangeLogForm>().FirstOrDefault(f => f.Visible));
            IChangeLogTableEditorModel rows = (IChangeLogTableEditorModel)Find<FlexGridControl>(log, "flexGridControlChangeLog").TableModel;
            // Every logged row belongs to one of the two edited manholes, and each of them has at
            // least one row.
            Assert.Equal(new[] { mh1, mh2 }, ElementsOf(rows).Distinct().OrderBy(id => id));
            Screenshot("change-log");

            // The filter window, as its tool button opens it: the element filter, then the field filter.
            Find<ToolStrip>(log, "toolStripChangeLog").Items["toolStripButtonFilter"].PerformClick();
            // The filter window is also non-modal, so it is waited for in the same way.
            ChangeLogFilterForm filters = Pump(() => Application.OpenForms.OfType<ChangeLogFilterForm>().FirstOrDefault(f => f.Visible));
            // The element-ID list labels each ID with its element's label.
            Find<ListViewControlEx>(filters, "listViewControlFilters").Position = (int)FilterType.ElementID;
            ListViewControlEx ids = Find<ListViewControlEx>(Find<Control>(filters, "changeLogElementIDFilterUserControl"), "listViewControlUniqueValues");
            // Pump waits until the ID list holds two rows and then joins the first two labels. The
            // row order is not fixed, so either order is accepted; each label reads "id: label".
            Assert.Contains(Pump(() => ids.ListViewModel == null || ids.ListViewModel.Count < 2 ? null : ids.ListViewModel.GetRowLabelAt(0) + "|" + ids.ListViewModel.GetRowLabelAt(1)), new[] { mh1 + ": MH-1|" + mh2 + ": MH-2", mh2 + ": MH-2|" + mh1 + ": MH-1" });
            // The element filter is ticked with MH-1 only; applying it leaves just mh1's rows.
            CheckFilterValue(filters, FilterType.Element, "changeLogElementFilterUserControl", "MH-1");
            Screenshot("change-log-filter");
            Find<Button>(filters, "buttonApplyFilter").PerformClick();
            Assert.Equal(new[] { mh1 }, ElementsOf(rows).Distinct());
            // The row count under the element filter alone, kept to compare with the count after
            // the field filter is added.
            int elementRows = rows.Count;

            // The element filter stays ticked; the field filter narrows the result further.
            CheckFilterValue(filters, FilterType.Field, "changeLogFieldFilterUserControl", "Physical_GroundElevation");
            Find<Button>(filters, "buttonApplyFilter").PerformClick();
            // Only selects the time-stamp panel for the screenshot; no time filter is ticked.
            Find<ListViewControlEx>(filters, "listViewControlFilters").Position = (int)FilterType.TimeStamp;
            Screenshot("change-log-filter-time-stamp");
            // mh1 has both a label change and a ground-elevation change, so adding the field
            // filter removes at least one row and keeps at least one.
            Assert.InRange(rows.Count, 1, elementRows - 1);
            // The form model's "Field" column, read for each row to confirm that only the filtered
            // field remains.
            IField field = ((ChangeLogFormModel)log.FormModel).FieldFor("Field");
            for (int i = 0; i < rows.Count; i++)
                Assert.Equal("Physical_GroundElevation", field.GetValue(((IDomainElementEditorModel)rows).ElementIdAt(i)));
        }

        [Fact]
        public void AnElementLabelWithBracketsIsFoundBySearchAndFiltersTheLog()
        {
            Assert.True(new TrackChangesAction(m_state, false).Execute());
            IDomainElementManager manholes = Model.DomainElementManager((int)DomainElementType.ManholeElementManager);
            int mh1 = manholes.Add();
            int mh2 = manholes.Add();
            ((IEditField)manholes.ModelingElementField("Label")).SetValue(mh1, "MH-1");
            ((IEditField)manholes.ModelingElementField("Label")).SetValue(mh2, "MH[2]*");

            Assert.True(new OpenChangeLogAction(m_state, 0, null, null, null, null).Execute());
            ChangeLogForm log = Pump(() => Application.OpenForms.OfType<ChangeLogForm>().FirstOrDefault(f => f.Visible));
            IChangeLogTableEditorModel rows = (IChangeLogTableEditorModel)Find<FlexGridControl>(log, "flexGridControlChangeLog").TableModel;
            Find<ToolStrip>(log, "toolStripChangeLog").Items["toolStripButtonFilter"].PerformClick();
            ChangeLogFilterForm filters = Pump(() => Application.OpenForms.OfType<ChangeLogFilterForm>().FirstOrDefault(f => f.Visible));
            ListViewControlEx list = Find<ListViewControlEx>(filters, "listViewControlFilters");
            // Ticked here directly rather than through CheckFilterValue, because the search box
            // must be filled before a value is picked.
            list.ListViewModel.SetCheckedAt((int)FilterType.Element, true);
            list.Position = (int)FilterType.Element;
            Control panel = Find<Control>(filters, "changeLogElementFilterUserControl");
            ListViewControlEx values = Find<ListViewControlEx>(panel, "listViewControlUniqueValues");
            // The returned list only signals to Pump that both element labels have loaded.
            Pump(() => values.ListViewModel == null || values.ListViewModel.Count < 2 ? null : values);

            // An opening bracket in the search text matches itself.
            Find<TextBox>(panel, "textBoxSearch").Text = "[2";
            // Read straight after the text is set, with no pumping in between.
            Assert.Equal(new[] { "MH[2]*" }, Enumerable.Range(0, values.ListViewModel.Count).Select(i => values.ListViewModel.GetRowLabelAt(i)));

            // The search text is still "[2", so the list holds only MH[2]*; CheckFilterValue finds
            // it with a plain substring match.
            CheckFilterValue(filters, FilterType.Element, "changeLogElementFilterUserControl", "MH[2]*");
            Find<Button>(filters, "buttonApplyFilter").PerformClick();
            Assert.Equal(new[] { mh2 }, ElementsOf(rows).Distinct());
        }

        [Fact]
        public void TrackingStaysOnWhenTheSwitchOffQuestionIsCancelled()
        {
            Assert.True(new TrackChangesAction(m_state, false).Execute());

            // From on, the action asks the switch-off question; Cancel makes it return false and
            // leave tracking unchanged.
            Assert.False(new TrackChangesAction(m_state, false, new YesHandler { Answer = Syrofen.Support.User.MessageHandlerResult.Cancel }).Execute());

            Assert.True(Model.ChangeTrackingEnabled);
        }

        [Fact]
        public void TrackingLockedWithAPasswordStaysOnWhenAWrongOneIsGiven()
        {
            Assert.True(new TrackChangesAction(m_state, false).Execute());

            // The lock form is modal and Execute only returns once it closes, so the script must
            // be set up before Execute runs.
            WhenShown<ChangeTrackingLockForm>(form =>
            {
                Screenshot("change-tracking-lock");
                Enter(form, "fieldDefinitionControlPasswordFirst", "culvert");
                Enter(form, "fieldDefinitionControlPasswordSecond", "culvert");
                Find<Button>(form, "buttonOk").PerformClick();
            });
            Assert.True(new OpenTrackChangesPasswordAction(m_state, false).Execute());
            Assert.True(Model.ChangeTrackingLocked);
            // The stored password does not equal the text that was typed.
            Assert.NotEqual("culvert", Model.ChangeTrackingPassword);

            // Switching it off asks first (answered yes), then for the password.
            string message = null;
            bool stillOpen = false;
            // The wrong password "sewer" is typed, and OK is clicked.
            WhenShown<ChangeTrackingUnlockForm>(form =>
            {
                Screenshot("change-tracking-unlock");
                Enter(form, "fieldDefinitionControlPasswordSecond", "sewer");
                // Set up before OK is clicked, because OK opens the modal message box. The message
                // stays null unless one of the box's private string fields holds the "incorrect
                // password" text.
                WhenShown<Form>(box =>
                {
                    message = box.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)).FirstOrDefault(text => text == Incorrect);
                    Screenshot("change-tracking-wrong-password");
                }, box => box.GetType().Name.Contains("MessageBox"));
                Find<Button>(form, "buttonOk").PerformClick();
                // Read after the message box has closed: a wrong password must leave the unlock
                // form open.
                stillOpen = form.Visible;
                Find<Button>(form, "buttonCancel").PerformClick();
            });
            // YesHandler answers yes by default, so the switch-off question is passed and the
            // password form follows.
            YesHandler yes = new YesHandler();
            Assert.False(new TrackChangesAction(m_state, false, yes).Execute());

            Assert.Equal(TextManager.Current["TrackChanges_DisableQuestion"], yes.Question);
            Assert.Equal(Incorrect, message);
            Assert.True(stillOpen);
            Assert.True(Model.ChangeTrackingEnabled);
            Assert.True(Model.ChangeTrackingLocked);
        }

        [Fact]
        public void TheDefaultTrackingOptionsAreKeptInTheUsersOptions()
        {
            WhenShown<ChangeTrackingPromptForm>(form =>
            {
                Screenshot("change-tracking-options");
                ComboBox newProjects = Find<FieldDefinitionControl>(form, "fieldDefinitionControlNewProject").Controls.OfType<ComboBox>().Single();
                newProjects.SelectedValue = (int)NewProjectChangeTracking.DoNotTrack;
                Find<Button>(form, "buttonOk").PerformClick();
            });
            Assert.True(new DefaultChangeTrackingOptionsAction(m_state, true).Execute());

            Assert.Equal((int)NewProjectChangeTracking.DoNotTrack, m_model.UserOptions.DefaultChangeTrackingNewProject);
            Assert.False(m_model.UserOptions.ShowChangeTrackingOptionsPrompt);
        }

        /// <summary>
        /// Taken from the current text table, so the expected message matches whatever language the
        /// program loads.
        /// </summary>
        private static string Incorrect
        {
            get { return TextManager.Current["ChangeTrackingLock_PasswordIncorrect"]; }
        }

        /// <summary>
        /// Answers each question with Answer and keeps the question text. ShowWarning throws, so
        /// any warning makes the running action throw instead of waiting on a dialog.
        /// </summary>
        private sealed class YesHandler : Syrofen.Support.User.IMessageQuestionHandler
        {
            public string Question;
            public Syrofen.Support.User.MessageHandlerResult Answer = Syrofen.Support.User.MessageHandlerResult.Yes;

            public Syrofen.Support.User.MessageHandlerResult ShowQuestion(string question, string caption, bool allowCancel)
            {
                Question = question;
                return Answer;
            }

            public void ShowWarning(string message)
            {
                throw new InvalidOperationException(message);
            }
        }

        /// <summary>
        /// Types into the first text box inside the field control. The caller's form is used only
        /// to find the controls. Focus then moves to OK, as it would for a user leaving the box.
        /// </summary>
        private static void Enter(Form form, string fieldControlName, string text)
        {
            TextBox box = Find<FieldDefinitionControl>(form, fieldControlName).Controls.OfType<TextBox>().First();
            box.Focus();
            box.Text = text;
            Find<Button>(form, "buttonOk").Focus();
        }

        /// <summary>
        /// Runs act on the first visible form of type T (that match takes) once it appears: a modal
        /// dialog keeps the message loop running, so the timer fires while it is up. The form is
        /// closed afterwards if act left it open.
        /// </summary>
        private void WhenShown<T>(Action<T> act, Func<T, bool> match = null) where T : Form
        {
            // Ticks every 200 ms and stops after 150 empty ticks, so the timer gives up after
            // about 30 s (150 × 200 ms).
            Timer timer = new Timer { Interval = 200 };
            int ticks = 0;
            timer.Tick += (s, a) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f != m_window && (match == null || match(f)));
                if (form == null)
                {
                    if (++ticks > 150)
                        timer.Stop();
                    return;
                }
                // Stopped and disposed before act runs, so the timer cannot fire again while act
                // pumps messages or opens nested dialogs.
                timer.Stop();
                timer.Dispose();
                // Lets the form finish showing before act works on its controls.
                Application.DoEvents();
                try
                {
                    act(form);
                }
                catch (Exception e)
                {
                    // Not rethrown, since the timer runs inside the message loop; the next Pump
                    // fails on the recorded error.
                    m_errors.Add(e);
                }
                // Closing a form left open lets the modal call that showed it return.
                if (form.Visible)
                    form.Close();
            };
            timer.Start();
        }

        /// <summary>
        /// Ticks a filter in the filter window's list, shows its panel and, once its values are
        /// retrieved, ticks the value whose label holds the text.
        /// </summary>
        private void CheckFilterValue(ChangeLogFilterForm filters, FilterType filter, string panelName, string text)
        {
            ListViewControlEx list = Find<ListViewControlEx>(filters, "listViewControlFilters");
            list.ListViewModel.SetCheckedAt((int)filter, true);
            list.Position = (int)filter;
            Control panel = Find<Control>(filters, panelName);
            ListViewControlEx values = Find<ListViewControlEx>(panel, "listViewControlUniqueValues");
            // A nullable index lets Pump keep polling while no row's label contains the text; the
            // first matching row wins.
            int position = Pump(() => Enumerable.Range(0, values.ListViewModel == null ? 0 : values.ListViewModel.Count)
                .Select(i => (int?)i).FirstOrDefault(i => values.ListViewModel.GetRowLabelAt(i.Value).Contains(text))) ?? -1;
            values.ListViewModel.SetCheckedAt(position, true);
        }

        /// <summary>
        /// Maps each row of the table, in order, to the domain element ID of the row's element,
        /// lazily.
        /// </summary>
        private static IEnumerable<int> ElementsOf(IChangeLogTableEditorModel rows)
        {
            for (int i = 0; i < rows.Count; i++)
                yield return rows.DomainElementIDAt(((IDomainElementEditorModel)rows).ElementIdAt(i));
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants by name; Single throws when the name is missing or matches
            // more than one control.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private void RecordError(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            m_errors.Add(e.Exception);
        }

        /// <summary>
        /// Keeps the message loop running so forms can open and load. Each pass waits 20 ms, for at
        /// most 30000 ms in all. Errors are never cleared, so once one is recorded every later Pump
        /// fails.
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
            // One more pass, so that anything queued by the final state is handled before the
            // checks.
            Application.DoEvents();
            Assert.Empty(m_errors);
            Assert.NotNull(found);
            return found;
        }

        private static void Screenshot(string name)
        {
            string folder = Environment.GetEnvironmentVariable("SYROFEN_SCREENSHOTS");
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            // About 300 ms of message handling (10 × 30 ms) so the windows repaint before the
            // capture.
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(30);
            }
            // Runs the external import command to capture the whole root window into
            // folder/name.png, waiting up to 20 s for it to finish.
            using (Process process = Process.Start(new ProcessStartInfo("import", "-window root \"" + Path.Combine(folder, name + ".png") + "\"") { UseShellExecute = false }))
            {
                process.WaitForExit(20000);
            }
        }
    }
}
