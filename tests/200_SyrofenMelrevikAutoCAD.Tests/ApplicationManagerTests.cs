using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using AcadInterop;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.ComInterfaces;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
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
        private unsafe CSyrofenComponent* m_component;

        public ApplicationManagerTests(ITestOutputHelper output)
        {
            m_output = output;
            Directory.CreateDirectory(m_folder);
            m_hostWindow.Text = "CAD host";
        }

        public unsafe void Dispose()
        {
            if (m_manager != null)
                m_manager.Dispose();
            if (m_component != null)
            {
                CSyrofenComComponentData.SetValueByComponent(null);
                m_component->ApplicationManager = null;
                m_component->FeatureManager = null;
                m_component->BatchFeatureManager = null;
                Marshal.FreeHGlobal((IntPtr)m_component);
            }
            m_hostWindow.Dispose();
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        private ApplicationManager NewManager()
        {
            return NewManager(null, null);
        }

        private ApplicationManager NewManager(IFeatureManager hostFeatureManager, IBatchFeatureManager hostBatchFeatureManager)
        {
            // The facade's start loads the product's panels before any project is open; the element
            // symbology panel's refresh reads the current project's symbology definitions, so the start
            // runs as a test unit (the program skips that refresh), as the product's own tests drive it.
            TestUnitPermission.Assert();
            try
            {
                m_manager = new ApplicationManager(m_hostWindow.Handle, hostFeatureManager, hostBatchFeatureManager);
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
            return m_manager;
        }

        private static int AddElement(IDomainDataSet dataSet, DomainElementType type, double x, double y)
        {
            int id = dataSet.DomainElementManager((int)type).Add();
            // A node is placed; a conduit is reported with no geometry of its own.
            if (type != DomainElementType.ConduitElementManager)
                ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField("HMIGeometry", "HmiDataSetGeometry")).SetValue(id, new GeometryPoint(x, y));
            return id;
        }

        // The projects are kept on SQLite, as 227's App.config does (with no store kind named, 150's NewFile warns that
        // the prototype StormSewerPrototype.db is not there). The facade starts in the host-observing context, where the
        // project has no Drawing of its own (the host draws): the host's component hands its feature managers to the
        // facade, which gives them to the layout controller before the UI model is made (the product's own are the
        // stand-alone ones, whose InitializeOnProject reads the project's Drawing).
        [Fact]
        public void TheHostMakesAProjectDrawnByItsOwnFeatureManagerAndOpensIt()
        {
            HostMakesAndOpensAProject(false, DomainElementType.ManholeElementManager, DomainElementType.ManholeElementManager);
        }

        // The command on two picked elements is the host's report of them (the facade's report command, 141's report of
        // several elements: one table of each element's fields). The host's graph and table commands open 141's graph
        // viewer, which registers with the graph list; the storm product (StormCAD) has no extended period simulation,
        // so it makes no graph list, and its own selection menu offers the graph and the table only where it has one
        // (204's StormSewerProductDomainSelectionTool, supportsEPS). The report it offers for every selection.
        [Fact]
        public void TheHostShowsTheReportOfTwoElementsOfAnOpenedProject()
        {
            HostMakesAndOpensAProject(true, DomainElementType.ManholeElementManager, DomainElementType.ManholeElementManager);
        }

        // Elements of other storm types: each of their real fields names a formatter the product registers (137's schema
        // texts), and a standard field's row reads its label from the string tables (the notes field's key is 131's).
        [Fact]
        public void TheHostShowsTheReportOfACatchBasinAndAnOutfall()
        {
            HostMakesAndOpensAProject(true, DomainElementType.CatchBasinElementManager, DomainElementType.OutfallElementManager);
        }

        [Fact]
        public void TheHostShowsTheReportOfAConduit()
        {
            HostMakesAndOpensAProject(true, DomainElementType.ConduitElementManager, DomainElementType.OutfallElementManager);
        }

        private unsafe void HostMakesAndOpensAProject(bool showTheReport, params DomainElementType[] types)
        {
            // The host's component makes its feature managers, which draw in the host, and the facade
            // over them; it keeps all three, as the handlers read them from it.
            SyrofenComBatchFeatureManager hostBatch = new SyrofenComBatchFeatureManager();
            SyrofenComFeatureManager hostFeatures = new SyrofenComFeatureManager();
            hostFeatures.m_pBatchManager = hostBatch;
            ApplicationManager manager = NewManager(hostFeatures, hostBatch);
            m_component = (CSyrofenComponent*)Marshal.AllocHGlobal(sizeof(CSyrofenComponent));
            *m_component = default(CSyrofenComponent);
            m_component->ApplicationManager = manager;
            m_component->FeatureManager = hostFeatures;
            m_component->BatchFeatureManager = hostBatch;
            CSyrofenComComponentData.SetValueByComponent(m_component);
            Assert.Same(hostFeatures, manager.ProductParentFormModel.LayoutController.FeatureManager);

            // The host's settings keep the projects on SQLite, as the program's (227's App.config): a new project's
            // store is the SQLite prototype beside the product.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            // The host's user has answered the change-tracking options before (track none, ask no more),
            // so a new or opened project asks nothing; the user's own answers are put back at the end.
            IGlobalUserOptions options = manager.ProductApplicationModel.UserOptions;
            bool prompt = options.ShowChangeTrackingOptionsPrompt;
            int newTracking = options.DefaultChangeTrackingNewProject, openTracking = options.DefaultChangeTrackingOpenProject;
            options.ShowChangeTrackingOptionsPrompt = false;
            options.DefaultChangeTrackingNewProject = (int)NewProjectChangeTracking.DoNotTrack;
            options.DefaultChangeTrackingOpenProject = (int)OpenProjectChangeTracking.DoNotTrack;
            // Open: with the host's automatic refresh on, the open's annotation refresh stops in 136's
            // DomainElementManagerBase.SupportedFields: the prototype's annotation definitions name element
            // types the storm dataset type does not declare (-20463, 76043, 20222, ...), whose managers have
            // no DomainElementType. The host's user has it off here.
            bool autoRefresh = manager.AutoRefresh;
            manager.AutoRefresh = false;
            try
            {
                MakeOpenAndShowTheReport(manager, hostFeatures, showTheReport, types);
            }
            finally
            {
                manager.AutoRefresh = autoRefresh;
                options.ShowChangeTrackingOptionsPrompt = prompt;
                options.DefaultChangeTrackingNewProject = newTracking;
                options.DefaultChangeTrackingOpenProject = openTracking;
            }
        }

        private void MakeOpenAndShowTheReport(ApplicationManager manager, SyrofenComFeatureManager hostFeatures, bool showTheReport, DomainElementType[] types)
        {
            string path = Path.Combine(m_folder, "model." + manager.ProductParentFormModel.ApplicationDescription.LeadFileExtension);

            Assert.True(manager.NewProject(path));
            IDomainDataSet dataSet = ((IDomainProject)manager.ProductParentFormModel.CurrentProject).DomainDataSet;
            // The host files each picked element under its ID with its element type.
            Hashtable picked = new Hashtable();
            int last = 0;
            for (int i = 0; i < types.Length; i++)
            {
                last = AddElement(dataSet, types[i], 100 * i, 0);
                picked.Add(last, (int)types[i]);
            }
            manager.ProductParentFormModel.CurrentProject.Save(ProjectProperties.Default);
            manager.CloseCurrentProject();
            Assert.Equal(0, manager.ProjectCount());

            Assert.True(manager.OpenProject(path));
            Assert.Equal(Path.GetFullPath(path), Path.GetFullPath(manager.ProductParentFormModel.CurrentProject.FullPath));
            // The host's feature manager follows the opened project.
            Assert.Same(manager.ProductParentFormModel.CurrentProject, hostFeatures.Project);
            Assert.Equal(Array.FindAll(types, type => type == types[0]).Length, ((IDomainProject)manager.ProductParentFormModel.CurrentProject).DomainDataSet.DomainElementManager((int)types[0]).ElementIDs().Count);
            if (!showTheReport)
                return;

            // A message box is read and answered as the user would; the report's preview (a dialog) is read (its pages)
            // and closed.
            string message = null;
            int previewPages = -1;
            EventHandler answer = (sender, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                {
                    if (form.GetType().Name == "MessageBoxForm" && form.Visible && message == null)
                    {
                        message = (string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                        form.BeginInvoke(new MethodInvoker(form.Close));
                        return;
                    }
                    if (form.GetType().Name == "PrintPreviewFormEx" && form.Visible && previewPages < 0)
                    {
                        object printControl = form.GetType().GetProperty("PrintControl").GetValue(form, null);
                        previewPages = (int)printControl.GetType().GetProperty("PageCount").GetValue(printControl, null);
                        form.BeginInvoke(new MethodInvoker(form.Close));
                        return;
                    }
                }
            };
            System.Windows.Forms.Application.Idle += answer;
            try
            {
                manager.ExecuteCommandByElements((long)HostCommand.CreatePipeFlowdownReport, picked);
            }
            finally
            {
                System.Windows.Forms.Application.Idle -= answer;
            }
            m_output.WriteLine("The message given: " + message);
            Assert.Null(message);
            Assert.True(previewPages > 0);

            // The rows of the last element's report, as the report's sections label them.
            IReportGenerator generator = manager.ProductApplicationModel.EditorModelFactory.GetDomainReportEditorModelFor((int)picked[last], last).NewReportGenerator(last);
            System.Collections.Generic.List<string> labels = new System.Collections.Generic.List<string>();
            foreach (IReportSection section in generator.ReportSections)
                foreach (IFieldDefinition field in section.FieldDefinitions)
                    labels.Add(field.Label);
            m_output.WriteLine(string.Join(", ", labels));
            Assert.Contains("Notes", labels);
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
