/*
 * Starts the storm product as the start tests do, attaches a graphical parent form to it and
 * creates a project file in a per-instance temporary folder. Dispose closes that project, disposes
 * the window and removes the folder. The test draws two manholes and a conduit through the
 * layout's domain manager. It then reads their geometry back from the domain data set, with each
 * field's working unit set to feet, so drawing and model can be compared. The test is in the
 * "Application descriptions" collection, so xUnit does not run it in parallel with the other tests
 * in that collection.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Drawing;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // Drawing on a new project of the product's start: the layout's domain manager writes the clicked points in feet,
    // and the layout controller draws each added element from the model, so the drawing's offset (taken from the first
    // element drawn) and the elements' places are in the same unit as the clicks.
    [Collection("Application descriptions")]
    public class DrawnConduitFromStartTests : IDisposable
    {
        /// <summary>
        /// A GUID per instance keeps each test's project folder apart.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "204-drawn-" + Guid.NewGuid().ToString("N"));
        private readonly StormSewerProductParentFormUIModel m_ui;
        private readonly GraphicalDrawingParentForm m_window;
        private readonly IProjectManager m_manager;

        public DrawnConduitFromStartTests()
        {
            Directory.CreateDirectory(m_folder);
            IApplicationModel applicationModel;
            IApplicationDescription description;
            m_ui = StormProductStartTests.StartInMainsOrder(out applicationModel, out description);
            m_window = new GraphicalDrawingParentForm(m_ui);
            ((GraphicalApplicationModel)applicationModel).SetCOMUserInterface(m_window);
            m_manager = ((IProjectApplicationModel)applicationModel).ProjectManager;
            // The project file takes the description's lead file extension, so the manager creates
            // the product's own file type.
            m_manager.CreateProject(Path.Combine(m_folder, "storm." + description.LeadFileExtension));
        }

        public void Dispose()
        {
            m_manager.CloseCurrentProject(ProjectProperties.Default);
            m_window.Dispose();
            // An IOException is swallowed, so a file still held open in the folder does not fail
            // the test after it has run.
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void AManholeDrawn50FeetFromAnotherEndsA50FootConduitWhereItWasClicked()
        {
            ILabeledElementDomainProject project = (ILabeledElementDomainProject)m_manager.CurrentProject;
            DomainManagerBase domain = (DomainManagerBase)m_ui.LayoutController.DomainManager;
            ILayerDefinition manholes = ((IGraphicalProject)project).Drawing.GetLayerDefinition((int)DomainElementType.ManholeElementManager);
            // The first manhole goes at (1000, 1000).
            int up = domain.CreateNode((int)DomainElementType.ManholeElementManager, new GeometryPoint(1000, 1000), project);
            // Its place is read back from its drawing object rather than reusing (1000, 1000), so
            // the second click is measured from where the first manhole was actually drawn.
            GeometryPoint from = ((INodeDrawingObject)manholes.GetDrawingObject(up)).Location;
            // Fifty units east of the first manhole, in the same units as the clicks (feet).
            GeometryPoint to = new GeometryPoint(from.X + 50, from.Y);
            int down = domain.CreateNode((int)DomainElementType.ManholeElementManager, to, project);
            // The conduit's points are the two clicks, and its ends are the two manholes, given by
            // element type and id.
            int conduit = domain.CreateLink((int)DomainElementType.ConduitElementManager, new[] { from, to },
                new ElementIdentifier((int)DomainElementType.ManholeElementManager, up), new ElementIdentifier((int)DomainElementType.ManholeElementManager, down), project);

            // The manhole is drawn where it was clicked, and the conduit, 50 ft long, runs between the manholes' places.
            Assert.Equal(to, ((INodeDrawingObject)manholes.GetDrawingObject(down)).Location);
            IDomainElementManager conduits = project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            IUnitizedField length = (IUnitizedField)conduits.DomainElementField("HMIGeometryScaledLength", "HmiDataSetGeometry");
            // Setting the working unit to feet makes the length read in feet, whatever the
            // project's display unit; the check allows 6 decimal places.
            length.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            Assert.Equal(50.0, length.GetDoubleValue(conduit), 6);
            IGeometryPointField places = (IGeometryPointField)project.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            IGeometryPolylineField points = (IGeometryPolylineField)conduits.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            // Both fields read in feet, so the conduit's end points must equal the manholes'
            // places exactly.
            places.WorkingUnitIndex = points.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            Assert.Equal(new[] { places.GetPoint(up), places.GetPoint(down) }, points.GetPoints(conduit));
        }
    }
}
