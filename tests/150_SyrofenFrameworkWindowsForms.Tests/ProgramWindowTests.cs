/*
 * Opens the program's parent window around a test application model in a temporary folder, then
 * runs each test's body from timers on the UI thread while the window's message loop is running.
 * RunParentWindow starts the loop. A one-shot timer, started once the form is shown, calls the
 * body and then closes the form, which lets StartApplication return. A watchdog timer closes every
 * form still open after a minute. Inside the body, WhenShown queues a polling timer before a modal
 * dialog is opened, so the running message loop lets it find the dialog, act on it and close it.
 * Failures caught on the UI thread are thrown again after the loop ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support.Actions.File;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Framework.Windows.Forms.Tests
{
    /// <summary>
    /// The program's main window and two of its dialogs, run under X (Xvfb). The parent window is
    /// made and started as the programs' Main does it (FlowMasterStarter: the application model,
    /// the parent form model, the parent form, WindowOwner, StartApplication in Gui mode, which
    /// blocks in Application.Run until the window closes). Each test does its work once the
    /// window is shown and then closes it. When SYROFEN_SCREENSHOTS names a folder, each screen
    /// is captured there (ImageMagick's import).
    /// </summary>
    using Application = System.Windows.Forms.Application;
    using Timer = System.Windows.Forms.Timer;

    public class ProgramWindowTests : IDisposable
    {
        /// <summary>
        /// A fresh folder for each test instance holds the prototype, the projects, the library
        /// file and the user data.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "150-window-" + Guid.NewGuid().ToString("N"));

        public ProgramWindowTests()
        {
            Directory.CreateDirectory(m_directory);
            // The engineering library registry lives under the local application data folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(m_directory, "userdata"));
            // Selects SQLite as the framework's data source connection type, matching the SQLite
            // prototype written below.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            EngineeringLibraryService.ProductName = "Tests150";
            // The prototype goes into the same folder the model later uses as AppFilesDirectory,
            // which TestDatabaseFile is given.
            TestDatabaseFile.WritePrototype(Path.Combine(m_directory, TestDatabaseFile.PrototypeName));
        }

        public void Dispose()
        {
            // The library service is closed first, then the folder is removed; an IOException from
            // files still in use is swallowed so cleanup does not fail the test.
            EngineeringLibraryService.Close();
            try
            {
                Directory.Delete(m_directory, true);
            }
            catch (IOException)
            {
            }
        }

        [Fact]
        public void TheParentWindowOpensEmpty()
        {
            // Each value starts opposite to what is expected, so the asserts fail if the body
            // never ran.
            bool visible = false;
            bool hadProject = true;
            string title = null;

            int exitCode = RunParentWindow((form, model) =>
            {
                visible = form.Visible;
                title = form.Text;
                hadProject = model.ProjectManager.CurrentProject != null;
                Screenshot("parent-window");
            });

            Assert.True(visible);
            Assert.False(string.IsNullOrEmpty(title));
            Assert.False(hadProject);
            // The model's exit code after the window closed normally.
            Assert.Equal(0, exitCode);
        }

        [Fact]
        public void TheProjectPropertiesDialogShowsAndKeepsTheProjectsProperties()
        {
            string shownTitle = null;
            string shownFile = null;
            string engineer = null;
            bool changed = false;

            RunParentWindow((form, model) =>
            {
                // The .stsw extension matches the lead file extension of the test description.
                string path = Path.Combine(m_directory, "East side.stsw");
                model.ProjectManager.CreateProject(path);
                IProject project = model.ProjectManager.CurrentProject;
                project.Options.Title = "Storm drains, east side";

                // File > Project Properties runs this action with the application state.
                WhenShown<ProjectPropertiesEditorForm>(dialog =>
                {
                    // Read before anything is typed, to check that the dialog shows the title set
                    // above.
                    shownTitle = InputText(dialog, "fieldDefinitionControlTitle");
                    shownFile = dialog.Controls.Find("textBoxFilename", true).Single().Text;
                    Screenshot("project-properties");
                    TextBox engineerBox = InputBox(dialog, "fieldDefinitionControlEngineer");
                    // The box is focused and the form's children validated before OK, as when a
                    // user types into the field and leaves it.
                    engineerBox.Focus();
                    engineerBox.Text = "A. Engineer";
                    dialog.ValidateChildren();
                    ((Button)dialog.Controls.Find("buttonOk", true).Single()).PerformClick();
                });
                // WhenShown is queued first because Execute blocks while the modal dialog is up;
                // the timer fills in the dialog and clicks OK, and Execute's result is asserted
                // true.
                changed = new OpenProjectPropertiesAction(new QueryApplicationState(model)).Execute();
                // Read after the dialog has closed, to check that OK wrote the engineer back into
                // the project's options.
                engineer = project.Options.Engineer;

                // Saved, so that closing the window asks nothing.
                project.Save(ProjectProperties.Default);
                model.ProjectManager.CloseCurrentProject(ProjectProperties.Default);
            });

            Assert.Equal("Storm drains, east side", shownTitle);
            Assert.EndsWith("East side.stsw", shownFile);
            Assert.True(changed);
            Assert.Equal("A. Engineer", engineer);
        }

        [Fact]
        public void TheEngineeringLibrariesDialogShowsTheRegisteredLibraries()
        {
            string[] typeNodes = null;
            string[] libraryNodes = null;
            string[] materialNodes = null;

            RunParentWindow((form, model) =>
            {
                // The dialog shows the selected library in the units of the open project.
                model.ProjectManager.CreateProject(Path.Combine(m_directory, "Libraries.stsw"));

                // A material library of the product, as the library installer registers one.
                EngineeringLibraryService.SetEngineeringLibraryTypeInfo(StandardEngineeringLibraryType.HmiMaterialLibrary, new[] { HmiProductBeta.Test });
                // Creates Materials.xml in the test folder and registers it; the returned GUID is
                // then used to open the library for the product.
                Guid guid = EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(
                    Path.Combine(m_directory, "Materials.xml"), StandardEngineeringLibraryType.HmiMaterialLibrary, HmiProductBeta.Test);
                IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(guid, HmiProductBeta.Test);
                foreach (string material in new[] { "Concrete", "Ductile Iron", "PVC" })
                {
                    // Each Add gives a new row ID whose label is then set; Commit below writes the
                    // three rows.
                    int id = library.Add();
                    ((IEditField)library.ModelingElementField("Label")).SetValue(id, material);
                }
                library.Commit();

                WhenShown<EngineeringLibrariesForm>(dialog =>
                {
                    // The tree is searched for anywhere below the form, through each top-level
                    // control and all of its descendants.
                    TreeView tree = dialog.Controls.OfType<Control>().SelectMany(Descendants).OfType<TreeView>().First();
                    tree.ExpandAll();
                    Application.DoEvents();
                    typeNodes = tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                    // The first library under the first type node, or null when none is
                    // registered; that library's child nodes are its materials.
                    TreeNode libraryNode = tree.Nodes[0].Nodes.Cast<TreeNode>().FirstOrDefault();
                    libraryNodes = tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                    if (libraryNode != null)
                    {
                        materialNodes = libraryNode.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                        // Selects the first material when there is one, otherwise the library node
                        // itself.
                        tree.SelectedNode = libraryNode.Nodes.Count > 0 ? libraryNode.Nodes[0] : libraryNode;
                    }
                    Application.DoEvents();
                    Screenshot("engineering-libraries");
                    ((Button)dialog.Controls.Find("buttonClose", true).Single()).PerformClick();
                });
                // Tools > Engineering Libraries: every library type of the product, editable.
                using (EngineeringLibrariesForm dialog = new EngineeringLibrariesForm(model))
                {
                    // The modal dialog blocks here until the queued WhenShown timer clicks Close.
                    FormLibrary.ShowDialog(dialog, model.UserInterface.OwnerWindow, true);
                }
                model.ProjectManager.CurrentProject.Save(ProjectProperties.Default);
                model.ProjectManager.CloseCurrentProject(ProjectProperties.Default);
            });

            // One library type and one library, since only the material library type was
            // registered for the product.
            Assert.Single(typeNodes);
            Assert.Single(libraryNodes);
            Assert.StartsWith("Materials", libraryNodes[0]);
            Assert.Equal(new[] { "Concrete", "Ductile Iron", "PVC" }, materialNodes);
        }

        /// <summary>
        /// Opens the parent window as the programs do, runs whileOpen once it is shown, closes it
        /// and gives the exit code. A failure inside is thrown again after the window is closed.
        /// </summary>
        private int RunParentWindow(Action<SyrofenParentForm, TestApplicationModel> whileOpen)
        {
            // Built in the order the program's start-up uses: the model, then the form model, then
            // the form.
            TestApplicationModel model = new TestApplicationModel(m_directory);
            SyrofenParentFormModel formModel = new SyrofenParentFormModel(model);
            SyrofenParentForm form = new SyrofenParentForm(formModel);
            Exception failure = null;

            // Runs when the form first appears; the timer's 300 ms delay lets the window finish
            // showing before the body runs.
            form.Shown += (sender, e) =>
            {
                Timer timer = new Timer { Interval = 300 };
                timer.Tick += (s, a) =>
                {
                    // A one-shot timer: it is stopped and disposed before the body runs, so a
                    // modal dialog opened in the body cannot make it fire again.
                    timer.Stop();
                    timer.Dispose();
                    try
                    {
                        Application.DoEvents();
                        whileOpen(form, model);
                    }
                    catch (Exception ex)
                    {
                        // Kept instead of thrown on the UI thread, and thrown again after
                        // StartApplication returns.
                        failure = ex;
                    }
                    // Closed even after a failure, so the message loop ends and StartApplication
                    // can return.
                    form.Close();
                };
                timer.Start();
            };

            // A window left open (an unexpected prompt) is captured and closed after a minute,
            // and the test fails.
            Timer watchdog = new Timer { Interval = 60000 };
            watchdog.Tick += (s, a) =>
            {
                watchdog.Stop();
                Screenshot("hung");
                // An earlier failure from the body is kept in preference to the timeout.
                failure = failure ?? new TimeoutException("A window stayed open: " +
                    string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " '" + f.Text + "'")));
                // ToArray copies the list because closing a form changes OpenForms, and Reverse
                // closes the newest forms, such as dialogs, before the parent.
                foreach (Form open in Application.OpenForms.Cast<Form>().Reverse().ToArray())
                {
                    open.Close();
                }
            };
            watchdog.Start();

            // The window handle is set on the model before StartApplication, which blocks in its
            // message loop until the form closes.
            model.WindowOwner = form.Handle.ToInt32();
            form.StartApplication(ApplicationMode.Run);
            // Stopped once the loop has returned, so it cannot fire later.
            watchdog.Stop();
            watchdog.Dispose();

            if (failure != null)
            {
                // The failure is passed as the inner exception, so its own stack trace is kept.
                throw new Exception("Failed while the parent window was open: " + failure.Message, failure);
            }
            return model.ExitCode;
        }

        /// <summary>
        /// Runs act on the first visible form of type T once it appears (a modal dialog keeps the
        /// message loop running, so the timer fires while the dialog is up).
        /// </summary>
        private static void WhenShown<T>(Action<T> act) where T : Form
        {
            // Polls every 300 ms; after 100 polls with no form, about 30 seconds, it stops without
            // acting, and any dialog left open is then the watchdog's to close.
            Timer timer = new Timer { Interval = 300 };
            int ticks = 0;
            timer.Tick += (s, a) =>
            {
                // Only a visible form counts, so a dialog that has been built but not yet shown is
                // still waited for.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                {
                    if (++ticks > 100)
                    {
                        timer.Stop();
                    }
                    return;
                }
                timer.Stop();
                timer.Dispose();
                // Pumps pending messages so the dialog finishes showing before act reads its
                // controls.
                Application.DoEvents();
                try
                {
                    act(form);
                }
                finally
                {
                    // Closes the dialog if act left it open, including when act throws, so the
                    // modal call that opened it returns.
                    if (form.Visible)
                    {
                        form.Close();
                    }
                }
            };
            timer.Start();
        }

        private static TextBox InputBox(Form form, string fieldControlName)
        {
            // Single throws unless exactly one control of that name is found anywhere under the
            // form.
            Control field = form.Controls.Find(fieldControlName, true).Single();
            // The first TextBox directly inside the field control is taken as its input box.
            return field.Controls.OfType<TextBox>().First();
        }

        private static string InputText(Form form, string fieldControlName)
        {
            return InputBox(form, fieldControlName).Text;
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            // Depth first: the control itself, then each child's whole subtree in turn.
            yield return control;
            foreach (Control child in control.Controls)
            {
                foreach (Control descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }

        private static void Screenshot(string name)
        {
            string folder = Environment.GetEnvironmentVariable("SYROFEN_SCREENSHOTS");
            // With no folder set, nothing is captured and nothing is waited for.
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            // Pump, pause, pump, so pending painting is done before the capture.
            Application.DoEvents();
            System.Threading.Thread.Sleep(300);
            Application.DoEvents();
            Directory.CreateDirectory(folder);
            // Runs the import command to capture the whole root window into name.png in the
            // folder, waiting up to 20 seconds for it to finish.
            using (Process process = Process.Start(new ProcessStartInfo("import", "-window root \"" + Path.Combine(folder, name + ".png") + "\"") { UseShellExecute = false }))
            {
                process.WaitForExit(20000);
            }
        }
    }
}
