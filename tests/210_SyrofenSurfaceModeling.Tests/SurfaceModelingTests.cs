/*
 * Tests the surface library: building a TIN from points, sampling heights on it, tracing contour
 * lines and reading them back, and deleting what was made. Each object lives under an integer id,
 * either handed out by GetNewTinID and GetNewContourID or fixed in the test, and later calls refer
 * to it by that id. A TIN must exist before contours or heights are taken from it, and deleting it
 * makes later lookups fail. ReadContour shows the order the getters need: counts first to size the
 * arrays, then points, lengths and levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.SurfaceModeling;
using Xunit;

namespace Syrofen.SurfaceModeling.Tests
{
    public class SurfaceModelingTests
    {
        /// <summary>
        /// Reads the contour back the way the mapping part does: lengths, all points, all levels.
        /// </summary>
        static List<KeyValuePair<int, ContourPointStruct[]>> ReadContour(int contourID)
        {
            int lineCount, pointCount;
            Assert.True(SurfaceModelingLibrary.GetNumberOfContourLines(contourID, out lineCount));
            Assert.True(SurfaceModelingLibrary.GetTotalNumberOfPointsInAllContourLines(contourID, out pointCount));
            // The arrays are sized from the counts because the getters fill arrays the caller
            // makes.
            int[] lengths = new int[lineCount];
            int[] levels = new int[lineCount];
            ContourPointStruct[] points = new ContourPointStruct[pointCount];
            Assert.True(SurfaceModelingLibrary.GetNumberOfPointsInAllContourLines(contourID, lengths));
            Assert.True(SurfaceModelingLibrary.GetAllContourLinePoints(contourID, points));
            Assert.True(SurfaceModelingLibrary.GetAllContourLineLevels(contourID, levels));

            List<KeyValuePair<int, ContourPointStruct[]>> lines = new List<KeyValuePair<int, ContourPointStruct[]>>();
            int start = 0;
            for (int i = 0; i < lineCount; ++i)
            {
                lines.Add(new KeyValuePair<int, ContourPointStruct[]>(levels[i], points.Skip(start).Take(lengths[i]).ToArray()));
                start += lengths[i];
            }
            // The lengths must add up to the point total; otherwise the slicing above would miss
            // points.
            Assert.Equal(pointCount, start);
            return lines;
        }

        [Fact]
        public void BuildATinFromMadePointsAndContourIt()
        {
            // A 5 x 5 grid on the slope z = 10 + x.
            List<PointStruct> grid = new List<PointStruct>();
            for (int x = 0; x <= 4; ++x)
                for (int y = 0; y <= 4; ++y)
                    grid.Add(new PointStruct(x, y, 10 + x));

            int tinID = SurfaceModelingLibrary.GetNewTinID();
            Assert.True(SurfaceModelingLibrary.CreateTin(tinID, grid.ToArray()));
            Assert.Equal(25, SurfaceModelingLibrary.GetTinPointCount(tinID));
            // A 5 x 5 grid has 4 x 4 cells, each split into two triangles, giving 32.
            Assert.Equal(32, SurfaceModelingLibrary.GetTinTriangleCount(tinID));

            double z = 0;
            Assert.True(SurfaceModelingLibrary.GetZFromTin(tinID, 2.25, 1.5, ref z));
            // On the plane z = 10 + x, x = 2.25 gives 12.25 whatever y is.
            Assert.Equal(12.25, z, 9);

            int contourID = SurfaceModelingLibrary.GetNewContourID();
            // Levels from 10.5 to 13.5 in steps of 1 give four contours, and each level comes back
            // as its index from the first, 0 to 3.
            Assert.True(SurfaceModelingLibrary.CreateContour(contourID, tinID, 10.5, 13.5, 1.0));
            List<KeyValuePair<int, ContourPointStruct[]>> lines = ReadContour(contourID);

            // One straight line across the grid for each level, at x = 0.5 + level.
            Assert.Equal(new[] { 0, 1, 2, 3 }, lines.Select(l => l.Key).OrderBy(l => l).ToArray());
            foreach (KeyValuePair<int, ContourPointStruct[]> line in lines)
            {
                // Level index k stands for elevation 10.5 + k, which lies at x = 0.5 + k on this
                // slope.
                Assert.All(line.Value, p => Assert.Equal(0.5 + line.Key, p.X, 9));
                // Each line spans the grid from y = 0 to y = 4.
                Assert.Equal(new[] { 0.0, 4.0 }, new[] { line.Value.Min(p => p.Y), line.Value.Max(p => p.Y) });
            }

            Assert.True(SurfaceModelingLibrary.DeleteContour(contourID));
            Assert.True(SurfaceModelingLibrary.DeleteTin(tinID));
            // Once deleted, the id no longer names a TIN, so the height lookup fails.
            Assert.False(SurfaceModelingLibrary.GetZFromTin(tinID, 2.25, 1.5, ref z));
        }

        [Fact]
        public void ContoursRoundAPeakCloseAndSmoothThroughTheirPoints()
        {
            // A cone: a peak of 10 at the centre and a ring of 12 points at height 0.
            List<PointStruct> cone = new List<PointStruct> { new PointStruct(0, 0, 10) };
            for (int i = 0; i < 12; ++i)
                cone.Add(new PointStruct(10 * Math.Cos(i * Math.PI / 6), 10 * Math.Sin(i * Math.PI / 6), 0));

            // Fixed ids are used here, and no two tests in this class use the same one.
            const int tinID = 7001, contourID = 7002, smoothID = 7003;
            Assert.True(SurfaceModelingLibrary.CreateTin(tinID, cone.ToArray()));
            Assert.True(SurfaceModelingLibrary.CreateContour(contourID, tinID, 5, 5, 1));
            // The smoothed contour comes from the same TIN and level range as the plain one, so
            // the two can be compared point by point.
            Assert.True(SurfaceModelingLibrary.CreateCatmullRomContour(smoothID, tinID, 5, 5, 1, 11.0, 5.0));

            ContourPointStruct[] ring = ReadContour(contourID).Single().Value;
            ContourPointStruct[] smooth = ReadContour(smoothID).Single().Value;

            // Closed: it ends where it starts, once round the 12 triangles, halfway up.
            Assert.Equal(13, ring.Length);
            Assert.Equal(ring[0].X, ring[12].X);
            Assert.Equal(ring[0].Y, ring[12].Y);
            // The first 12 points must lie between 4.3 and 5.0 from the centre; the 13th repeats
            // the first.
            Assert.All(ring.Take(12), p => Assert.InRange(Math.Sqrt(p.X * p.X + p.Y * p.Y), 4.3, 5.0));

            // Five curve points between each two, and the line still runs through every point.
            Assert.Equal(12 * 6 + 1, smooth.Length);
            for (int i = 0; i < ring.Length; ++i)
            {
                // Every sixth smoothed point is an original point, index i * 6, with five curve
                // points between each pair, for 12 * 6 + 1 = 73 points in total.
                Assert.Equal(ring[i].X, smooth[i * 6].X, 9);
                Assert.Equal(ring[i].Y, smooth[i * 6].Y, 9);
            }

            SurfaceModelingLibrary.DeleteContour(contourID);
            SurfaceModelingLibrary.DeleteContour(smoothID);
            SurfaceModelingLibrary.DeleteTin(tinID);
        }

        [Fact]
        public void TrianglesKnowTheirNeighbours()
        {
            PointStruct[] square = { new PointStruct(0, 0, 1), new PointStruct(1, 0, 2), new PointStruct(1, 1, 3), new PointStruct(0, 1, 4) };
            const int tinID = 7101;
            Assert.True(SurfaceModelingLibrary.CreateTin(tinID, square));

            TriangleStruct[] triangles = new TriangleStruct[SurfaceModelingLibrary.GetTinTriangleCount(tinID)];
            // The arrays are sized from the counts, as with the contour getters.
            PointStruct[] points = new PointStruct[SurfaceModelingLibrary.GetTinPointCount(tinID)];
            Assert.True(SurfaceModelingLibrary.GetTinTriangles(tinID, triangles));
            Assert.True(SurfaceModelingLibrary.GetTinPoints(tinID, points));

            Assert.Equal(2, triangles.Length);
            // Point heights come back in input order.
            Assert.Equal(square.Select(p => p.Z), points.Select(p => p.Z));
            // Each triangle has one neighbour, the other, across the diagonal; the rest is hull.
            Assert.Equal(new uint[] { 1, uint.MaxValue, uint.MaxValue }, triangles[0].AdjIndices.OrderBy(a => a));
            Assert.Equal(new uint[] { 0, uint.MaxValue, uint.MaxValue }, triangles[1].AdjIndices.OrderBy(a => a));
            SurfaceModelingLibrary.DeleteTin(tinID);
        }

        [Fact]
        public void PointsThatMakeNoTriangleOrAMissingTinFail()
        {
            const int tinID = 7201;
            // Three collinear points make no triangle, so creation fails, and a contour on the id
            // that was never made fails as well.
            Assert.False(SurfaceModelingLibrary.CreateTin(tinID, new[] { new PointStruct(0, 0, 1), new PointStruct(1, 1, 1), new PointStruct(2, 2, 1) }));
            Assert.False(SurfaceModelingLibrary.CreateContour(7202, tinID, 0, 1, 1));

            Assert.True(SurfaceModelingLibrary.CreateTin(tinID, new[] { new PointStruct(0, 0, 1), new PointStruct(1, 0, 1), new PointStruct(0, 1, 1) }));
            double z = 0;
            // (1, 1) lies outside the triangle with corners (0, 0), (1, 0) and (0, 1), since x + y
            // = 2 exceeds 1.
            Assert.False(SurfaceModelingLibrary.GetZFromTin(tinID, 1, 1, ref z));
            // A contour step of 0 is refused.
            Assert.False(SurfaceModelingLibrary.CreateContour(7202, tinID, 0, 1, 0));
            SurfaceModelingLibrary.DeleteTin(tinID);
        }
    }
}
