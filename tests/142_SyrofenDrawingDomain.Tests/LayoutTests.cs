/*
 * Drives the layout tool over a StormSewerDrawing model through a mocked drawing control. It then
 * moves the downstream manhole it created through the domain manager and checks undo and redo. The
 * mock maps device and world coordinates one to one. It also records the interaction handed to
 * each PushInteraction call, so the second click can be sent straight to that interaction. Order
 * matters: the first click on the layout tool pushes the interaction that the second click must
 * reach.
 */
using System.Collections;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Drawing.Domain.Tests
{
    public class LayoutTests
    {
        /// <summary>
        /// Two manholes and a conduit laid out with the layout tool (its manhole and conduit
        /// tools) as the drawing control hands it two clicks, then the downstream manhole moved
        /// with the conduit's end (the selection tool's move), undone and redone.
        /// </summary>
        [Fact]
        public void LaidOutConduitFollowsItsMovedManholeThroughUndoAndRedo()
        {
            using (StormSewerDrawing model = new StormSewerDrawing())
            {
                // The drawing control: device and world coordinates alike, no element under a
                // click, and the interactions it is handed.
                Mock<IDrawingControl> control = new Mock<IDrawingControl>();
                control.Setup(c => c.Drawing).Returns(model.Drawing);
                // With identity transforms, a click at device (100, 0) lands at world (100, 0).
                // The location asserts below depend on this.
                control.Setup(c => c.DeviceToWorld(It.IsAny<GeometryPoint>())).Returns((GeometryPoint p) => p);
                control.Setup(c => c.WorldToDevice(It.IsAny<GeometryPoint>())).Returns((GeometryPoint p) => p);
                IDrawingInteraction interaction = null;
                // Only pushes with both flags false are captured, and the variable always holds
                // the most recent one.
                control.Setup(c => c.PushInteraction(It.IsAny<IDrawingInteraction>(), false, false)).Callback((IDrawingInteraction pushed, bool restorable, bool cancel) => interaction = pushed);

                NodeTool manholes = new NodeTool("Manhole", StormSewerDrawing.Manhole, model.Domain, Cursors.Cross);
                LinkTool conduits = new LinkTool("Conduit", StormSewerDrawing.Conduit, model.Domain);
                // The conduit tool is the layout tool's only link tool. The hashtable gives that
                // link tool its node tools, here just the manhole tool.
                LayoutTool layout = new LayoutTool("Layout", new ArrayList { conduits }, new Hashtable { { conduits, new ArrayList { manholes } } }, model.Domain);
                layout.Activate();
                // The first click is at (0, 0). Since no element is under it, the conduit starts
                // at a new manhole there.
                layout.HandleMouseDown(control.Object, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0), Keys.None);
                // The second click goes to the interaction the first click pushed, and ends the
                // conduit at a manhole at (100, 0).
                interaction.HandleMouseDown(control.Object, new MouseEventArgs(MouseButtons.Left, 1, 100, 0, 0), Keys.None);

                // The link chains on from the downstream manhole until the tool is done.
                control.Verify(c => c.PushInteraction(interaction), Times.Once());
                // Escape finishes the tool, so no further conduit is chained from the downstream
                // manhole before the model is read.
                layout.HandleKeyDown(control.Object, new KeyEventArgs(Keys.Escape));
                // Only one conduit exists, so element [0] is that conduit. Its topology fields
                // give the IDs of the upstream and downstream manholes.
                int conduit = model.DataSet.DomainElementManager(StormSewerDrawing.Conduit).ElementIDs()[0];
                int up = (int)model.Topology(conduit, "HMITopologyStartNodeID");
                int down = (int)model.Topology(conduit, "HMITopologyStopNodeID");
                Assert.Equal(2, model.DataSet.DomainElementManager(StormSewerDrawing.Manhole).Count);
                Assert.Equal(new GeometryPoint(0, 0), model.Location(up));
                Assert.Equal(new GeometryPoint(100, 0), model.Location(down));

                SelectionSetItemCollection nodes = new SelectionSetItemCollection();
                nodes.Add(new SelectionSetItem(StormSewerDrawing.Manhole, new HmIDCollection(new[] { down })));
                SelectionSetItemCollection links = new SelectionSetItemCollection();
                links.Add(new SelectionSetItem(StormSewerDrawing.Conduit, new HmIDCollection(new[] { conduit })));
                // Moves the downstream manhole by (0, 50) together with the conduit's end vertex.
                // The manhole goes from (100, 0) to (100, 50), while the conduit's start stays at
                // (0, 0).
                model.Domain.MoveElements(nodes, links, new GeometryPoint(0, 50), new ArrayList { new[] { (int)IndexActionType.End } }, model.Project.Object);

                Assert.Equal(new GeometryPoint(100, 50), model.Location(down));
                Assert.Equal(new[] { new GeometryPoint(0, 0), new GeometryPoint(100, 50) }, model.Points(conduit));

                // Undo must put both the manhole and the conduit's end vertex back where they were
                // before the move.
                Assert.True(model.UndoManager.Undo());
                Assert.Equal(new GeometryPoint(100, 0), model.Location(down));
                Assert.Equal(new[] { new GeometryPoint(0, 0), new GeometryPoint(100, 0) }, model.Points(conduit));

                // Redo reapplies the same move, so both the manhole and the conduit end return to
                // (100, 50).
                Assert.True(model.UndoManager.Redo());
                Assert.Equal(new GeometryPoint(100, 50), model.Location(down));
                Assert.Equal(new GeometryPoint(100, 50), model.Points(conduit)[1]);
            }
        }
    }
}
