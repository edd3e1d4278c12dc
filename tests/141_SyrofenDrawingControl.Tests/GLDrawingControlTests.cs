/*
 * Checks that invalidating a layer's elements does not fail when a listed id has no drawing
 * object. One manhole is created and drawn, and the real control is loaded in a shown form. The
 * invalidation list then holds an id with no element ahead of the real manhole. There is no
 * assertion, so the test passes when the call returns without throwing.
 */
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Domain.Tests;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Drawing.Control.Tests
{
    public class GLDrawingControlTests
    {
        /// <summary>
        /// Invalidating a layer's elements where the first id has no drawing object (a deleted
        /// manhole) skips that id and invalidates the others.
        /// </summary>
        [Fact]
        public void InvalidateElementsSkipsAnIdWithNoDrawingObject()
        {
            using (StormSewerDrawing model = new StormSewerDrawing())
            {
                // The manhole's id is kept so that an id with no element can be built from it.
                int manhole = model.Domain.CreateNode(StormSewerDrawing.Manhole, new GeometryPoint(100, 0), model.Project.Object);
                model.Draw();

                string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "p141invalidate-" + System.Guid.NewGuid().ToString("N"));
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

                    // The id 1000 above the manhole's belongs to no element and comes first. This
                    // exercises skipping before the real id is invalidated.
                    control.InvalidateElements(StormSewerDrawing.Manhole, new[] { manhole + 1000, manhole });
                }
            }
        }
    }
}
