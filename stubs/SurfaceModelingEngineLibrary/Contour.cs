// Stand-in for the surface modeling engine (SurfaceModelingEngineLibrary.dll): the contour lines of
// a TIN. Each level from startZ up to endZ, incrementZ apart, cuts the triangles whose corners lie
// on both sides of it; the cuts are joined across the triangles' shared edges into lines, open
// where they reach the hull and closed otherwise. A line's level is its number from startZ on
// (0 for startZ, 1 for startZ + incrementZ, ...).
using System;
using System.Collections.Generic;

namespace SurfaceModelingEngineLibrary
{
    internal sealed class ContourLine
    {
        public int Level;
        public List<ContourPoint> Points = new List<ContourPoint>();
    }

    internal sealed class Contour
    {
        readonly List<ContourLine> m_lines = new List<ContourLine>();

        public List<ContourLine> Lines
        {
            get { return m_lines; }
        }

        /// <summary>
        /// Null for an increment that is not above zero.
        /// </summary>
        public static Contour Create(Tin tin, double startZ, double endZ, double incrementZ)
        {
            if (!(incrementZ > 0.0))
            {
                return null;
            }

            Contour contour = new Contour();
            int levelCount = (int)Math.Floor((endZ - startZ) / incrementZ + 1e-9) + 1;
            for (int level = 0; level < levelCount; ++level)
            {
                contour.AddLevel(tin, level, startZ + level * incrementZ);
            }
            return contour;
        }

        /// <summary>
        /// Puts numberCurvePoints Catmull-Rom points between each two points of every line, so the
        /// line runs smoothly through its points. A piece shorter than the line's mean piece
        /// divided by distanceFactor stays straight.
        /// </summary>
        public void Smooth(double distanceFactor, double numberCurvePoints)
        {
            int curvePoints = (int)Math.Round(numberCurvePoints);
            if (curvePoints <= 0)
            {
                return;
            }

            foreach (ContourLine line in m_lines)
            {
                List<ContourPoint> points = line.Points;
                int count = points.Count;
                if (count < 3)
                {
                    continue;
                }

                bool closed = points[0].X == points[count - 1].X && points[0].Y == points[count - 1].Y;
                double length = 0.0;
                for (int i = 1; i < count; ++i)
                {
                    length += Distance(points[i - 1], points[i]);
                }
                double shortPiece = (distanceFactor > 0.0) ? length / (count - 1) / distanceFactor : 0.0;

                List<ContourPoint> smooth = new List<ContourPoint>();
                for (int i = 0; i < count - 1; ++i)
                {
                    ContourPoint p1 = points[i];
                    ContourPoint p2 = points[i + 1];
                    ContourPoint p0 = (i > 0) ? points[i - 1] : (closed ? points[count - 2] : p1);
                    ContourPoint p3 = (i + 2 < count) ? points[i + 2] : (closed ? points[1] : p2);

                    smooth.Add(p1);
                    if (Distance(p1, p2) < shortPiece)
                    {
                        continue;
                    }
                    for (int j = 1; j <= curvePoints; ++j)
                    {
                        double t = (double)j / (curvePoints + 1);
                        smooth.Add(new ContourPoint
                        {
                            X = CatmullRom(p0.X, p1.X, p2.X, p3.X, t),
                            Y = CatmullRom(p0.Y, p1.Y, p2.Y, p3.Y, t),
                        });
                    }
                }
                smooth.Add(points[count - 1]);
                line.Points = smooth;
            }
        }

        void AddLevel(Tin tin, int level, double z)
        {
            // Each cut joins two crossed edges of one triangle. A corner at the level counts as
            // above it, so a cut never runs through a corner.
            List<long[]> cuts = new List<long[]>();
            Dictionary<long, ContourPoint> crossing = new Dictionary<long, ContourPoint>();
            Dictionary<long, List<int>> cutsAtEdge = new Dictionary<long, List<int>>();

            foreach (int[] triangle in tin.Triangles)
            {
                long[] cut = new long[2];
                int found = 0;
                for (int k = 0; k < 3; ++k)
                {
                    TinPoint a = tin.Points[triangle[k]];
                    TinPoint b = tin.Points[triangle[(k + 1) % 3]];
                    if ((a.Z >= z) == (b.Z >= z))
                    {
                        continue;
                    }

                    long edge = Tin.EdgeKey(triangle[k], triangle[(k + 1) % 3]);
                    if (!crossing.ContainsKey(edge))
                    {
                        TinPoint below = (a.Z < z) ? a : b;
                        TinPoint above = (a.Z < z) ? b : a;
                        double t = (z - below.Z) / (above.Z - below.Z);
                        crossing.Add(edge, new ContourPoint
                        {
                            X = below.X + t * (above.X - below.X),
                            Y = below.Y + t * (above.Y - below.Y),
                        });
                    }
                    cut[found++] = edge;
                }

                if (found == 2)
                {
                    for (int e = 0; e < 2; ++e)
                    {
                        List<int> list;
                        if (!cutsAtEdge.TryGetValue(cut[e], out list))
                        {
                            list = new List<int>(2);
                            cutsAtEdge.Add(cut[e], list);
                        }
                        list.Add(cuts.Count);
                    }
                    cuts.Add(cut);
                }
            }

            // Open lines start at a hull edge, which only one cut touches; what is left are loops.
            bool[] used = new bool[cuts.Count];
            foreach (KeyValuePair<long, List<int>> start in cutsAtEdge)
            {
                if (start.Value.Count == 1 && !used[start.Value[0]])
                {
                    AddLine(level, start.Key, cuts, used, crossing, cutsAtEdge);
                }
            }
            for (int i = 0; i < cuts.Count; ++i)
            {
                if (!used[i])
                {
                    AddLine(level, cuts[i][0], cuts, used, crossing, cutsAtEdge);
                }
            }
        }

        void AddLine(int level, long edge, List<long[]> cuts, bool[] used,
            Dictionary<long, ContourPoint> crossing, Dictionary<long, List<int>> cutsAtEdge)
        {
            ContourLine line = new ContourLine();
            line.Level = level;
            line.Points.Add(crossing[edge]);

            int next = UnusedCut(cutsAtEdge[edge], used);
            while (next >= 0)
            {
                used[next] = true;
                edge = (cuts[next][0] == edge) ? cuts[next][1] : cuts[next][0];
                line.Points.Add(crossing[edge]);
                next = UnusedCut(cutsAtEdge[edge], used);
            }

            m_lines.Add(line);
        }

        static int UnusedCut(List<int> cutsAtEdge, bool[] used)
        {
            foreach (int cut in cutsAtEdge)
            {
                if (!used[cut])
                {
                    return cut;
                }
            }
            return -1;
        }

        static double Distance(ContourPoint a, ContourPoint b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        static double CatmullRom(double p0, double p1, double p2, double p3, double t)
        {
            return 0.5 * (2.0 * p1
                + (p2 - p0) * t
                + (2.0 * p0 - 5.0 * p1 + 4.0 * p2 - p3) * t * t
                + (3.0 * p1 - p0 - 3.0 * p2 + p3) * t * t * t);
        }
    }
}
