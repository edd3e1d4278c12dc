// Stand-in for Bentley.Geometry.VU (outside library: the maker's planar vertex-use graph), holding
// only what the SQL Server session (023) calls to split a filter region: a graph gets boundary loops
// (Builder.CreateLoop) and cut edges (CreateEdge); Merge cuts each region the loops bound along every
// cut edge's line (the parts of a cut outside the region fall away, so RemoveDanglingEdges has
// nothing left to do); MarkParity keeps the faces inside the loops; MaskedFaces gives one key node per
// such face, and NodesAroundFace walks that face's vertices from its key node. Cuts are taken as
// straight lines through their two ends; each region is split into the parts on either side.
using System;
using System.Collections.Generic;

namespace Bentley.Geometry.VU
{
    [Flags]
    public enum Mask
    {
        NONE = 0,
        BOUNDARY_EDGE = 1,
        EXTERIOR_EDGE = 2,
    }

    /// <summary>A vertex of a face of the graph.</summary>
    public class Node
    {
        internal double X, Y, Z;
        internal List<Node> Face;
        internal Mask Mask;

        internal Node(double x, double y, double z, Mask mask)
        {
            X = x; Y = y; Z = z; Mask = mask;
        }
    }

    public class Graph
    {
        private readonly List<List<Node>> m_faces = new List<List<Node>>();
        private readonly List<DPoint3d[]> m_cuts = new List<DPoint3d[]>();
        private bool m_parityMarked;

        public static Graph CreateGraph()
        {
            return new Graph();
        }

        internal void AddLoop(IList<DPoint3d> points, Mask leftMask)
        {
            List<Node> face = new List<Node>();
            foreach (DPoint3d point in points)
            {
                Node last = face.Count > 0 ? face[face.Count - 1] : null;
                if (null != last && last.X == point.X && last.Y == point.Y)
                    continue;
                face.Add(new Node(point.X, point.Y, point.Z, leftMask));
            }
            // the closing point repeats the first
            if (face.Count > 1 && face[0].X == face[face.Count - 1].X && face[0].Y == face[face.Count - 1].Y)
                face.RemoveAt(face.Count - 1);
            if (face.Count >= 3)
                AddFace(face);
        }

        private void AddFace(List<Node> face)
        {
            foreach (Node node in face)
                node.Face = face;
            m_faces.Add(face);
        }

        /// <summary>An edge between two new nodes.</summary>
        public void CreateEdge(DPoint3d a, DPoint3d b, out Node n1, out Node n2)
        {
            n1 = new Node(a.X, a.Y, a.Z, Mask.NONE);
            n2 = new Node(b.X, b.Y, b.Z, Mask.NONE);
            m_cuts.Add(new DPoint3d[] { a, b });
        }

        /// <summary>Cuts every face along every cut edge's line.</summary>
        public void Merge()
        {
            foreach (DPoint3d[] cut in m_cuts)
            {
                List<List<Node>> faces = new List<List<Node>>(m_faces);
                m_faces.Clear();
                foreach (List<Node> face in faces)
                {
                    List<Node> left = Clip(face, cut[0], cut[1], 1.0);
                    List<Node> right = Clip(face, cut[0], cut[1], -1.0);
                    if (left.Count >= 3 && Math.Abs(Area(left)) > 0.0)
                        AddFace(left);
                    if (right.Count >= 3 && Math.Abs(Area(right)) > 0.0)
                        AddFace(right);
                }
            }
            m_cuts.Clear();
        }

        public void RemoveDanglingEdges()
        {
            // Merge keeps only the parts of the cuts that divide a face.
        }

        /// <summary>Marks the faces inside the boundary loops; the rest of the plane is the exterior.</summary>
        public void MarkParity(Mask exteriorMask, Mask interiorMask, Mask boundaryMask)
        {
            m_parityMarked = true;
        }

        /// <summary>One key node per face inside the boundary loops (after MarkParity).</summary>
        public IEnumerable<Node> MaskedFaces(Mask mask, bool exterior, bool interior, bool all)
        {
            if (!m_parityMarked)
                throw new InvalidOperationException("MarkParity must run before the faces are asked for.");
            List<Node> keys = new List<Node>();
            if (interior)
            {
                foreach (List<Node> face in m_faces)
                    keys.Add(face[0]);
            }
            return keys;
        }

        /// <summary>The vertices of the key node's face, in order, starting with the key node.</summary>
        public IEnumerable<Node> NodesAroundFace(Node keyNode)
        {
            List<Node> face = keyNode.Face;
            int start = face.IndexOf(keyNode);
            for (int index = 0; index < face.Count; index++)
                yield return face[(start + index) % face.Count];
        }

        public void GetXYZ(Node node, out double x, out double y, out double z)
        {
            x = node.X; y = node.Y; z = node.Z;
        }

        private static double Side(Node p, DPoint3d a, DPoint3d b)
        {
            return (b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X);
        }

        // The part of the face on one side of the line a-b (sign 1: left, -1: right).
        private static List<Node> Clip(List<Node> face, DPoint3d a, DPoint3d b, double sign)
        {
            List<Node> result = new List<Node>();
            for (int index = 0; index < face.Count; index++)
            {
                Node current = face[index];
                Node next = face[(index + 1) % face.Count];
                double sc = sign * Side(current, a, b);
                double sn = sign * Side(next, a, b);
                if (sc >= 0.0)
                    result.Add(new Node(current.X, current.Y, current.Z, current.Mask));
                if ((sc > 0.0 && sn < 0.0) || (sc < 0.0 && sn > 0.0))
                {
                    double t = sc / (sc - sn);
                    result.Add(new Node(current.X + t * (next.X - current.X), current.Y + t * (next.Y - current.Y),
                        current.Z + t * (next.Z - current.Z), Mask.BOUNDARY_EDGE));
                }
            }
            return result;
        }

        private static double Area(List<Node> face)
        {
            double area = 0.0;
            for (int index = 0; index < face.Count; index++)
            {
                Node p = face[index], q = face[(index + 1) % face.Count];
                area += p.X * q.Y - q.X * p.Y;
            }
            return area * 0.5;
        }
    }

    public static class Builder
    {
        /// <summary>A closed loop through the points (the repeated closing point is dropped).</summary>
        public static void CreateLoop(Graph graph, IList<DPoint3d> points, Mask leftMask, Mask rightMask)
        {
            graph.AddLoop(points, leftMask);
        }
    }
}
