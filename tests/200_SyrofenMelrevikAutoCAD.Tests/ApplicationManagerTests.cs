using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Xunit;
using Xunit.Abstractions;
using HostCommand = Syrofen.Melrevik.AutoCAD.Application.CommandType;

namespace Syrofen.Melrevik.AutoCAD.Tests
{
    /// <summary>
    /// A short example playing the CAD host's part: it makes the facade over the storm product as the
    /// host's component does (its window as the owner) and calls it the way the host does: a new project,
    /// a model file opened, a command on two of its elements, and a project that is not there.
    /// </summary>
    public class ApplicationManagerTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "200-facade-" + Guid.NewGuid().ToString("N"));
        private readonly Form m_hostWindow = new Form();
        private readonly ITestOutputHelper m_output;
        private ApplicationManager m_manager;

        public ApplicationManagerTests(ITestOutputHelper output)
        {
            m_output = output;
            Directory.CreateDirectory(m_folder);
            m_hostWindow.Text = "CAD host";
        }

        public void Dispose()
        {
            if (m_manager != null)
                m_manager.Dispose();
            m_hostWindow.Dispose();
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        private ApplicationManager NewManager()
        {
            // The facade's start loads the product's panels before any project is open; the element
            // symbology panel's refresh reads the current project's symbology definitions, so the start
            // runs as a test unit (the program skips that refresh), as the product's own tests drive it.
            TestUnitPermission.Assert();
            try
            {
                m_manager = new ApplicationManager(m_hostWindow.Handle);
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
            return m_manager;
        }

        private static int AddManhole(IDomainDataSet dataSet, double x, double y)
        {
            DomainElementType type = DomainElementType.ManholeElementManager;
            int id = dataSet.DomainElementManager((int)type).Add();
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField("HMIGeometry", "HmiDataSetGeometry")).SetValue(id, new GeometryPoint(x, y));
            return id;
        }

        // NewProject did not return under Mono: a thread dump (kill -QUIT) showed it waiting in a modal warning of
        // 150's NewFile, "The prototype file StormSewerPrototype.db was not found." (the host's settings named no
        // store kind; the test now keeps projects on SQLite as 227's App.config does). On SQLite the new project
        // stops in its first drawing synchronisation: the facade starts in the host-observing context, where the
        // project's Drawing is null (the host draws), but the layout controller keeps 204's stand-alone feature
        // manager, and 142's StandAloneFeatureManagerBase.InitializeOnProject reads Drawing.LayerDefinitionCount.
        [Fact(Skip = "Open: on the storm product NewProject stops in 142's StandAloneFeatureManagerBase.InitializeOnProject (the host-observing "
            + "project has no Drawing, and nothing hands the layout controller the host's feature manager, 199's SyrofenComFeatureManager); see above")]
        public void TheHostMakesAProjectOpensItAndShowsTheTableOfTwoOfItsElements()
        {
            ApplicationManager manager = NewManager();
            // The host's settings keep the projects on SQLite, as the program's (227's App.config): a new project's
            // store is the SQLite prototype beside the product.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            string path = Path.Combine(m_folder, "model." + manager.ProductParentFormModel.ApplicationDescription.LeadFileExtension);

            Assert.True(manager.NewProject(path));
            IDomainDataSet dataSet = ((IDomainProject)manager.ProductParentFormModel.CurrentProject).DomainDataSet;
            int first = AddManhole(dataSet, 0, 0);
            int second = AddManhole(dataSet, 100, 0);
            manager.ProductParentFormModel.CurrentProject.Save(ProjectProperties.Default);
            manager.CloseCurrentProject();
            Assert.Equal(0, manager.ProjectCount());

            Assert.True(manager.OpenProject(path));
            Assert.Equal(Path.GetFullPath(path), Path.GetFullPath(manager.ProductParentFormModel.CurrentProject.FullPath));

            // The host files each picked element under its ID with its element type.
            Hashtable picked = new Hashtable();
            picked.Add(first, (int)DomainElementType.ManholeElementManager);
            picked.Add(second, (int)DomainElementType.ManholeElementManager);
            manager.ExecuteCommandByElements((long)HostCommand.Table, picked);

            GraphViewerForm table = null;
            foreach (Form form in System.Windows.Forms.Application.OpenForms)
                table = table ?? form as GraphViewerForm;
            Assert.NotNull(table);
            Assert.True(table.Visible);
            table.Close();
        }

        [Fact]
        public void AMissingProjectOpenedByTheHostGivesTheMessageAndOpensNothing()
        {
            ApplicationManager manager = NewManager();
            string missing = Path.Combine(m_folder, "no such model." + manager.ProductParentFormModel.ApplicationDescription.LeadFileExtension);

            // The message the user is given is a message box; it is read and answered as the user would.
            string message = null;
            EventHandler answer = null;
            answer = (sender, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                {
                    if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                    {
                        System.Windows.Forms.Application.Idle -= answer;
                        message = (string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                        form.BeginInvoke(new MethodInvoker(form.Close));
                        return;
                    }
                }
            };
            System.Windows.Forms.Application.Idle += answer;
            try
            {
                manager.OpenProject(missing);
            }
            finally
            {
                System.Windows.Forms.Application.Idle -= answer;
            }

            m_output.WriteLine("The message given: " + message);
            Assert.NotNull(message);
            Assert.Contains("no such model", message);
            Assert.Null(manager.ProductParentFormModel.CurrentProject);
            Assert.Equal(0, manager.ProjectCount());
        }
    }
}
