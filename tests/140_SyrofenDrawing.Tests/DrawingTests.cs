/*
 * Exercises the drawing library on a small network: NewNetwork builds three nodes and two links in
 * two layers. The tests check node-link attachment and movement, rectangle selection and zooming
 * through a test control, rendering through the GDI device into a bitmap, DXF export, a binary
 * storage round trip, and several geometry helpers, plus gzip file handling. Links are tied to
 * nodes by ID when they are added, so moving a node moves the link ends on it. Tools are driven by
 * calling their mouse handlers directly, with device coordinates made from world points by the
 * control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Drawing;
using Syrofen.Drawing.Support;
using Syrofen.Drawing.Tools;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Drawing.Tests
{
    public class DrawingTests
    {
        /// <summary>
        /// Layer type IDs; GetLayerDefinition looks layers up by these values.
        /// </summary>
        private const int NodeTypeId = 1;
        private const int LinkTypeId = 2;

        /// <summary>
        /// Colours given as red, green, blue and alpha; the export test expects them to map to DXF
        /// colour indexes 5 and 1.
        /// </summary>
        private static readonly DrawingColor Blue = new DrawingColor(0, 0, 255, 255);
        private static readonly DrawingColor Red = new DrawingColor(255, 0, 0, 255);

        /// <summary>
        /// Three nodes on a line, 10 apart, and two links joining them, in a node layer and a link
        /// layer as the network drawing synchronizer adds them.
        /// </summary>
        private static Drawing NewNetwork()
        {
            Drawing drawing = new Drawing();
            LayerDefinition nodes = new LayerDefinition(drawing, ShapeType.Point, NodeTypeId, DrawingSymbol.FilledSquare);
            LayerDefinition links = new LayerDefinition(drawing, ShapeType.Polyline, LinkTypeId, DrawingSymbol.Polyline);
            nodes.Label = "Junctions";
            links.Label = "Pipes";
            // The link layer is added before the node layer; the storage test reads back exactly
            // the two layers that GetLayerDefinitions yields.
            drawing.AddLayerDefinition(links);
            drawing.AddLayerDefinition(nodes);

            // The arrays are parallel, one entry per node, for IDs 1, 2 and 3 at x 0, 10 and 20;
            // the call's result is asserted true.
            Assert.True(nodes.AddNodeDrawingObjects(new[] { 1, 2, 3 },
                new[] { new GeometryPoint(0, 0), new GeometryPoint(10, 0), new GeometryPoint(20, 0) },
                new[] { Blue, Blue, Blue }, new[] { 1, 1, 1 }, new[] { true, true, true }));
            // Points go two per link, so link 10 runs from (0,0) to (10,0) and link 11 from (10,0)
            // to (20,0). The last two arrays give each link's start and stop node IDs, which
            // attach the links to the nodes added above.
            Assert.True(links.AddLinkDrawingObjects(new[] { 10, 11 },
                new[] { new GeometryPoint(0, 0), new GeometryPoint(10, 0), new GeometryPoint(10, 0), new GeometryPoint(20, 0) },
                new[] { Red, Red }, new[] { 2, 2 }, new[] { true, true }, new[] { 1, 2 }, new[] { 2, 3 }));
            return drawing;
        }

        [Fact]
        public void AddsNodesAndLinksThatMoveWithTheirNodes()
        {
            Drawing drawing = NewNetwork();

            INodeDrawingObject middle = drawing.FindNodeInLayers(2);
            // Node 2 is the stop of link 10 and the start of link 11, hence two attached links.
            Assert.Equal(2, middle.AttachedLinkCount);
            ILinkDrawingObject link = (ILinkDrawingObject)drawing.GetLayerDefinition(LinkTypeId).GetDrawingObject(10);
            Assert.Same(drawing.FindNodeInLayers(1), link.StartNode);
            Assert.Same(middle, link.StopNode);

            // Moving node 2 moves the second point of link 10 and the first point of link 11, the
            // ends attached to it.
            middle.Location = new GeometryPoint(10, 5);

            Assert.Equal(new GeometryPoint(10, 5), link.Points[1]);
            Assert.Equal(new GeometryPoint(10, 5), ((ILinkDrawingObject)drawing.GetLayerDefinition(LinkTypeId).GetDrawingObject(11)).Points[0]);
        }

        /// <summary>
        /// Drags the selection tool's rectangle from one world point to another.
        /// </summary>
        private static void Drag(TestDrawingControl control, SelectionTool tool, double fromX, double fromY, double toX, double toY)
        {
            // Mouse events take device pixels, so world points are converted first and truncated
            // to ints.
            GeometryPoint from = control.WorldToDevice(new GeometryPoint(fromX, fromY));
            GeometryPoint to = control.WorldToDevice(new GeometryPoint(toX, toY));
            // Mouse down on the tool starts a rectangle interaction that the control holds; the
            // move and up go to that interaction, and after the up the control holds none.
            tool.HandleMouseDown(control, new MouseEventArgs(MouseButtons.Left, 1, (int)from.X, (int)from.Y, 0), Keys.None);
            IDrawingInteraction interaction = control.CurrentInteraction;
            Assert.IsType<RectangleDrawingInteraction>(interaction);
            MouseEventArgs up = new MouseEventArgs(MouseButtons.Left, 1, (int)to.X, (int)to.Y, 0);
            interaction.HandleMouseMove(control, up, Keys.None);
            interaction.HandleMouseUp(control, up, Keys.None);
            Assert.Null(control.CurrentInteraction);
        }

        [Fact]
        public void SelectsWhatTheRectangleHoldsOrCrosses()
        {
            Drawing drawing = NewNetwork();
            TestDrawingControl control = new TestDrawingControl(drawing);
            // Gives the control a known view, so world-to-device conversion is fixed before
            // dragging.
            control.SetView(-10, -10, 30, 30);
            SelectionTool tool = new SelectionTool("Select");
            ILayerDefinition links = drawing.GetLayerDefinition(LinkTypeId);

            // Left to right: what lies wholly inside, the first two nodes and the link between them.
            Drag(control, tool, -5, 5, 15, -5);
            // The proper selection holds only what was chosen directly; link 11 is missing from it
            // even though it is drawn selected.
            IList held = drawing.DrawingObjectSelection.GetProperDomainSelection();
            Assert.Equal(3, held.Count);
            Assert.Contains(drawing.FindNodeInLayers(1), held.Cast<object>());
            Assert.Contains(drawing.FindNodeInLayers(2), held.Cast<object>());
            Assert.Contains(links.GetDrawingObject(10), held.Cast<object>());
            // The second link ends at a selected node, so it is drawn selected too, but only
            // through that attachment.
            Assert.Equal(DrawingSelectionType.Implicit, links.GetDrawingObject(11).DrawingSelectionType);
            // Node 3 at x 20 lies outside the rectangle, which ends at x 15.
            Assert.False(drawing.FindNodeInLayers(3).IsSelected);

            // Right to left: what the rectangle touches, here only the second link, and the
            // earlier selection is replaced.
            Drag(control, tool, 16, 5, 13, -5);
            // From x 13 to 16 the rectangle touches no node, since nodes sit at 10 and 20, and
            // only link 11, which spans 10 to 20.
            IList selection = drawing.DrawingObjectSelection.GetProperDomainSelection();
            Assert.Same(links.GetDrawingObject(11), Assert.Single(selection.Cast<object>()));
        }

        [Fact]
        public void ZoomsToTheExtentsOfTheNetwork()
        {
            Drawing drawing = NewNetwork();
            TestDrawingControl control = new TestDrawingControl(drawing);

            // No view is set before this, so the zoom depends on the network alone.
            control.ZoomExtents();

            // The view holds every node and link with the room their symbols take, evenly on
            // each side.
            GeometryPoint lowerLeft, upperRight;
            control.GetCurrentViewWindow(out lowerLeft, out upperRight);
            // The bounds alone would run x 0 to 20 and y 0 to 0; the strict inequalities require
            // symbol room on every side, and the width under 40 caps that padding.
            Assert.True(lowerLeft.X < 0 && upperRight.X > 20 && lowerLeft.Y < 0 && upperRight.Y > 0);
            // The view is centred on the network's midpoint, (10, 0).
            Assert.Equal(10, (lowerLeft.X + upperRight.X) / 2, 6);
            Assert.Equal(0, (lowerLeft.Y + upperRight.Y) / 2, 6);
            Assert.True(upperRight.X - lowerLeft.X < 40);
        }

        [Fact]
        public void ZoomsIntoTheDraggedWindow()
        {
            Drawing drawing = NewNetwork();
            TestDrawingControl control = new TestDrawingControl(drawing);
            control.SetView(-10, -10, 30, 30);
            ZoomWindowTool tool = new ZoomWindowTool("Zoom Window");

            // Dragged from the lower right corner to the upper left one.
            GeometryPoint from = control.WorldToDevice(new GeometryPoint(12, -2));
            GeometryPoint to = control.WorldToDevice(new GeometryPoint(8, 2));
            tool.HandleMouseDown(control, new MouseEventArgs(MouseButtons.Left, 1, (int)from.X, (int)from.Y, 0), Keys.None);
            MouseEventArgs up = new MouseEventArgs(MouseButtons.Left, 1, (int)to.X, (int)to.Y, 0);
            // The mouse down leaves a current interaction on the control; the move and up complete
            // it and apply the zoom.
            control.CurrentInteraction.HandleMouseMove(control, up, Keys.None);
            control.CurrentInteraction.HandleMouseUp(control, up, Keys.None);

            GeometryPoint lowerLeft, upperRight;
            control.GetCurrentViewWindow(out lowerLeft, out upperRight);
            Assert.Equal(8, lowerLeft.X, 6);
            Assert.Equal(-2, lowerLeft.Y, 6);
            Assert.Equal(12, upperRight.X, 6);
            Assert.Equal(2, upperRight.Y, 6);
        }

        [Fact]
        public void DrawsTheNetworkThroughTheGDIDevice()
        {
            Drawing drawing = NewNetwork();
            // Extents come from a throwaway control and are made positive, because rectangles can
            // carry negative heights, as the bounding box test shows.
            GeometryRectangle extents = drawing.GetExtents(new TestDrawingControl(drawing)).CreatePositiveCopy();

            using (Bitmap bitmap = new Bitmap(200, 200, PixelFormat.Format32bppArgb))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // 96 dpi with inch page units makes the 200/96-inch device area exactly the
                // bitmap's 200 by 200 pixels.
                bitmap.SetResolution(96, 96);
                graphics.PageUnit = GraphicsUnit.Inch;
                GDIDevice device = new GDIDevice();
                device.InitializeDevice(graphics, new RectangleF(0, 0, 200 / 96f, 200 / 96f));
                // Zoom to the extents, widened to a square so the whole network shows.
                device.Camera.ZoomExtents(extents.Left, extents.Left + 30, -15, 15);
                device.ColorStateManager.SetClearColor(Color.White);
                device.Clear();
                // Symbols are initialised for this device before any node layer draws with
                // DrawElements.
                DrawingSymbolLibrary.Current.InitializeGLDrawingSymbols(device);

                foreach (ILayerDefinition layer in drawing.GetLayerDefinitions())
                {
                    IntPtr coordinates, colors, lengths, isActives, scales, isSelecteds, indexGroups;
                    // Pointers to the layer's per-object drawing arrays and their count, passed
                    // straight to the device's primitive drawing.
                    int count = layer.GetDrawingDataPointers(out coordinates, out colors, out lengths, out isActives, out scales, out isSelecteds, out indexGroups);
                    // Links are drawn as polylines; point layers are drawn as symbol elements
                    // sized from the symbol's world size, with rotations taken from a separate
                    // pointer.
                    if (layer.ShapeType == ShapeType.Polyline)
                    {
                        device.PrimitiveDrawing.DrawPolylines(coordinates, colors, lengths, count, isActives, scales, isSelecteds, indexGroups, layer.LineWidthMultiplier);
                    }
                    else
                    {
                        IntPtr rotations;
                        layer.GetSymbolDrawingDataPointers(out rotations);
                        GeometryPoint size = DrawingSymbolInfo.GetWorldSymbolSize(layer.Symbol);
                        device.PrimitiveDrawing.SetElementBaseSize(size.X, size.Y);
                        uint symbolId = device.SymbologyManager.GetElementSymbolID((int)layer.Symbol);
                        device.PrimitiveDrawing.DrawElements(symbolId, coordinates, colors, count, isActives, rotations, scales, 0.3, 0.3, isSelecteds, GeometryPoint.Empty);
                    }
                }
                // GDI+ finishes pending drawing on Flush, so the pixels read below are the drawn
                // ones.
                graphics.Flush();

                // Link 10's midpoint (5,0) should show red, node 3 at (20,0) blue, and (5,10),
                // away from everything, neither.
                Assert.True(HasNear(device, bitmap, 5, 0, Color.Red), "link");
                Assert.True(HasNear(device, bitmap, 20, 0, Color.Blue), "node");
                Assert.False(HasNear(device, bitmap, 5, 10, Color.Red) || HasNear(device, bitmap, 5, 10, Color.Blue), "background");
                device.ReleaseDevice(false);
                device.Dispose();
            }
        }

        [Fact]
        public void ExportsTheNetworkToDXF()
        {
            Drawing drawing = NewNetwork();
            // A unique temp path, removed in the finally block whether the test passes or not.
            string path = Path.Combine(Path.GetTempPath(), "drawing140-" + Guid.NewGuid().ToString("N") + ".dxf");
            try
            {
                DXFWriter writer = new DXFWriter(path);
                // Symbol blocks are defined in the writer before the layers export, since nodes
                // are written as INSERTs, DXF references to those blocks.
                DrawingSymbolLibrary.Current.InitializeDXFBlockDrawingSymbols(writer);
                // The block set and colour map are shared across layers; the map collects each
                // drawing colour's index, and the last two assertions check it.
                HashSet<Pair> blocks = new HashSet<Pair>();
                ColorIndexLookupMap map = new ColorIndexLookupMap();
                foreach (ILayerDefinition layer in drawing.GetLayerDefinitions())
                    ((LayerDefinition)layer).ExportToDXF(writer, null, map, null, blocks);
                Assert.True(writer.Write());

                string dxf = File.ReadAllText(path);
                Assert.Contains("Junctions", dxf);
                Assert.Contains("Pipes", dxf);
                // One INSERT per node; POLYLINE is counted only from ENTITIES onward, so
                // occurrences earlier in the file don't count, and the two found are the two
                // links.
                Assert.Equal(3, Count(dxf, "INSERT"));
                Assert.Equal(2, Count(dxf.Substring(dxf.IndexOf("ENTITIES", StringComparison.Ordinal)), "POLYLINE"));
                // Pure blue and pure red map to DXF colour indexes 5 and 1.
                Assert.Equal(5, map.ConvertDrawingColorToColorIndex(Blue));
                Assert.Equal(1, map.ConvertDrawingColorToColorIndex(Red));
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// The drawing file's header, as the drawing storage element gives it to the layers.
        /// </summary>
        private sealed class DrawingFileHeader : StorageFileHeaderBase
        {
            /// <summary>
            /// The header supplies only the format name and version 40, the version the layers are
            /// read back with; its own Read and Write do nothing.
            /// </summary>
            public DrawingFileHeader() : base("Drawing") { }
            public override string Name { get { return "DrawingFileHeader"; } }
            public override void Read(IStorageReadStream astream, int aiVersion) { }
            public override void Write(IStorageWriteStream astream) { }
            protected override int CurrentFileVersion { get { return 40; } }
        }

        [Fact]
        public void KeepsTheLayersThroughStorage()
        {
            Drawing drawing = NewNetwork();
            MemoryStream memory = new MemoryStream();
            // Each layer writes itself as a storage atom into one memory stream, in the order
            // GetLayerDefinitions gives.
            BinaryStorageWriteStream writer = new BinaryStorageWriteStream(new DrawingFileHeader(), new BinaryWriter(memory));
            foreach (ILayerDefinition layer in drawing.GetLayerDefinitions())
                ((IStorageAtom)layer).Write(writer);

            // Rewinds the stream so reading starts at the first layer's record.
            memory.Position = 0;
            BinaryStorageReadStream reader = new BinaryStorageReadStream(new DrawingFileHeader(), new BinaryReader(memory));
            // The resolver is set as the read stream's Tag, where the reading layers can reach it;
            // Resolve runs once both layers are loaded, and the last assertions check that links
            // then point at the loaded nodes.
            LinkNodeResolver resolver = new LinkNodeResolver();
            reader.Tag = resolver;
            Drawing loaded = new Drawing();
            // Two layers were written, so two are read, each with file version 40.
            for (int i = 0; i < 2; i++)
            {
                LayerDefinition layer = new LayerDefinition(loaded);
                layer.Read(reader, 40);
                loaded.AddLayerDefinition(layer);
            }
            resolver.Resolve();

            ILayerDefinition links = loaded.GetLayerDefinition(LinkTypeId);
            Assert.Equal("Pipes", links.Label);
            Assert.Equal(ShapeType.Polyline, links.ShapeType);
            Assert.Equal(3, loaded.GetLayerDefinition(NodeTypeId).DrawingObjects.Count);
            Assert.Equal(new GeometryPoint(20, 0), ((ILinkDrawingObject)links.GetDrawingObject(11)).Points[1]);
            Assert.Same(loaded.FindNodeInLayers(3), ((ILinkDrawingObject)links.GetDrawingObject(11)).StopNode);
            Assert.Equal(2, loaded.FindNodeInLayers(2).AttachedLinkCount);
        }

        /// <summary>
        /// Exposes the bounding box merge that composite objects use for their drawing region.
        /// </summary>
        private sealed class BoundsProbe : PointDrawingObject
        {
            /// <summary>
            /// Placed in the given layer with ID 1; the probe exists only to call GetBoundingRect
            /// from a subclass.
            /// </summary>
            public BoundsProbe(LayerDefinition layer) : base(1, layer) { }
            public GeometryRectangle Merge(params GeometryRectangle[] rects) { return GetBoundingRect(rects); }
        }

        [Fact]
        public void MergedBoundingBoxCoversEveryPart()
        {
            Drawing drawing = new Drawing();
            BoundsProbe probe = new BoundsProbe(new LayerDefinition(drawing, ShapeType.Point, NodeTypeId, DrawingSymbol.FilledSquare));
            // Boxes keep Y at the top edge with a negative height: this one spans y 0 to 10.
            GeometryRectangle box = new GeometryRectangle(0, 10, 10, -10);

            // The first box spans y 0 to 10 and the second y 5 to 15, so the merge keeps the
            // higher top, 15, and the lower bottom, 0.
            GeometryRectangle higher = probe.Merge(box, new GeometryRectangle(0, 15, 10, -10));
            Assert.Equal(15, higher.Top);
            Assert.Equal(0, higher.Bottom);

            // The second box spans y -5 to 5, so the top stays 10 and the bottom drops to -5.
            GeometryRectangle lower = probe.Merge(box, new GeometryRectangle(0, 5, 10, -10));
            Assert.Equal(10, lower.Top);
            Assert.Equal(-5, lower.Bottom);
        }

        [Fact]
        public void PolygonMovesToTheCentreAndStaysClosed()
        {
            Drawing drawing = new Drawing();
            LayerDefinition areas = new LayerDefinition(drawing, ShapeType.Polygon, 3, DrawingSymbol.Polygon);
            drawing.AddLayerDefinition(areas);
            // One polygon, ID 7, given as five points with the first repeated to close it; two of
            // the arrays are passed as null.
            Assert.True(areas.AddPolygonDrawingObjects(new[] { 7 },
                new[] { new GeometryPoint(0, 0), new GeometryPoint(10, 0), new GeometryPoint(10, 10), new GeometryPoint(0, 10), new GeometryPoint(0, 0) },
                null, new[] { 5 }, null));
            IDrawingObject polygon = areas.GetDrawingObject(7);

            // Centred at (5,5), sent to (20,10): every corner moves by (15,5).
            polygon.MoveTo(20, 10);
            Assert.Equal(new GeometryPoint(15, 5), ((IPolygonDrawingObject)polygon).Points[0]);
            Assert.Equal(new GeometryPoint(25, 15), ((IPolygonDrawingObject)polygon).Points[2]);

            // Moving the first vertex moves the closing point with it.
            polygon.MoveTo(12, 3, 0);
            // Index 4 is the closing copy of index 0, and both must read the new vertex.
            GeometryPoint[] points = ((IPolygonDrawingObject)polygon).Points;
            Assert.Equal(new GeometryPoint(12, 3), points[0]);
            Assert.Equal(new GeometryPoint(12, 3), points[4]);
        }

        [Fact]
        public void ClonedConnectionKeepsItsEnds()
        {
            Drawing drawing = NewNetwork();
            LayerDefinition nodes = (LayerDefinition)drawing.GetLayerDefinition(NodeTypeId);
            // Connects node 1 to node 3; the decoration then appears among node 1's drawing
            // objects, ending at node 3's (20,0).
            nodes.UpdateConnection(1, NodeTypeId, 3);
            ConnectionDecorationDrawingObject connection = drawing.FindNodeInLayers(1).DrawingObjects
                .OfType<ConnectionDecorationDrawingObject>().First();

            // The clone keeps the same stop point and the very same stop object, and compares
            // equal to the original with ==; the original's point is checked again after cloning.
            ConnectionDecorationDrawingObject clone = (ConnectionDecorationDrawingObject)connection.Clone();

            Assert.Equal(new GeometryPoint(20, 0), clone.Points[1]);
            Assert.Equal(new GeometryPoint(20, 0), connection.Points[1]);
            Assert.Same(connection.StopDrawingObject, clone.StopDrawingObject);
            Assert.True(clone == connection);
        }

        [Fact]
        public void ContourLabelsAndExtentsFollowTheDrawingOffset()
        {
            Drawing drawing = new Drawing();
            // One contour line of two points with one label, "10" of two characters, at (5,0).
            drawing.UpdateContourData(1, new[] { new GeometryPoint(0, 0), new GeometryPoint(10, 0) }, new[] { 2 }, new[] { Blue, Blue }, 1.0,
                new[] { new GeometryPoint(5, 0) }, "10".ToCharArray(), new[] { 2 }, new[] { Blue }, 1.0);

            // An offset of (-100,0) shifts the returned points by +100 in x, and the bounding box
            // reaches 0.01 past the points on each side.
            drawing.SetDrawingOffset(new GeometryPoint(-100, 0));

            ContourDrawingData contour = drawing.GetContourDrawingData(1);
            Assert.Equal(new GeometryPoint(100, 0), contour.Points[0]);
            Assert.Equal(new GeometryPoint(105, 0), contour.LabelPoints[0]);
            Assert.Equal(99.99, contour.BoundingBox.Left, 6);
            Assert.Equal(110.01, contour.BoundingBox.Right, 6);
        }

        [Fact]
        public void DecompressesFilesWhoseNamesHoldCommas()
        {
            string folder = Path.Combine(Path.GetTempPath(), "drawing140-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // Both names hold a comma, and the second begins with the whole of the first.
                string first = Path.Combine(folder, "North, East.prj");
                string second = Path.Combine(folder, "North, East.prj.db");
                File.WriteAllText(first, "project");
                File.WriteAllText(second, "database");
                string seed = Path.Combine(folder, "seed.gz");
                Assert.True(GZip.Compress(new[] { first, second }, seed));

                ArrayList files;
                // The first argument is the base path for the restored files, and the names
                // written come back in the ArrayList; each keeps the part of its name after the
                // first file's base, in input order.
                Assert.True(GZip.Decompress(Path.Combine(folder, "Untitled1"), seed, out files));

                Assert.Equal(new[] { Path.Combine(folder, "Untitled1.prj"), Path.Combine(folder, "Untitled1.prj.db") }, files.Cast<string>());
                Assert.Equal("project", File.ReadAllText(Path.Combine(folder, "Untitled1.prj")));
                Assert.Equal("database", File.ReadAllText(Path.Combine(folder, "Untitled1.prj.db")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ExportedPartialEllipseReachesTheEndOfItsSweep()
        {
            Syrofen.Drawing.Export.DXFWriter.DXFDrawingRecorder recorder = new Syrofen.Drawing.Export.DXFWriter.DXFDrawingRecorder("ARC");
            // Going by the vertices the test expects, this is a circle of radius 2 at the origin
            // swept from 0 to π in four steps.
            recorder.DrawOutlinePartialEllipse(0, 0, 2, 2, 0, Math.PI, 4);

            MemoryStream memory = new MemoryStream();
            StreamWriter writer = new StreamWriter(memory);
            recorder.GeneratedDXFBlock.Write(writer);
            writer.Flush();
            // The block is written as text and split on either line ending, so DXF group codes and
            // their values alternate line by line.
            string[] lines = System.Text.Encoding.UTF8.GetString(memory.ToArray()).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

            // The vertices fall at 0, 45, 90, 135 and 180 degrees, so the last one is (-2, 0).
            int lastVertex = Array.LastIndexOf(lines, "VERTEX");
            Assert.Equal(5, lines.Count(line => line == "VERTEX"));
            // In DXF, group code 10 holds a vertex's x and 20 its y, each with its value on the
            // next line; the search starts at the last VERTEX.
            int x = Array.IndexOf(lines, "  10", lastVertex);
            Assert.Equal(-2, double.Parse(lines[x + 1], System.Globalization.CultureInfo.InvariantCulture), 6);
            Assert.Equal(0, double.Parse(lines[Array.IndexOf(lines, "  20", lastVertex) + 1], System.Globalization.CultureInfo.InvariantCulture), 6);
        }

        /// <summary>
        /// Counts non-overlapping ordinal matches, resuming the search after each one.
        /// </summary>
        private static int Count(string text, string word)
        {
            int count = 0;
            for (int i = text.IndexOf(word, StringComparison.Ordinal); i >= 0; i = text.IndexOf(word, i + word.Length, StringComparison.Ordinal))
                count++;
            return count;
        }

        /// <summary>
        /// Whether a pixel within one of the one under the world point has about the colour.
        /// </summary>
        private static bool HasNear(GDIDevice device, Bitmap bitmap, double worldX, double worldY, Color color)
        {
            double x, y;
            // World to window pixels on the device, rounded; the 3 by 3 block around that pixel
            // lets a match land one pixel off in either direction.
            device.CoordinateSystem.WorldToWindow(worldX, worldY, out x, out y);
            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    if (IsNear(bitmap.GetPixel((int)Math.Round(x) + dx, (int)Math.Round(y) + dy), color))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each colour channel must be within 40 of the expected value; alpha is not compared.
        /// </summary>
        private static bool IsNear(Color actual, Color expected)
        {
            return Math.Abs(actual.R - expected.R) <= 40 && Math.Abs(actual.G - expected.G) <= 40 && Math.Abs(actual.B - expected.B) <= 40;
        }
    }
}
