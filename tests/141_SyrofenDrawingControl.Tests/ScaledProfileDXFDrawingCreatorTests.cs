/*
 * Writes two closed squares through the profile DXF writer to a temporary file, reads the file
 * back as text and checks that each closed POLYLINE lists only its own corners. ClosedPolylines
 * scans the DXF's group-code and value line pairs: "  0" followed by "POLYLINE" starts an entity,
 * a 70 group before its first VERTEX holds the closed flag, and each VERTEX up to SEQEND gives its
 * x and y from its 10 and 20 groups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Drawing.Control.Tests
{
    public class ScaledProfileDXFDrawingCreatorTests
    {
        /// <summary>
        /// Two closed squares in a profile's drawing data: each becomes a closed POLYLINE of its own
        /// four corners, so the second starts on its own first corner, not on the first square's
        /// closing point.
        /// </summary>
        [Fact]
        public void EachClosedPolygonIsWrittenWithItsOwnCorners()
        {
            ScaledProfileDrawingData data = new ScaledProfileDrawingData(false);
            data.AddPolygon(Square(0, 0), new DrawingColor(), 5, 1);
            data.AddPolygon(Square(100, 50), new DrawingColor(), 5, 1);
            string file = Path.Combine(Path.GetTempPath(), "p141dxf-" + Guid.NewGuid().ToString("N") + ".dxf");
            try
            {
                GeometryPoint bottomLeft;
                new ScaledProfileDXFDrawingCreator(false).CreateDXFFile(file, data, null, false, out bottomLeft);

                List<List<string>> closed = ClosedPolylines(File.ReadAllLines(file));
                Assert.Equal(2, closed.Count);
                Assert.Equal(4, closed[1].Count);
                // The squares at (0,0) and (100,50) share no corner, so any common "x y" string
                // would be a point carried over from the first square.
                Assert.Empty(closed[1].Intersect(closed[0]));
            }
            finally
            {
                // Runs in finally, so the temporary file goes even when an assertion fails.
                File.Delete(file);
            }
        }

        private static GeometryPoint[] Square(double x, double y)
        {
            // Five points, the last repeating the first; the test expects four vertices, so the
            // repeated closing point is not counted as a corner.
            return new[] { new GeometryPoint(x, y), new GeometryPoint(x + 10, y), new GeometryPoint(x + 10, y + 10), new GeometryPoint(x, y + 10), new GeometryPoint(x, y) };
        }

        /// <summary>The "x y" of each VERTEX of every POLYLINE flagged closed (group 70 = 1).</summary>
        private static List<List<string>> ClosedPolylines(string[] lines)
        {
            List<List<string>> result = new List<List<string>>();
            for (int i = 0; i + 1 < lines.Length; i++)
            {
                if (lines[i] != "  0" || lines[i + 1] != "POLYLINE")
                    continue;
                int end = Array.IndexOf(lines, "SEQEND", i);
                int firstVertex = Array.IndexOf(lines, "VERTEX", i);
                // The search stops at the first VERTEX, so a vertex's own 70 group is not read as
                // the polyline's flag.
                int closedFlag = Array.IndexOf(lines, "  70", i, firstVertex - i);
                if (closedFlag < 0 || lines[closedFlag + 1] != "1")
                    continue;
                List<string> vertices = new List<string>();
                for (int j = firstVertex; j < end; j++)
                {
                    if (lines[j] != "VERTEX") continue;
                    // Searching from j finds this vertex's 10 and 20 groups, which come before the
                    // next VERTEX.
                    int x = Array.IndexOf(lines, "  10", j);
                    int y = Array.IndexOf(lines, "  20", j);
                    vertices.Add(lines[x + 1] + " " + lines[y + 1]);
                }
                result.Add(vertices);
            }
            return result;
        }
    }
}
