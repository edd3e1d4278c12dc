/*
 * Runs a GDIDevice through DeviceFixture, which maps world 0..100 by 0..100 (Y up) onto a 200 by
 * 200 pixel bitmap, so one world unit spans two pixels. Each test builds its own fixture in a
 * using block so the device, graphics and bitmap are released even when an assertion fails. Inputs
 * are pinned with fixed and passed to the device as IntPtr, and results are read back as pixels at
 * world points and compared with IsNear's tolerance. The tests cover polylines, polygons, text,
 * recorded symbols, colour overrides, legends, legends copied to another device, and the camera.
 */
using System;
using System.Collections;
using System.Drawing;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.GraphicsLibrary.GDI.Tests
{
    public class DrawingTests
    {
        /// <summary>
        /// Built as red, green, blue, alpha: the tests draw Red and find pixels near Color.Red.
        /// Green uses 160 rather than Color.Green's 128, so checks against it go through ToColor.
        /// </summary>
        private static readonly DrawingColor Red = new DrawingColor(255, 0, 0, 255);
        private static readonly DrawingColor Blue = new DrawingColor(0, 0, 255, 255);
        private static readonly DrawingColor Green = new DrawingColor(0, 160, 0, 255);
        private static readonly DrawingColor Black = new DrawingColor(0, 0, 0, 255);
        private static readonly DrawingColor White = new DrawingColor(255, 255, 255, 255);

        /// <summary>
        /// Turns a DrawingColor into a System.Drawing Color so it can be compared with bitmap
        /// pixels.
        /// </summary>
        private static Color ToColor(DrawingColor color)
        {
            return Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
        }

        [Fact]
        public unsafe void DrawsPolylinesPolygonAndText()
        {
            using (DeviceFixture fixture = new DeviceFixture())
            {
                IPrimitiveDrawing drawing = fixture.Device.PrimitiveDrawing;
                fixture.Device.LineDetails.LineWidth = 3;

                // The lengths split these five points into two polylines: (10,90)-(90,90) in red
                // and (10,80)-(50,80)-(50,60) in blue, one colour for each polyline.
                GeometryPoint[] lines = { new GeometryPoint(10, 90), new GeometryPoint(90, 90), new GeometryPoint(10, 80), new GeometryPoint(50, 80), new GeometryPoint(50, 60) };
                int[] lineLengths = { 2, 3 };
                DrawingColor[] lineColors = { Red, Blue };
                // The pointers are valid only inside these fixed blocks, so every drawing call
                // that reads the arrays has to run within them.
                fixed (GeometryPoint* coords = lines)
                fixed (int* lengths = lineLengths)
                fixed (DrawingColor* colors = lineColors)
                {
                    drawing.DrawPolylines((IntPtr)coords, (IntPtr)colors, (IntPtr)lengths, 2, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                }

                // One closed four-point polygon covering world 20..40 on both axes, filled in
                // Green.
                GeometryPoint[] square = { new GeometryPoint(20, 20), new GeometryPoint(40, 20), new GeometryPoint(40, 40), new GeometryPoint(20, 40) };
                int[] squareLengths = { 4 };
                DrawingColor[] squareColors = { Green };
                fixed (GeometryPoint* coords = square)
                fixed (int* lengths = squareLengths)
                fixed (DrawingColor* colors = squareColors)
                {
                    drawing.DrawTessellatedPolygons((IntPtr)coords, (IntPtr)colors, (IntPtr)lengths, 1, IntPtr.Zero);
                }

                IFontInfo fontInfo;
                // CreateFontInfo reports success through its return value and hands the font back
                // through the out parameter.
                Assert.True(fixture.Device.FontManager.CreateFontInfo(new Font(FontFamily.GenericSansSerif, 12), out fontInfo));
                char[] text = "HH".ToCharArray();
                int[] textLengths = { 2 };
                GeometryPoint[] anchors = { new GeometryPoint(60, 10) };
                DrawingColor[] textColors = { Black };
                fixed (char* characters = text)
                fixed (int* lengths = textLengths)
                fixed (GeometryPoint* coords = anchors)
                fixed (DrawingColor* colors = textColors)
                {
                    drawing.DrawStrings(fontInfo, (IntPtr)characters, (IntPtr)coords, IntPtr.Zero, IntPtr.Zero, (IntPtr)colors,
                        (IntPtr)lengths, 1, IntPtr.Zero, 90, 90, IntPtr.Zero, IntPtr.Zero);
                }

                // Pixels on the red line, on the blue horizontal and vertical segments, and inside
                // the square are checked. (70,85) lies 5 world units (10 px) from the red line,
                // and (45,30) lies 5 units outside the square, so both must stay white.
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(50, 90), Color.Red));
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(30, 80), Color.Blue));
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(50, 70), Color.Blue));
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(70, 85), Color.White));
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(30, 30), ToColor(Green)));
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(45, 30), Color.White));
                // The text stands above its anchor, upright, and nowhere below it.
                int dark = 0;
                // A 0.5 world-unit step is one pixel, so this samples about every pixel from just
                // above the anchor (y 10.5) upwards and to its right.
                for (double x = 60; x < 100; x += 0.5)
                    for (double y = 10.5; y < 30; y += 0.5)
                        if (DeviceFixture.IsNear(fixture.Pixel(x, y), Color.Black))
                            dark++;
                Assert.True(dark > 20, "text pixels: " + dark);
                // (65,5) is below the anchor, so any dark pixel here would mean the text was drawn
                // below it or inverted.
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(65, 5), Color.White));
            }
        }

        [Fact]
        public unsafe void RecordsASymbolAndPlaysItBackAtEachPoint()
        {
            using (DeviceFixture fixture = new DeviceFixture())
            {
                // Records a filled square from -1..1 for element type 7; the returned id must
                // match what GetElementSymbolID(7) reports.
                uint symbolId = fixture.RecordSquareSymbol(7);
                Assert.True(fixture.Device.SymbologyManager.ElementSymbolExists(7));
                Assert.Equal(symbolId, fixture.Device.SymbologyManager.GetElementSymbolID(7));

                GeometryPoint[] points = { new GeometryPoint(20, 20), new GeometryPoint(80, 70) };
                DrawingColor[] pointColors = { Red, Blue };
                fixed (GeometryPoint* coords = points)
                fixed (DrawingColor* colors = pointColors)
                {
                    fixture.Device.PrimitiveDrawing.DrawElements(symbolId, (IntPtr)coords, (IntPtr)colors, 2, IntPtr.Zero, 5, 5, IntPtr.Zero);
                }

                // Each point shows its own colour. (23,17) is 3 units off on both axes and still
                // red, while (27,20) is 7 units off and white, so the drawn square reaches past 3
                // but short of 7 units from its centre.
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(20, 20), Color.Red));
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(23, 17), Color.Red));
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(80, 70), Color.Blue));
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(27, 20), Color.White));
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(50, 50), Color.White));

                // Symbols are deleted by element type, not by symbol id.
                fixture.Device.SymbologyManager.DeleteElementSymbol(7);
                Assert.False(fixture.Device.SymbologyManager.ElementSymbolExists(7));
            }
        }

        [Fact]
        public unsafe void SelectionInactiveAndKeyedColoursReplaceTheOwnColour()
        {
            using (DeviceFixture fixture = new DeviceFixture())
            {
                IPrimitiveDrawing drawing = fixture.Device.PrimitiveDrawing;
                uint symbolId = fixture.RecordSquareSymbol(3);
                drawing.SetSelectionColor(Green);
                drawing.SetSelectionOffset(6, 0);
                drawing.SetInactiveColor(new DrawingColor(128, 128, 128, 255));
                drawing.EnableInactiveColoring();
                drawing.SetColorKey(White);
                drawing.SetColorValue(Blue);
                drawing.EnableColorKeying();

                // Three cases side by side: one visible and explicitly selected, one with a
                // visible flag of 0, and one whose own colour equals the colour key.
                GeometryPoint[] points = { new GeometryPoint(20, 50), new GeometryPoint(50, 50), new GeometryPoint(80, 50) };
                DrawingColor[] pointColors = { Red, Red, White };
                byte[] visibles = { 1, 0, 1 };
                byte[] selecteds = { (byte)DrawingSelectionType.Explicit, 0, 0 };
                fixed (GeometryPoint* coords = points)
                fixed (DrawingColor* colors = pointColors)
                fixed (byte* isVisibles = visibles)
                fixed (byte* isSelecteds = selecteds)
                {
                    drawing.DrawElements(symbolId, (IntPtr)coords, (IntPtr)colors, 3, (IntPtr)isVisibles, 5, 5, (IntPtr)isSelecteds);
                }

                // The selected element keeps its own red at its centre, and a green selection
                // copy, shifted right by the offset, shows at x 29.
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(20, 50), Color.Red));
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(29, 50), ToColor(Green)));
                // Its visible flag is 0, yet with inactive colouring enabled it is drawn in the
                // inactive grey rather than left out.
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(50, 50), Color.Gray));
                // White, the key colour, is replaced by the key value blue; undrawn white
                // background would fail this check.
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(80, 50), Color.Blue));
            }
        }

        [Fact]
        public unsafe void GeneratesALegendAndDrawsItWhereTheDrawingPlacesIt()
        {
            using (DeviceFixture fixture = new DeviceFixture())
            {
                uint symbolId = fixture.RecordSquareSymbol(9);
                IFontInfo fontInfo;
                fixture.Device.FontManager.CreateFontInfo(new Font(FontFamily.GenericSansSerif, 12), out fontInfo);
                ILegendDrawingHelper legends = fixture.Device.LegendDrawingHelper;

                double width, height;
                uint drawingId = legends.GenerateColorCodingLegendDrawing("T", "D", new[] { Red, Blue }, new[] { 2.0, 2.0 }, "<", ">",
                    new[] { "1", "2" }, symbolId, 2, 2, 2, fontInfo, 30, 30, 1, false, White, Black, out width, out height);

                // A zero id counts as failure. The reported width and height are in world units
                // and must fit inside the 100-unit view.
                Assert.NotEqual(0u, drawingId);
                Assert.InRange(width, 10, 90);
                Assert.InRange(height, 10, 90);
                // Assert.Same shows that both lookups return the stored instance, not a copy.
                Assert.Same(legends.GetDrawingData(drawingId), legends.GetDrawingDataForAllLegends()[0]);

                // The hashtable maps the caller's id 1 to the legend drawing. The ids array picks
                // which entries are drawn, each at the matching centre.
                Hashtable idToDrawingId = new Hashtable();
                idToDrawingId[1] = drawingId;
                int[] ids = { 1 };
                GeometryPoint[] centres = { new GeometryPoint(50, 50) };
                DrawingColor[] colors = { White };
                byte[] actives = { 1 };
                fixed (int* idArray = ids)
                fixed (GeometryPoint* coords = centres)
                fixed (DrawingColor* colorArray = colors)
                fixed (byte* isActives = actives)
                {
                    legends.Draw(idToDrawingId, (IntPtr)idArray, 1, (IntPtr)coords, (IntPtr)colorArray, (IntPtr)isActives,
                        IntPtr.Zero, IntPtr.Zero, White, Black, 1.0);
                }

                Assert.True(fixture.CountNear(Color.Red) > 10);
                Assert.True(fixture.CountNear(Color.Blue) > 10);
                // The frame's left edge, in the keyed colour (white became black).
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(50 - width / 2, 50), Color.Black));
                Assert.True(DeviceFixture.IsNear(fixture.Pixel(50 - width / 2 - 3, 50), Color.White));
            }
        }

        [Fact]
        public unsafe void LegendsTakenOverByAnotherDeviceUseThatDevicesSymbols()
        {
            using (DeviceFixture screen = new DeviceFixture())
            using (DeviceFixture page = new DeviceFixture())
            {
                IFontInfo fontInfo;
                screen.Device.FontManager.CreateFontInfo(new Font(FontFamily.GenericSansSerif, 12), out fontInfo);
                // Recording type 1 first on the screen device makes its type 9 symbol get a
                // different id from the page's, which the NotEqual check confirms.
                screen.RecordSquareSymbol(1);
                uint screenSymbol = screen.RecordSquareSymbol(9);
                double width, height;
                screen.Device.LegendDrawingHelper.GenerateColorCodingLegendDrawing("T", "D", new[] { Red }, null, "<", ">",
                    new[] { "1" }, screenSymbol, 2, 2, 2, fontInfo, 30, 30, 1, false, White, Black, out width, out height);

                uint pageSymbol = page.RecordSquareSymbol(9);
                Assert.NotEqual(screenSymbol, pageSymbol);
                // The page regenerates the screen's legends, using the screen's symbology manager
                // to resolve the symbols they refer to.
                page.Device.LegendDrawingHelper.GenerateColorCodingLegendDrawings(
                    screen.Device.LegendDrawingHelper.GetDrawingDataForAllLegends(), screen.Device.SymbologyManager, fontInfo,
                    30, 30, 1, White, Black);

                LegendDrawingData copy = page.Device.LegendDrawingHelper.GetDrawingDataForAllLegends()[0];
                // The copy points at the page's own symbol for type 9, in both the definition and
                // the body, while the screen's legend keeps its own id.
                Assert.Equal(pageSymbol, copy.LegendDefinitionData.ColorSymbolDrawingId);
                Assert.Equal(pageSymbol, copy.Body.ColorSymbolDrawingData[0].ColorSymbolDrawingId);
                Assert.Equal(screenSymbol, screen.Device.LegendDrawingHelper.GetDrawingDataForAllLegends()[0].LegendDefinitionData.ColorSymbolDrawingId);
            }
        }

        [Fact]
        public void CameraZoomsAndPansTheView()
        {
            using (DeviceFixture fixture = new DeviceFixture())
            {
                ICamera camera = fixture.Device.Camera;
                ICoordinateSystem coordinates = fixture.Device.CoordinateSystem;
                int changes = 0;
                // The handler is attached after the fixture's ZoomExtents, so only the four camera
                // calls below are counted.
                camera.ExtentsChanged += delegate { changes++; };
                double x, y;

                // World (0,0) is the window's bottom-left corner, because window Y grows
                // downwards.
                coordinates.WorldToWindow(0, 0, out x, out y);
                Assert.Equal(0, x, 1);
                Assert.Equal(200, y, 1);

                // ZoomIn(0.5) halves the view around its centre to 25..75, which puts (25,75) at
                // the top-left and (50,50) at window (100,100).
                camera.ZoomIn(0.5);
                coordinates.WorldToWindow(25, 75, out x, out y);
                Assert.Equal(0, x, 1);
                Assert.Equal(0, y, 1);
                coordinates.WorldToWindow(50, 50, out x, out y);
                Assert.Equal(100, x, 1);
                Assert.Equal(100, y, 1);

                // The extents move by minus the given amounts: Left goes from 25 to 15 and Top
                // from 75 to 70, giving a view of x 15..65 and y 20..70, so (15,20) is the
                // bottom-left corner.
                camera.PanRight(10);
                camera.PanUp(5);
                Assert.Equal(15, camera.Extents.Left, 6);
                Assert.Equal(70, camera.Extents.Top, 6);
                coordinates.WorldToWindow(15, 20, out x, out y);
                Assert.Equal(0, x, 1);
                Assert.Equal(200, y, 1);

                // ZoomOut(0.5) doubles the width back to 100 around the same centre (40,45), which
                // window (100,100) maps back to.
                camera.ZoomOut(0.5);
                Assert.Equal(100, camera.Extents.Width, 6);
                double worldX, worldY;
                coordinates.WindowToWorld(100, 100, out worldX, out worldY);
                Assert.Equal(40, worldX, 3);
                Assert.Equal(45, worldY, 3);

                Assert.Equal(4, changes);
                // A factor of 1.0 is rejected as out of range.
                Assert.Throws<ArgumentOutOfRangeException>(() => camera.ZoomIn(1.0));
            }
        }
    }
}
