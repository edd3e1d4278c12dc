/*
 * Drives the i-model publishing form from start to finish without a user. The constructor copies
 * the engine's files into a per-run temporary folder and records them under an installed-product
 * registry key. It then writes a storm-sewer prototype database and names its numeric formatters,
 * builds the application model, registers the plug-in location under the application's name and
 * creates a project. The single test shows the form modally while a WinForms timer on the same UI
 * thread acts as the user: it checks the manhole and conduit rows, presses OK, fills in the save
 * dialog that follows, records message-box text and finally presses Close. Dispose closes the
 * remaining forms, stops the project manager, deletes both registry keys built from the same
 * registry root, product key and application name, and removes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Syrofen.DesignStandards.Forms.Tests;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.DataExchange.IModel.Forms.Application;
using Syrofen.Domain.DataExchange.IModel.Forms.Forms;
using Syrofen.Domain.DataExchange.IModel.Forms.Support;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Domain.DataExchange.IModel.Forms.Tests
{
    using Application = System.Windows.Forms.Application;

    /// <summary>
    /// The publishing dialog on a storm-sewer model (139) under X (Xvfb), as 141's publish action
    /// opens it: the manhole and conduit types are chosen, OK asks for the i-model's name and
    /// publishes. The engine is the installed stand-in (found in the registry, with the generic
    /// plug-in registered as the installer registers it); it answers that it published nothing,
    /// and the dialog shows that.
    /// </summary>
    public class PublishingDialogTests : IDisposable
    {
        /// <summary>
        /// Evaluated once per process: if the 32-bit view node exists under HKLM, every key goes
        /// below it, otherwise below the plain software path; setup and teardown both build their
        /// paths from this value.
        /// </summary>
        private static readonly string Bentley = ReadView();
        /// <summary>
        /// A fresh GUID in "N" format (32 hex digits, no dashes) gives each test instance its own
        /// folder for the engine copy, the prototype, imodel.cfg and the project.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "128-publish-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Used as the subkey name in both the installed-products and the extension-discovery
        /// trees, so Dispose deletes exactly this run's keys.
        /// </summary>
        private readonly string m_productKey = "IModelEngineStandIn-" + Guid.NewGuid().ToString("N");
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Storm sewer" };
        private readonly StormSewerApplicationModel m_model;

        private static string ReadView()
        {
            // OpenSubKey returns null when the node is missing; a using over null is allowed and
            // disposes nothing.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Bentley"))
                return key != null ? @"Software\Wow6432Node\Bentley" : @"Software\Bentley";
        }

        public PublishingDialogTests()
        {
            Directory.CreateDirectory(m_directory);
            string engine = Path.Combine(m_directory, "engine");
            Directory.CreateDirectory(engine);
            // File.Copy throws if any of the five files is missing from the test's base directory,
            // which stops the constructor before any registry key is written.
            foreach (string file in new[] { "IModelEngineForHAndH.exe", "Bentley.IModelToolkit.Api.dll", "Bentley.IModelToolkit.IpcServiceContract.dll", "Bentley.Collections.dll", "Bentley.Serialization.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(engine, file));
            // CreateSubKey opens or creates the key; ProgramPath points at the engine copy in this
            // run's folder.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Bentley + @"\Installed_Products\" + m_productKey))
            {
                key.SetValue("ProductName", "IModelEngineForHAndH");
                key.SetValue("Version", "081107");
                key.SetValue("DisplayProductName", "i-model engine (stand-in)");
                key.SetValue("DisplayVersion", "08.11.07");
                key.SetValue("ProgramPath", engine);
            }

            // Mono's file dialog starts without the folder and names other runs left behind.
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig")
                ?.GetMethod("RemoveAllClassValues", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(null, new object[] { "FileDialog" });
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            // NameFormatters edits the prototype file just written, before the model is created
            // over this folder.
            StormSewerDatabaseFile.WritePrototype(Path.Combine(m_directory, StormSewerDatabaseFile.PrototypeName));
            NameFormatters(Path.Combine(m_directory, StormSewerDatabaseFile.PrototypeName));
            m_model = new StormSewerApplicationModel(m_directory, m_window);
            // LicensedFeatureSet is read only for its effect, under an asserted test permission;
            // the finally reverts the assert even if the read throws.
            TestUnitPermission.Assert();
            try
            {
                _ = m_model.LicensedFeatureSet;
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }

            // The product's plug-in for this engine, registered where the installer puts it, in
            // the toolkit folder that holds the engine's configuration file.
            File.WriteAllText(Path.Combine(m_directory, "imodel.cfg"), "# i-model engine configuration\n");
            // The key path contains the application name from the model's description, so it can
            // only be built once m_model exists; Location names the plug-in assembly in the same
            // folder as imodel.cfg.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Bentley + @"\Extension Discovery\Extensions\" + m_model.Description.ApplicationName + @"\8.11.7\" + m_productKey))
                key.SetValue("Location", Path.Combine(m_directory, "Syrofen.Domain.DataExchange.IModelPlugIn.dll"));

            // The window is shown before the project is created and before the dialog is shown
            // with its owner window.
            m_window.Show();
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Drains.stsw"));
        }

        public void Dispose()
        {
            // ToArray takes a snapshot, because closing a form changes Application.OpenForms while
            // it is being enumerated.
            foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != m_window).ToArray())
                open.Close();
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            // With false as the second argument, a key that is already missing is not an error.
            Registry.LocalMachine.DeleteSubKeyTree(Bentley + @"\Installed_Products\" + m_productKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(Bentley + @"\Extension Discovery\Extensions\" + m_model.Description.ApplicationName + @"\8.11.7\" + m_productKey, false);
            try
            {
                // An IOException, for example from a file still in use, is ignored and leaves the
                // folder behind.
                Directory.Delete(m_directory, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// The product's model names a formatter for each of its unitized fields (the publish looks
        /// each up by name); 139's schema leaves these manhole and conduit fields without one: the
        /// geometry's coordinates, a node's rotation and a structure's headloss coefficients, named
        /// as their neighbours in the schema are.
        /// </summary>
        private static void NameFormatters(string fileName)
        {
            // Works on the prototype file directly: schema changes are made between
            // BeginSchemaEdit and EndSchemaEdit, and the source is closed afterwards.
            StormSewerDataSource source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Open();
            IDomainDataSetType dataSetType = source.StormSewerDomainDataSet.DomainDataSetType();
            source.BeginSchemaEdit();
            // A formatter is added only when its name is absent, so a prototype that already has
            // one gets no duplicate.
            foreach (string name in new[] { "coordinate", "angle", "coefficient" })
                if (!dataSetType.NumericFormatters().Contains(name))
                    dataSetType.AddNumericFormatter(name);
            // The geometry and node-rotation fields take the coordinate and angle formatters, and
            // the three headloss fields share the coefficient formatter.
            dataSetType.AlternativeType("HmiDataSetGeometry").FieldType("HMIGeometry").NumericFormatterName = "coordinate";
            dataSetType.AlternativeType("HmiDataSetGeometry").FieldType("HmiDataSetGeometry_NodeRotation").NumericFormatterName = "angle";
            foreach (string name in new[] { "StandardType_StandardHeadlossCoefficient", "GenericType_UpstreamHeadlossCoefficient", "GenericType_DownstreamHeadlossCoefficient" })
                dataSetType.AlternativeType("Headloss").FieldType(name).NumericFormatterName = "coefficient";
            source.EndSchemaEdit();
            source.Close();
        }

        /// <summary>
        /// Reads a private instance field declared on the given type. For a wrong name GetField
        /// returns null and GetValue then throws a NullReferenceException, which the tick handler
        /// records as an error.
        /// </summary>
        private static object Field(object owner, Type type, string name)
        {
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Clicks the button after this timer tick: the click opens a modal window, whose own loop
        /// runs the timer again only once the tick has returned.
        /// </summary>
        private static void Click(Form form, Button button)
        {
            form.BeginInvoke((MethodInvoker)button.PerformClick);
        }

        [Fact]
        public void PublishingTheChosenElementTypesReachesTheEngineWhichAnswersThatNothingWasPublished()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            IDomainDataSet dataSet = project.DomainDataSet;
            // The same ints are compared with each list row's DomainElementTypeID and with the
            // recorded selection.
            int manhole = (int)DomainElementType.ManholeElementManager, conduit = (int)DomainElementType.ConduitElementManager;
            dataSet.DomainElementManager(manhole).Add();
            dataSet.DomainElementManager(conduit).Add();
            // The save dialog is filled with this path, and the final assertion requires that no
            // file exists there.
            string target = Path.Combine(m_directory, "Drains.i.dgn");

            // An empty identifier array, a new plug-in context and the Syrofen engine context; the
            // null arguments are passed as they are.
            var formModel = new IModelPublishingFormModel(m_model, project, new ElementIdentifier[0], null, null,
                new IModelPlugInContext(), IModelEngineContext.NewSyrofenEngineContext(), null);
            var dialog = new IModelPublishingForm(formModel);
            var messages = new List<string>();
            var chosen = new List<string>();
            var errors = new List<Exception>();
            bool checkedTypes = false, published = false;
            // A WinForms timer ticks on the UI thread inside the modal loop that ShowDialog runs,
            // so its handler can touch the forms directly.
            var timer = new Timer { Interval = 200 };
            int ticks = 0;
            timer.Tick += (s, e) =>
            {
                // 600 ticks at 200 ms each is about two minutes. Past that the timer stops and the
                // dialog closes, so ShowDialog returns and the assertions report how far the run
                // got.
                if (++ticks > 600)
                {
                    timer.Stop();
                    dialog.Close();
                    return;
                }
                try
                {
                    // Forms are recognised by runtime type name. A visible message box or file
                    // dialog is handled first and ends the tick, so the publishing dialog is
                    // driven only while neither is open.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (!form.Visible)
                            continue;
                        if (form.GetType().Name == "MessageBoxForm")
                        {
                            // The box's private text is recorded before the box is closed; closing
                            // it returns control to the code that showed it.
                            messages.Add((string)Field(form, form.GetType(), "msgbox_text"));
                            form.Close();
                            return;
                        }
                        if (form.GetType().Name == "DialogForm")
                        {
                            // From the dialog form the handler reaches the owning FileDialog, then
                            // its folder lister and that lister's worker thread; while the thread
                            // is still listing, the tick waits for a later one.
                            FileDialog files = (FileDialog)Field(form, form.GetType(), "owner");
                            object folderLister = Field(files, typeof(FileDialog), "vfs");
                            var listing = (System.Threading.Thread)Field(folderLister, folderLister.GetType(), "worker");
                            if (listing != null && listing.IsAlive)
                                return;
                            ((ComboBox)Field(files, typeof(FileDialog), "fileNameComboBox")).Text = target;
                            // The full target path is typed in, and the save button is clicked
                            // through BeginInvoke.
                            Click(form, (Button)Field(files, typeof(FileDialog), "openSaveButton"));
                            return;
                        }
                    }
                    // Three phases guarded by flags: one tick checks the types, a later tick
                    // records the selection and clicks OK, and once a message has arrived after
                    // publishing, Close is pressed.
                    if (!checkedTypes && dialog.Visible)
                    {
                        // The element types: only the manholes and conduits are checked in the
                        // dialog's list, which hands each check on to its model.
                        ListView list = (ListView)Field(Field(dialog, typeof(IModelPublishingForm), "listViewControlDomainElementTypes"), typeof(ListViewControl), "m_listView");
                        // Rows are matched to the editor model's elements by index, so both must
                        // be in the same order.
                        for (int position = 0; position < list.Items.Count; position++)
                        {
                            int type = ((IModelPublishingElementTypeManagerElement)formModel.DomainElementTypesListViewEditorModel.Elements[position]).DomainElementTypeID;
                            list.Items[position].Checked = type == manhole || type == conduit;
                        }
                        checkedTypes = true;
                    }
                    else if (!published && dialog.Visible)
                    {
                        // The selection is read from the manager one tick after the boxes were
                        // checked, so the assertion sees what the model holds rather than the list
                        // view.
                        chosen.AddRange(formModel.IModelPublishingElementTypeManager.Elements().Cast<IModelPublishingElementTypeManagerElement>()
                            .Where(t => t.IsSelected).Select(t => t.DomainElementTypeID.ToString()));
                        published = true;
                        // OK opens the save dialog modally, so it is clicked through BeginInvoke
                        // and this tick returns first.
                        Click(dialog, (Button)Field(dialog, typeof(IModelPublishingForm), "m_buttonOK"));
                    }
                    else if (published && messages.Count > 0 && dialog.Visible)
                    {
                        // The timer stops before Close is pressed, so no later tick runs against a
                        // closing dialog.
                        timer.Stop();
                        ((Button)Field(dialog, typeof(IModelPublishingForm), "m_buttonClose")).PerformClick();
                    }
                }
                catch (Exception error)
                {
                    // Any exception in a tick is kept for the first assertion; stopping the timer
                    // and closing the dialog ends ShowDialog.
                    errors.Add(error);
                    timer.Stop();
                    dialog.Close();
                }
            };
            // Exceptions outside the handler's try, such as from a click posted with BeginInvoke,
            // reach Application.ThreadException and are recorded as well.
            System.Threading.ThreadExceptionEventHandler record = (s, e) => errors.Add(e.Exception);
            Application.ThreadException += record;
            timer.Start();
            try
            {
                // Blocks until the dialog closes; every tick runs inside this modal loop.
                FormLibrary.ShowDialog(dialog, m_model.UserInterface.OwnerWindow, true);
            }
            finally
            {
                // The finally removes the handler even if ShowDialog throws, so later code does
                // not record into this list.
                timer.Dispose();
                Application.ThreadException -= record;
            }

            // The joined exception texts become the failure message.
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // Both sides are sorted, so the order in which the types were selected does not
            // matter.
            Assert.Equal(new[] { manhole.ToString(), conduit.ToString() }.OrderBy(t => t), chosen.OrderBy(t => t));
            // Exactly one message box is expected.
            Assert.Equal(new[] { "The i-model publishing engine is a stand-in (no CAD host): no i-model was published." }, messages);
            Assert.False(File.Exists(target));
        }
    }
}
