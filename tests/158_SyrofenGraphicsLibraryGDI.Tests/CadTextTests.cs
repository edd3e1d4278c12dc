/*
 * Checks how CAD text is drawn through a test device's vector helper. A fake plays a CAD text
 * layer, its single text entity, that entity's one part and its baseline points all at once. Its
 * cursor never moves, so every read gives the same text. One test draws two Latin letters followed
 * by two right-to-left letters along a horizontal baseline. It reads back the stored display-order
 * characters and checks that blue pixels appear only around the text. The other gives a text with
 * a single baseline point and expects nothing drawn.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Cad;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.GraphicsLibrary.GDI.Tests
{
    public class CadTextTests
    {
        /// <summary>
        /// A CAD file's text layer with one text, as the vector file library hands it in.
        /// </summary>
        private sealed class CadText : ICADFileDataSet, ICADExtendedTextData, ICADPartsData, ICADPointsData
        {
            /// <summary>
            /// Holds two points, start and end, or just one when built with the single-point
            /// constructor.
            /// </summary>
            private readonly GeometryPoint[] m_baseline;
            public CadText(string text, GeometryPoint start, GeometryPoint end, double height)
            {
                Text = text;
                m_baseline = new[] { start, end };
                TextHeight = height;
            }

            public CadText(string text, GeometryPoint at, double height)
                : this(text, at, at, height)
            {
                // Chains to the two-point constructor, then replaces the baseline with one point,
                // so the points count is 1.
                m_baseline = new[] { at };
            }

            public string Text { get; private set; }
            public double TextHeight { get; private set; }
            public CADEntityType EntityType { get { return CADEntityType.Text; } }
            /// <summary>
            /// Geometry, parts and every part index all return this object: one text with one part.
            /// </summary>
            public ICADGeometryData GeometryData { get { return this; } }
            public ICADPartsData Parts { get { return this; } }
            public GeometryPoint[] Points { get { return m_baseline; } }
            public bool IsOpen { get; private set; }
            public void Open() { IsOpen = true; }
            /// <summary>
            /// The data-set Count is always 1; the explicit points Count is the baseline length, 1
            /// or 2.
            /// </summary>
            public int Count { get { return 1; } }
            int ICADPointsData.Count { get { return m_baseline.Length; } }
            ICADPointsData ICADPartsData.this[int index] { get { return this; } }
            public ICADPointsData GetPart(int index) { return this; }
            public GeometryPoint this[int index] { get { return m_baseline[index]; } }
            public DrawingColor Color { get { return new DrawingColor(0, 0, 0, 255); } }
            public bool IsACI7 { get { return false; } }
            /// <summary>
            /// The cursor calls do nothing and Position stays 0, so any record read gives this one
            /// text.
            /// </summary>
            public void MoveFirst() { }
            public void MoveNext() { }
            public void MovePrevious() { }
            public void Close() { IsOpen = false; }
            public void Dispose() { }
            public ICADFieldCollection Fields { get { return null; } }
            public int Position { get { return 0; } }
            public bool IsEOF { get { return false; } }
            public bool IsValid { get { return true; } }
            public GeometryRectangle Extent { get { return GeometryRectangle.Empty; } }
            public Unit UnitOfLength { get { return Unit.Feet; } }
            public double Length { get { return 0; } }
            public string Entity { get { return "text"; } }
            public double Thickness { get { return 0; } }
            public string Handle { get { return null; } }
            public string Linetype { get { return null; } }
            public double Linewidth { get { return 0; } }
            public string Layer { get { return null; } }
            public string Style { get { return null; } }
            public double Elevation { get { return 0; } }
            public double Rotation { get { return 0; } }
            public bool IsMirroredInX { get { return false; } }
            public bool IsMirroredInY { get { return false; } }
        }

        [Fact]
        public void DrawsCadTextAlongItsBaselineAndKeepsRightToLeftRunsInDisplayOrder()
        {
            using (DeviceFixture fixture = new DeviceFixture())
            {
                IFontInfo fontInfo;
                // A 12 pt sans-serif font info comes back through the out parameter.
                fixture.Device.FontManager.CreateFontInfo(new Font(FontFamily.GenericSansSerif, 12), out fontInfo);
                IVectorFileDrawingHelper helper = fixture.Device.VectorFileDrawingHelper;
                // Baseline from (20, 50) to (80, 50) with text height 15.
                CadText text = new CadText("AB\u05D0\u05D1", new GeometryPoint(20, 50), new GeometryPoint(80, 50), 15);

                // No drawing offset; the text is drawn in blue.
                uint id = helper.GenerateTextDrawingFromCADFile(text, GeometryPoint.Empty, new DrawingColor(0, 0, 255, 255), fontInfo);
                helper.DrawStrings(id, fontInfo, false);

                // The helper's CAD text data is keyed by drawing id.
                BackgroundCADTextDrawingData data = (BackgroundCADTextDrawingData)helper.GetAllCADTextDrawingData()[id];
                char[] reordered = new char[4];
                // Copies four characters from the unmanaged buffer; logical order A, B, r1, r2 is
                // expected as A, B, r2, r1, with only the right-to-left pair reversed.
                Marshal.Copy(data.ReorderedCharacters, reordered, 0, 4);
                Assert.Equal("AB\u05D1\u05D0", new string(reordered));

                int blue = 0;
                // Samples world x 20 to 80 and y 50 to 70 in half steps (120 × 40 = 4800 points);
                // more than 50 must be blue.
                for (double x = 20; x < 80; x += 0.5)
                    for (double y = 50; y < 70; y += 0.5)
                        if (DeviceFixture.IsNear(fixture.Pixel(x, y), Color.Blue))
                            blue++;
                Assert.True(blue > 50, "text pixels: " + blue);
                // All blue pixels on the device must lie inside the world box from x 15 to 85 and
                // y 45 to 75.
                Assert.Equal(0, fixture.CountNear(Color.Blue) - CountBlueIn(fixture, 15, 85, 45, 75));
            }
        }

        [Fact]
        public void ACadTextWithOnlyOnePointIsLeftOutInsteadOfStoppingTheDrawing()
        {
            using (DeviceFixture fixture = new DeviceFixture())
            {
                IFontInfo fontInfo;
                fixture.Device.FontManager.CreateFontInfo(new Font(FontFamily.GenericSansSerif, 12), out fontInfo);
                IVectorFileDrawingHelper helper = fixture.Device.VectorFileDrawingHelper;

                uint id = helper.GenerateTextDrawingFromCADFile(new CadText("AB", new GeometryPoint(20, 50), 15), GeometryPoint.Empty,
                    new DrawingColor(0, 0, 255, 255), fontInfo);
                helper.DrawStrings(id, fontInfo, false);

                // A single-point text draws nothing, and the call returns normally.
                Assert.Equal(0, fixture.CountNear(Color.Blue));
            }
        }

        private static int CountBlueIn(DeviceFixture fixture, double left, double right, double bottom, double top)
        {
            double x1, y1, x2, y2;
            // Top is paired with left so that the first corner is the smaller window row, since
            // the loops below count upward.
            fixture.Device.CoordinateSystem.WorldToWindow(left, top, out x1, out y1);
            fixture.Device.CoordinateSystem.WorldToWindow(right, bottom, out x2, out y2);
            int count = 0;
            // Both bounds are inclusive, and the window coordinates are truncated to whole pixels.
            for (int x = (int)x1; x <= (int)x2; x++)
                for (int y = (int)y1; y <= (int)y2; y++)
                    if (DeviceFixture.IsNear(fixture.Bitmap.GetPixel(x, y), Color.Blue))
                        count++;
            return count;
        }
    }
}
