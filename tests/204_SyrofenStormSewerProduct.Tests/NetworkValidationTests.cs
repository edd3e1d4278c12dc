using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The job: validate a network with a conduit that has no stop node. The storm product started in Main's order
    // (StormProductStartTests.StartInMainsOrder) creates a new storm project; a manhole and a conduit leaving it with no
    // stop node are added to its store, the gravity engine (GVF) made the scenario's engine, and the product's validate
    // action (the factory's GetValidateAction) runs; its message boxes are closed as they come. Under the licence stand-in
    // the validation stops at the product's solver check, before the network is read.
    [Collection("Application descriptions")]
    public class NetworkValidationTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "204-validate-" + Guid.NewGuid().ToString("N"));

        public NetworkValidationTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void ValidatingANetworkWithAConduitWithNoStopNodeSaysTheSolverIsNotLicensed()
        {
            IApplicationModel applicationModel;
            IApplicationDescription description;
            StormSewerProductParentFormUIModel uiModel = StormProductStartTests.StartInMainsOrder(out applicationModel, out description);
            // 141's window, which Main makes next: the validation's message boxes take it as their owner (the application model
            // is handed it as a host hands its window, as the window's start would).
            GraphicalDrawingParentForm window = new GraphicalDrawingParentForm(uiModel);
            ((GraphicalApplicationModel)applicationModel).SetCOMUserInterface(window);
            IProjectManager manager = ((IProjectApplicationModel)applicationModel).ProjectManager;
            manager.CreateProject(Path.Combine(m_folder, "storm." + description.LeadFileExtension));
            IDomainProject project = (IDomainProject)manager.CurrentProject;
            try
            {
                IDomainDataSet dataSet = project.DomainDataSet;
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                int manhole = Add(dataSet, DomainElementType.ManholeElementManager, "MH-1", new GeometryPoint(0.0, 0.0));
                Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", manhole, 100.0);
                Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", manhole, 106.0);
                int conduit = Add(dataSet, DomainElementType.ConduitElementManager, "CO-1", new[] { new GeometryPoint(0.0, 0.0), new GeometryPoint(200.0, 0.0) });
                Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStartNodeID", conduit, manhole);
                dataSet.SetActiveEngineForScenario(scenarioID, "GVFEngine");

                List<string> shown = new List<string>();
                EventHandler idle = (sender, e) =>
                {
                    foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToArray())
                    {
                        shown.Add(form.Text + ": " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
                        form.Close();
                    }
                };
                System.Windows.Forms.Application.Idle += idle;
                bool validated;
                TestUnitPermission.Assert();
                try
                {
                    validated = ((IDomainApplicationModel)applicationModel).GetActionFactory<StormSewerProductActionFactory>().GetValidateAction(scenarioID).Execute();
                }
                finally
                {
                    TestUnitPermission.RevertAssert();
                    System.Windows.Forms.Application.Idle -= idle;
                }

                // The licence check stays in force: the storm product (a SUDA-kind description) takes its solvers from the
                // licensed product, and the licence stand-in licenses none, so the validation reports (in its SUDA-kind message) that the solver is
                // not supported (in the project's messages and a message box) and validates nothing.
                IUserNotification[] messages = project.UserNotificationManager.Elements().Cast<IUserNotification>().ToArray();
                Assert.False(validated);
                Assert.Equal(new[] { "SUDANumericalSolverNotSupported" }, messages.Select(m => m.MessageKey).ToArray());
                Assert.Single(shown);
            }
            finally
            {
                ((IDataSourceConnection)project.DomainDataSet.DomainDataSetManager.DataSource).Close();
                window.Dispose();
            }
        }

        private static int Add(IDomainDataSet dataSet, DomainElementType type, string label, object geometry)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, geometry);
            return id;
        }

        private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }
    }
}
