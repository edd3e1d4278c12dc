/*
 * Lays out a one-conduit network through the layout tool, then renders it with a real drawing
 * control in a shown form and checks the screen capture. A mocked control stands in while the
 * layout tool builds the network, so no window is needed for that part. The rendered capture is
 * scanned for dark pixels along the middle band of the view.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Domain.Tests;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Drawing.Control.Tests
{
    public class DrawingWindowTests
    {
        /// <summary>
        /// Two manholes and a conduit laid out with the layout tool, then drawn by the window's
        /// drawing control (the GL control over the GDI device) zoomed to the network: the
        /// conduit's pixels are drawn between the manholes. The network lies off the origin: the
        /// drawing takes its offset from the first element drawn, and a point at the origin
        /// counts as no offset.
        /// </summary>
        [Fact]
        public void DrawingControlDrawsTheLaidOutNetwork()
        {
            // The model is disposed when the block ends, after the window has been closed.
            using (StormSewerDrawing model = new StormSewerDrawing())
            {
                Mock<IDrawingControl> clicks = new Mock<IDrawingControl>();
                clicks.Setup(c => c.Drawing).Returns(model.Drawing);
                // Device and world conversions are identity, so a click at pixel (100, 0) places a
                // point at world (100, 0).
                clicks.Setup(c => c.DeviceToWorld(It.IsAny<GeometryPoint>())).Returns((GeometryPoint p) => p);
                clicks.Setup(c => c.WorldToDevice(It.IsAny<GeometryPoint>())).Returns((GeometryPoint p) => p);
                IDrawingInteraction interaction = null;
                // Captures the interaction that the layout tool pushes on its first click. The
                // second click goes to that interaction directly. A push with either flag set is
                // not captured, which leaves the interaction null.
                clicks.Setup(c => c.PushInteraction(It.IsAny<IDrawingInteraction>(), false, false)).Callback((IDrawingInteraction pushed, bool restorable, bool cancel) => interaction = pushed);
                NodeTool manholes = new NodeTool("Manhole", StormSewerDrawing.Manhole, model.Domain, Cursors.Cross);
                LinkTool conduits = new LinkTool("Conduit", StormSewerDrawing.Conduit, model.Domain);
                // The table maps the conduit tool to the manhole tool, so the layout tool knows
                // which node type to place at the conduit's ends.
                LayoutTool layout = new LayoutTool("Layout", new ArrayList { conduits }, new Hashtable { { conduits, new ArrayList { manholes } } }, model.Domain);
                layout.Activate();
                layout.HandleMouseDown(clicks.Object, new MouseEventArgs(MouseButtons.Left, 1, 100, 0, 0), Keys.None);
                interaction.HandleMouseDown(clicks.Object, new MouseEventArgs(MouseButtons.Left, 1, 200, 0, 0), Keys.None);
                // Escape ends the layout run. The conduit count then confirms that the two clicks
                // made exactly one conduit.
                layout.HandleKeyDown(clicks.Object, new KeyEventArgs(Keys.Escape));
                Assert.Equal(1, model.DataSet.DomainElementManager(StormSewerDrawing.Conduit).Count);
                model.Draw();

                // A GUID-named folder under the temp path gives each run its own options
                // directory.
                string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "p141draw-" + System.Guid.NewGuid().ToString("N"));
                System.IO.Directory.CreateDirectory(folder);
                using (Form window = new Form())
                {
                    window.ClientSize = new Size(400, 300);
                    GLDrawingControl control = new GLDrawingControl(window);
                    control.LoadUserControl(new DrawingControlModel(new DrawingApplicationModel(folder)));
                    control.Dock = DockStyle.Fill;
                    window.Controls.Add(control);
                    control.GraphicalProject = model.Project.As<IGraphicalProject>().Object;
                    // The form is shown and its messages pumped so the control has a handle and a
                    // size before zooming.
                    window.Show();
                    System.Windows.Forms.Application.DoEvents();
                    control.ZoomExtents();
                    // Refresh repaints right away at the zoomed extents. The second DoEvents
                    // handles any paint messages still queued.
                    control.Refresh();
                    System.Windows.Forms.Application.DoEvents();

                    using (Bitmap shot = new Bitmap(control.Width, control.Height))
                    {
                        control.DrawToBitmap(shot, new Rectangle(0, 0, shot.Width, shot.Height));
                        shot.Save(System.IO.Path.Combine(folder, "network.png"));
                        int drawn = 0;
                        // For a 400×300 view, columns 100 to 299 are scanned over rows 147 to 153.
                        // A column counts once if any of those rows has a pixel with brightness
                        // below 0.9. The test needs more than 100 such columns, so the conduit
                        // must span over half the scanned width.
                        int row = shot.Height / 2;
                        for (int x = shot.Width / 4; x < shot.Width * 3 / 4; x++)
                            for (int y = row - 3; y <= row + 3; y++)
                                if (shot.GetPixel(x, y).GetBrightness() < 0.9f) { drawn++; break; }
                        Assert.True(drawn > shot.Width / 4, "conduit pixels across the middle: " + drawn);
                    }
                }
            }
        }
    }
}
