using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Moq;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Tools;
using Syrofen.Drawing.Domain.Tests;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Drawing.Control.Tests
{
    public class SelectionDeleteTests
    {
        /// <summary>
        /// The selection tool on the window's drawing control: a rectangle dragged from an empty
        /// corner over the whole drawn network selects both manholes and the conduit, and Delete
        /// removes them from the model in one undoable step.
        /// </summary>
        // Open, and not a fault of the project's joining: the rectangle reaches the selection
        // tool's group selection, which picks each layer through GLDrawingControl.SelectOnLayer
        // and so through the drawing device's primitive drawing (SelectElements/SelectPolylines).
        // The OpenGL device picks in its native renderer (160's src/Native stand-in: no OpenGL
        // context here, InitializeDevice answers false), so the control binds the GDI device
        // (158) instead, and GDIPrimitiveDrawing answers every Select* call with no indices
        // ("No support"). Nothing is started late or read under another name; picking under GDI
        // would be a new feature of 158. The code holds no managed rectangle pick to join: the
        // selection tool's and MultiSelectExInteraction's rectangles both take their candidates
        // from SelectOnLayer, the GDI device is made only for print metafiles (GLDrawingControl's
        // CreateMetafiles), and only the polygon
        // selections (PolygonSelectionTool, MultiSelectEx's polygon style) walk each layer's
        // DrawingObjects in managed code.
        [Fact(Skip = "open: picking goes through the drawing device; the OpenGL renderer (native, absent here) picks, and the GDI device the control draws with under Mono has no picking in the first commit (158's GDIPrimitiveDrawing.Select* answer 'No support'): the rectangle selects nothing")]
        public void RectangleSelectionIsDeletedInOneUndoableStep()
        {
            using (StormSewerDrawing model = new StormSewerDrawing())
            {
                model.Application.DefaultValue = DefaultValue.Mock;
                int up = model.Domain.CreateNode(StormSewerDrawing.Manhole, new GeometryPoint(100, 0), model.Project.Object);
                int down = model.Domain.CreateNode(StormSewerDrawing.Manhole, new GeometryPoint(200, 0), model.Project.Object);
                model.Domain.CreateLink(StormSewerDrawing.Conduit, new[] { new GeometryPoint(100, 0), new GeometryPoint(200, 0) },
                    new ElementIdentifier(StormSewerDrawing.Manhole, up), new ElementIdentifier(StormSewerDrawing.Manhole, down), model.Project.Object);
                model.Draw();

                string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "p141select-" + System.Guid.NewGuid().ToString("N"));
                System.IO.Directory.CreateDirectory(folder);
                using (Form window = new Form())
                {
                    window.ClientSize = new Size(400, 300);
                    GLDrawingControl control = new GLDrawingControl(window);
                    control.LoadUserControl(new DrawingControlModel(new DrawingApplicationModel(folder)));
                    control.Dock = DockStyle.Fill;
                    window.Controls.Add(control);
                    control.GraphicalProject = model.Project.As<IGraphicalProject>().Object;
                    window.Show();
                    System.Windows.Forms.Application.DoEvents();
                    control.ZoomExtents();
                    control.Refresh();

                    DomainSelectionTool select = new DomainSelectionTool("Select", model.Domain);
                    control.DrawingToolManager = new DrawingToolManager(new ArrayList { select });
                    control.DrawingToolManager.CurrentTool = select;
                    Mouse(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                    Mouse(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, control.Width - 2, control.Height - 2, 0));
                    Mouse(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, control.Width - 2, control.Height - 2, 0));
                    Assert.Equal(3, control.DrawingObjectSelection.Selection.Count);

                    select.HandleKeyDown(control, new KeyEventArgs(Keys.Delete));

                    Assert.Equal(0, model.DataSet.DomainElementManager(StormSewerDrawing.Manhole).Count);
                    Assert.Equal(0, model.DataSet.DomainElementManager(StormSewerDrawing.Conduit).Count);
                    Assert.True(model.UndoManager.Undo());
                    Assert.Equal(2, model.DataSet.DomainElementManager(StormSewerDrawing.Manhole).Count);
                    Assert.Equal(1, model.DataSet.DomainElementManager(StormSewerDrawing.Conduit).Count);
                }
            }
        }

        private static void Mouse(System.Windows.Forms.Control control, string handler, MouseEventArgs e)
        {
            typeof(System.Windows.Forms.Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }
    }
}
