// Stand-in for the surface modeling engine (SurfaceModelingEngineLibrary.dll): a TIN. The Delaunay
// triangulation itself is NetTopologySuite's; this keeps the vertices, the counter-clockwise
// triangles with their neighbours, and interpolates Z on them.
using System;
using System.Collections.Generic;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;

namespace SurfaceModelingEngineLibrary
{
    internal sealed class Tin
    {
        readonly List<TinPoint> m_points = new List<TinPoint>();
        readonly List<int[]> m_triangles = new List<int[]>();
        readonly List<int[]> m_neighbours = new List<int[]>();

        public List<TinPoint> Points
        {
            get { return m_points; }
        }

        /// <summary>
        /// Three vertex indices a triangle, counter-clockwise.
        /// </summary>
        public List<int[]> Triangles
        {
            get { return m_triangles; }
        }

        /// <summary>
        /// For triangle t, the triangle across edge k (vertex k to vertex k + 1), or -1.
        /// </summary>
        public List<int[]> Neighbours
        {
            get { return m_neighbours; }
        }

        /// <summary>
        /// Triangulates the points; of points at the same X and Y the first is kept. Null when
        /// they make no triangle (fewer than three, or all on one line).
        /// </summary>
        public static Tin Create(IList<TinPoint> points)
        {
            Tin tin = new Tin();
            Dictionary<Coordinate, int> vertexIndex = new Dictionary<Coordinate, int>();
            List<Coordinate> sites = new List<Coordinate>();

            foreach (TinPoint point in points)
            {
                Coordinate site = new Coordinate(point.X, point.Y);
                if (!vertexIndex.ContainsKey(site))
                {
                    vertexIndex.Add(site, tin.m_points.Count);
                    tin.m_points.Add(point);
                    sites.Add(site);
                }
            }

            if (sites.Count < 3)
            {
                return null;
            }

            DelaunayTriangulationBuilder builder = new DelaunayTriangulationBuilder();
            builder.SetSites(sites);
            foreach (Coordinate[] ring in builder.GetSubdivision().GetTriangleCoordinates(false))
            {
                int a = vertexIndex[new Coordinate(ring[0].X, ring[0].Y)];
                int b = vertexIndex[new Coordinate(ring[1].X, ring[1].Y)];
                int c = vertexIndex[new Coordinate(ring[2].X, ring[2].Y)];
                double area = tin.Cross(a, b, c);
                if (area == 0.0)
                {
                    continue;
                }
                tin.m_triangles.Add(area > 0.0 ? new[] { a, b, c } : new[] { a, c, b });
            }

            if (tin.m_triangles.Count == 0)
            {
                return null;
            }

            tin.FindNeighbours();
            return tin;
        }

        /// <summary>
        /// Linear on the triangle that holds (x, y); false outside the TIN.
        /// </summary>
        public bool TryGetZ(double x, double y, out double z)
        {
            foreach (int[] triangle in m_triangles)
            {
                TinPoint a = m_points[triangle[0]];
                TinPoint b = m_points[triangle[1]];
                TinPoint c = m_points[triangle[2]];
                double area = Cross(triangle[0], triangle[1], triangle[2]);
                double wa = ((b.X - x) * (c.Y - y) - (c.X - x) * (b.Y - y)) / area;
                double wb = ((c.X - x) * (a.Y - y) - (a.X - x) * (c.Y - y)) / area;
                double wc = 1.0 - wa - wb;
                const double tolerance = -1e-12;
                if (wa >= tolerance && wb >= tolerance && wc >= tolerance)
                {
                    z = wa * a.Z + wb * b.Z + wc * c.Z;
                    return true;
                }
            }

            z = 0.0;
            return false;
        }

        double Cross(int a, int b, int c)
        {
            TinPoint pa = m_points[a];
            TinPoint pb = m_points[b];
            TinPoint pc = m_points[c];
            return (pb.X - pa.X) * (pc.Y - pa.Y) - (pc.X - pa.X) * (pb.Y - pa.Y);
        }

        void FindNeighbours()
        {
            Dictionary<long, int> edgeOwner = new Dictionary<long, int>();
            for (int t = 0; t < m_triangles.Count; ++t)
            {
                m_neighbours.Add(new[] { -1, -1, -1 });
                for (int k = 0; k < 3; ++k)
                {
                    long key = EdgeKey(m_triangles[t][k], m_triangles[t][(k + 1) % 3]);
                    int other;
                    if (edgeOwner.TryGetValue(key, out other))
                    {
                        m_neighbours[t][k] = other / 3;
                        m_neighbours[other / 3][other % 3] = t;
                    }
                    else
                    {
                        edgeOwner.Add(key, t * 3 + k);
                    }
                }
            }
        }

        public static long EdgeKey(int a, int b)
        {
            return ((long)Math.Min(a, b) << 32) | (uint)Math.Max(a, b);
        }
    }
}
