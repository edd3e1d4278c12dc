/*
 * Draws background content on a test device and checks the result by sampling pixels. A fake shape
 * file with polyline records feeds the vector helper. The generated drawing is shifted by a
 * drawing offset, and its data is copied to another device's helper, which redraws it after the
 * original is deleted and the offset is changed. A raster file is drawn by pairing four image
 * corners with four world corners, and the check is that its top half lands at the top of that
 * area.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
using Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.GraphicsLibrary.GDI.Tests
{
    public class BackgroundTests
    {
        /// <summary>
        /// A shape file with polyline records, as the vector file library hands it in.
        /// </summary>
        private sealed class PolylineShapeFile : IShapeFileDataSet
        {
            /// <summary>
            /// Each record is an array of parts, each part an array of points.
            /// </summary>
            private readonly GeometryPoint[][][] m_records;
            /// <summary>
            /// Cursor over the records; MoveFirst resets it and IsEOF turns true after the last
            /// record.
            /// </summary>
            private int m_position;

            public PolylineShapeFile(params GeometryPoint[][][] records)
            {
                m_records = records;
            }

            private sealed class Polyline : IPolylineData
            {
                public GeometryPoint[][] Parts { get; set; }
            }

            public ShapeType ShapeType { get { return ShapeType.Polyline; } }
            /// <summary>
            /// Builds a new polyline object for the current record on every read.
            /// </summary>
            public object ShapeData { get { return new Polyline { Parts = m_records[m_position] }; } }
            public void MoveFirst() { m_position = 0; }
            public void MoveNext() { m_position++; }
            public int Position { get { return m_position; } }
            public bool IsEOF { get { return m_position >= m_records.Length; } }
            public int Count { get { return m_records.Length; } }
            public bool IsValid { get { return true; } }
            public GeometryRectangle Extent { get { return new GeometryRectangle(0, 100, 100, -100); } }
            public Unit UnitOfLength { get { return Unit.Feet; } }
        }

        private static GeometryPoint[] Line(double x1, double y1, double x2, double y2)
        {
            return new[] { new GeometryPoint(x1, y1), new GeometryPoint(x2, y2) };
        }

        [Fact]
        public void DrawsShapeFilePolylinesAtTheDrawingOffsetAndSharesThemWithAnotherDevice()
        {
            PolylineShapeFile shapeFile = new PolylineShapeFile(
                new[] { Line(20, 80, 60, 80) },
                new[] { Line(20, 60, 60, 60), Line(70, 20, 70, 50) });
            IVectorFileDrawingHelper copyHelper;
            uint id;

            using (DeviceFixture screen = new DeviceFixture())
            {
                IVectorFileDrawingHelper helper = screen.Device.VectorFileDrawingHelper;
                id = helper.GeneratePolylineDrawingFromShapeFile(shapeFile, new GeometryPoint(10, 0), new DrawingColor(255, 0, 0, 255),
                    3, true, 1.0);
                helper.DrawPolylines(id);

                // The offset is subtracted, per the pixels: the line from x 20 to 60 drawn at
                // offset 10 covers x 10 to 50, so x 30 is red and x 55 is white. The vertical part
                // at x 70 appears at x 60.
                Assert.True(DeviceFixture.IsNear(screen.Pixel(30, 80), Color.Red));
                Assert.True(DeviceFixture.IsNear(screen.Pixel(55, 80), Color.White));
                Assert.True(DeviceFixture.IsNear(screen.Pixel(60, 40), Color.Red));

                // Not in a using block; disposed by hand at the end.
                DeviceFixture page = new DeviceFixture();
                copyHelper = page.Device.VectorFileDrawingHelper;
                // The copy keeps the ids, so the id from the first helper is used on the copy.
                copyHelper.GeneratePolylineShapeFileDrawingsFromData(helper.GetAllShapeFilePolylineDrawingData());
                // The original drawing is deleted and its helper disposed before the copy draws,
                // so the copy does not depend on them.
                helper.DeletePolylineDrawing(id);
                ((IDisposable)helper).Dispose();

                // Moving from offset (10, 0) to none puts the lines back at their file positions:
                // x 55 on y 80 becomes red, x 70 red, and x 60 white.
                copyHelper.UpdatePolylineDrawingToNewDrawingOffset(id, new GeometryPoint(10, 0), GeometryPoint.Empty);
                copyHelper.DrawPolylines(id);
                Assert.True(DeviceFixture.IsNear(page.Pixel(55, 80), Color.Red));
                Assert.True(DeviceFixture.IsNear(page.Pixel(70, 40), Color.Red));
                Assert.True(DeviceFixture.IsNear(page.Pixel(60, 40), Color.White));
                Assert.True(copyHelper.DeletePolylineDrawing(id));
                // Deleting returns true the first time and false once the id is gone.
                Assert.False(copyHelper.DeletePolylineDrawing(id));
                page.Dispose();
            }
        }

        [Fact]
        public void DrawsARasterFileUprightOverItsWorldCorners()
        {
            string path = Path.Combine(Path.GetTempPath(), "raster158-" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap image = new Bitmap(40, 40, PixelFormat.Format32bppArgb))
            {
                for (int x = 0; x < 40; x++)
                    for (int y = 0; y < 40; y++)
                        image.SetPixel(x, y, y < 20 ? Color.Red : Color.Blue);
                image.Save(path, ImageFormat.Png);
            }
            try
            {
                using (DeviceFixture fixture = new DeviceFixture())
                {
                    IBitmap bitmap = Syrofen.GraphicsFileLibrary.RasterFileLibrary.Library.RasterFileLibrary.LoadBitmapFromFile(path);
                    // Image corners paired in order with the world corners below, so image (0, 0)
                    // goes to world (20, 20).
                    GeometryPoint[] imagePoints = { new GeometryPoint(0, 0), new GeometryPoint(0, 39), new GeometryPoint(39, 39), new GeometryPoint(39, 0) };
                    // Lower-left, upper-left, upper-right, lower-right, as the drawing control gives them.
                    GeometryPoint[] worldPoints = { new GeometryPoint(20, 20), new GeometryPoint(20, 80), new GeometryPoint(80, 80), new GeometryPoint(80, 20) };
                    IRasterFileDrawingHelper helper = fixture.Device.RasterFileDrawingHelper;
                    uint id = helper.GenerateDrawingFromBitmap(bitmap, imagePoints, worldPoints);
                    helper.DrawBitmap(id);
                    bitmap.Dispose();

                    // The red top half of the file is expected near world y 70 and the blue half
                    // near y 30. So the image y values paired with the world corners count from
                    // the bottom, as the raster library's tiles do.
                    Assert.True(DeviceFixture.IsNear(fixture.Pixel(30, 70), Color.Red));
                    Assert.True(DeviceFixture.IsNear(fixture.Pixel(70, 30), Color.Blue));
                    // World x 10 is outside the drawn area from 20 to 80, so it stays white.
                    Assert.True(DeviceFixture.IsNear(fixture.Pixel(10, 50), Color.White));
                }
            }
            finally
            {
                // The temp PNG is removed even when the test fails.
                File.Delete(path);
            }
        }
    }
}
