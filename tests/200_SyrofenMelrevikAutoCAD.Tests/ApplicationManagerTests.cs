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
            m_manager = new ApplicationManager(m_hostWindow.Handle);
            return m_manager;
        }

        private static int AddManhole(IDomainDataSet dataSet, double x, double y)
        {
            DomainElementType type = DomainElementType.ManholeElementManager;
            int id = dataSet.DomainElementManager((int)type).Add();
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField("HMIGeometry", "HmiDataSetGeometry")).SetValue(id, new GeometryPoint(x, y));
            return id;
        }

        [Fact(Skip = "Open: the facade's start stops in the product's lazy panel start (GraphicalParentFormUIModelBase.DoLazyInitialization): 173's DrawingNavigatorUserControl.resx has no imageList.ImageStream, so its InitializeComponent's ImageCollection.SetKeyName(0) throws IndexOutOfRangeException; past it (tried with the lazy panel start left out) NewProject stops at the storm product's missing "
            + "prototype database (hfa.error.ProjectExceptionMissingPrototypeFile), which p52db makes")]
        public void TheHostMakesAProjectOpensItAndShowsTheTableOfTwoOfItsElements()
        {
            ApplicationManager manager = NewManager();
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

        [Fact(Skip = "Open: the facade's start stops in the product's lazy panel start (GraphicalParentFormUIModelBase.DoLazyInitialization): 173's DrawingNavigatorUserControl.resx has no imageList.ImageStream, so its InitializeComponent's ImageCollection.SetKeyName(0) throws IndexOutOfRangeException; past it (tried with the lazy panel start left out) this test passes: the message given is "
            + "'The project file <path> was not found.'")]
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
