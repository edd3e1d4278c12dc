// Stand-in for ESRI ArcObjects' Geometry (outside GIS host library, not rebuilt): the shapes and
// topological operations that 075's Thiessen-polygon sources name. Shapes are one-part rings, lines
// and point sets held in memory; the operations are computed here: areas and lengths, point in
// polygon, buffers (taken round the convex hull of the shape, which is the exact buffer of the
// convex shapes 075 buffers), intersection with a convex polygon (Sutherland-Hodgman clipping), a
// cut by a straight two-point line, and the union of a single polygon. Overlays the stand-in cannot
// compute (a cut by a bent line, intersections of two concave polygons, unions of several polygons)
// are refused with NotSupportedException rather than answered wrongly.
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geometry
{
	public enum esriGeometryDimension { esriGeometry0Dimension = 1, esriGeometry1Dimension = 2, esriGeometry2Dimension = 4, esriGeometryNoDimension = 0 }
	public enum esriSegmentExtension { esriNoExtension = 0, esriExtendTangentAtFrom = 1, esriExtendTangentAtTo = 4, esriExtendTangents = 5 }

	public partial interface ISpatialReference
	{
		// The XY domain: the extent inside which the reference can hold coordinates.
		void GetDomain(out double XMin, out double XMax, out double YMin, out double YMax);
	}

	public partial interface IGeometry
	{
		ISpatialReference SpatialReference { get; set; }
		esriGeometryDimension Dimension { get; }
	}

	public partial interface IPoint
	{
		void PutCoords(double x, double y);
	}

	public partial interface IPointCollection
	{
		IPoint get_Point(int index);
		void QueryPoint(int index, IPoint outPoint);
		void ReplacePoints(int index, int goingAway, int comingIn, ref IPoint newPoints);
		void AddPointCollection(IPointCollection newPoints);
	}

	public partial interface IGeometryCollection
	{
		int GeometryCount { get; }
		void AddGeometry(IGeometry inGeometry, ref object before, ref object after);
	}

	public interface IEnumGeometry
	{
		IGeometry Next();
		void Reset();
	}

	public interface ICurve : IGeometry
	{
		double Length { get; }
		void QueryPointAndDistance(esriSegmentExtension extension, IPoint inPoint, bool asRatio, IPoint outPoint,
			ref double distanceAlongCurve, ref double distanceFromCurve, ref bool bRightSide);
	}

	public interface ISegment : ICurve
	{
		IPoint FromPoint { get; }
		IPoint ToPoint { get; }
	}

	public interface ILine : ISegment
	{
		void PutCoords(IPoint from, IPoint to);
	}

	public partial interface ISegmentCollection
	{
		void AddSegment(ISegment inSegment, ref object before, ref object after);
	}

	public interface IRing : ICurve
	{
		void Close();
	}

	public interface IPolyline : ICurve { }

	public interface IPolygon : ICurve { }

	public interface IArea
	{
		double Area { get; }
	}

	public interface IRelationalOperator
	{
		bool Contains(IGeometry other);
	}

	public interface ITopologicalOperator
	{
		bool IsSimple { get; }
		void Simplify();
		IGeometry Buffer(double distance);
		IGeometry Intersect(IGeometry other, esriGeometryDimension resultDimension);
		void Cut(IPolyline cutter, out IGeometry leftGeom, out IGeometry rightGeom);
		void ConstructUnion(IEnumGeometry geometries);
	}

	public interface ITopologicalOperator2 : ITopologicalOperator
	{
		bool IsKnownSimple_2 { set; }
	}

	public partial class PointClass : IClone
	{
		public ISpatialReference SpatialReference { get; set; }
		public esriGeometryDimension Dimension { get { return esriGeometryDimension.esriGeometry0Dimension; } }

		public void PutCoords(double x, double y)
		{
			X = x;
			Y = y;
		}

		public IClone Clone()
		{
			return new PointClass { X = X, Y = Y, Z = Z, SpatialReference = SpatialReference };
		}
	}

	/// <summary>A straight segment between two points.</summary>
	public class LineClass : ILine
	{
		private IPoint m_From = new PointClass();
		private IPoint m_To = new PointClass();

		public ISpatialReference SpatialReference { get; set; }
		public esriGeometryDimension Dimension { get { return esriGeometryDimension.esriGeometry1Dimension; } }
		public IPoint FromPoint { get { return m_From; } }
		public IPoint ToPoint { get { return m_To; } }

		public double Length
		{
			get { return Math.Sqrt((m_To.X - m_From.X) * (m_To.X - m_From.X) + (m_To.Y - m_From.Y) * (m_To.Y - m_From.Y)); }
		}

		public void PutCoords(IPoint from, IPoint to)
		{
			m_From = new PointClass { X = from.X, Y = from.Y };
			m_To = new PointClass { X = to.X, Y = to.Y };
		}

		public void QueryPointAndDistance(esriSegmentExtension extension, IPoint inPoint, bool asRatio, IPoint outPoint,
			ref double distanceAlongCurve, ref double distanceFromCurve, ref bool bRightSide)
		{
			double dx = m_To.X - m_From.X, dy = m_To.Y - m_From.Y;
			double len2 = dx * dx + dy * dy;
			double t = len2 == 0 ? 0 : ((inPoint.X - m_From.X) * dx + (inPoint.Y - m_From.Y) * dy) / len2;
			// Any extension other than none extends the segment past both ends here, but in
			// ArcObjects esriExtendTangentAtFrom extends only before the from point and
			// esriExtendTangentAtTo only past the to point.
			if (extension == esriSegmentExtension.esriNoExtension)
				t = Math.Max(0, Math.Min(1, t));
			double px = m_From.X + t * dx, py = m_From.Y + t * dy;
			outPoint.PutCoords(px, py);
			distanceAlongCurve = asRatio ? t : t * Math.Sqrt(len2);
			distanceFromCurve = Math.Sqrt((inPoint.X - px) * (inPoint.X - px) + (inPoint.Y - py) * (inPoint.Y - py));
			// A point is on the right side when the cross product of the segment and the point is negative.
			bRightSide = dx * (inPoint.Y - m_From.Y) - dy * (inPoint.X - m_From.X) < 0;
		}
	}

	public partial class PointCollectionBase : ITopologicalOperator2, IRelationalOperator, IArea, IClone, ICurve
	{
		private bool m_KnownSimple;

		public ISpatialReference SpatialReference { get; set; }

		public virtual esriGeometryDimension Dimension { get { return esriGeometryDimension.esriGeometry1Dimension; } }

		internal List<IPoint> Points { get { return m_Points; } }

		public IPoint get_Point(int index)
		{
			IPoint p = m_Points[index];
			return new PointClass { X = p.X, Y = p.Y, Z = p.Z };
		}

		public void QueryPoint(int index, IPoint outPoint)
		{
			IPoint p = m_Points[index];
			outPoint.X = p.X;
			outPoint.Y = p.Y;
			outPoint.Z = p.Z;
		}

		public void ReplacePoints(int index, int goingAway, int comingIn, ref IPoint newPoints)
		{
			m_Points.RemoveRange(index, goingAway);
			for (int i = 0; i < comingIn; i++)
				m_Points.Insert(index + i, new PointClass { X = newPoints.X, Y = newPoints.Y, Z = newPoints.Z });
		}

		public void AddPointCollection(IPointCollection newPoints)
		{
			object missing = Type.Missing;
			for (int i = 0; i < newPoints.PointCount; i++)
				AddPoint(newPoints.get_Point(i), ref missing, ref missing);
		}

		public double Length
		{
			get
			{
				double length = 0;
				int n = m_Points.Count;
				int edges = Dimension == esriGeometryDimension.esriGeometry2Dimension ? n : n - 1;
				for (int i = 0; i < edges; i++)
				{
					IPoint a = m_Points[i], b = m_Points[(i + 1) % n];
					length += Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
				}
				return length;
			}
		}

		public double Area
		{
			get
			{
				if (Dimension != esriGeometryDimension.esriGeometry2Dimension)
					return 0;
				return Math.Abs(SignedArea(m_Points));
			}
		}

		/// <summary>
		/// This returns only the flag set by IsKnownSimple_2 or Simplify, so a new shape reports
		/// false. ArcObjects checks the geometry itself.
		/// </summary>
		public bool IsSimple { get { return m_KnownSimple; } }

		public bool IsKnownSimple_2 { set { m_KnownSimple = value; } }

		public void Simplify()
		{
			List<IPoint> kept = new List<IPoint>();
			foreach (IPoint p in m_Points)
			{
				bool duplicate = Dimension == esriGeometryDimension.esriGeometry0Dimension
					? kept.Any(k => k.X == p.X && k.Y == p.Y)
					: kept.Count > 0 && kept[kept.Count - 1].X == p.X && kept[kept.Count - 1].Y == p.Y;
				if (!duplicate)
					kept.Add(p);
			}
			if (Dimension == esriGeometryDimension.esriGeometry2Dimension)
			{
				if (kept.Count > 1 && kept[0].X == kept[kept.Count - 1].X && kept[0].Y == kept[kept.Count - 1].Y)
					kept.RemoveAt(kept.Count - 1);
				// ArcObjects keeps the outer ring of a simple polygon clockwise.
				if (SignedArea(kept) > 0)
					kept.Reverse();
			}
			m_Points.Clear();
			m_Points.AddRange(kept);
			m_KnownSimple = true;
		}

		/// <summary>
		/// Each vertex gets a circle of 72 points, and the buffer is the convex hull of all of
		/// them. The buffer of a concave shape is therefore filled in across its hollows, while an
		/// ArcObjects buffer follows the concave outline.
		/// </summary>
		public IGeometry Buffer(double distance)
		{
			List<double[]> pts = new List<double[]>();
			foreach (IPoint p in m_Points)
			{
				pts.Add(new[] { p.X, p.Y });
				for (int k = 0; distance > 0 && k < 72; k++)
				{
					double a = Math.PI * 2 * k / 72;
					pts.Add(new[] { p.X + distance * Math.Cos(a), p.Y + distance * Math.Sin(a) });
				}
			}
			return MakePolygon(ConvexHull(pts), SpatialReference);
		}

		public IGeometry Intersect(IGeometry other, esriGeometryDimension resultDimension)
		{
			// The resultDimension argument is ignored and the result is always a polygon.
			// ArcObjects can return lines or points when a lower dimension is asked for.
			PointCollectionBase shape = other as PointCollectionBase;
			if (Dimension != esriGeometryDimension.esriGeometry2Dimension || shape == null || shape.Dimension != esriGeometryDimension.esriGeometry2Dimension)
				throw new NotSupportedException("The stand-in intersects polygons with polygons only.");
			List<double[]> subject = Coordinates(m_Points), clip = Coordinates(shape.m_Points);
			if (!IsConvex(clip))
			{
				if (!IsConvex(subject))
					throw new NotSupportedException("The stand-in intersects two polygons only when one of them is convex.");
				List<double[]> swap = subject; subject = clip; clip = swap;
			}
			if (SignedArea(clip) < 0)
				clip.Reverse();
			for (int i = 0; i < clip.Count && subject.Count > 0; i++)
				subject = ClipHalfPlane(subject, clip[i], clip[(i + 1) % clip.Count], true);
			return MakePolygon(subject, SpatialReference);
		}

		public void Cut(IPolyline cutter, out IGeometry leftGeom, out IGeometry rightGeom)
		{
			PointCollectionBase line = cutter as PointCollectionBase;
			if (Dimension != esriGeometryDimension.esriGeometry2Dimension || line == null || line.PointCount != 2)
				throw new NotSupportedException("The stand-in cuts polygons by straight two-point lines only.");
			double[] a = { line.m_Points[0].X, line.m_Points[0].Y }, b = { line.m_Points[1].X, line.m_Points[1].Y };
			List<double[]> ring = Coordinates(m_Points);
			leftGeom = MakePolygon(ClipHalfPlane(ring, a, b, true), SpatialReference);
			rightGeom = MakePolygon(ClipHalfPlane(ring, a, b, false), SpatialReference);
		}

		public void ConstructUnion(IEnumGeometry geometries)
		{
			List<PointCollectionBase> shapes = new List<PointCollectionBase>();
			geometries.Reset();
			for (IGeometry g = geometries.Next(); g != null; g = geometries.Next())
				shapes.Add((PointCollectionBase)g);
			if (shapes.Count > 1)
				throw new NotSupportedException("The stand-in builds the union of a single polygon only.");
			m_Points.Clear();
			if (shapes.Count == 1)
				m_Points.AddRange(shapes[0].m_Points.Select(p => (IPoint)new PointClass { X = p.X, Y = p.Y, Z = p.Z }));
		}

		public bool Contains(IGeometry other)
		{
			// Only points are tested here. ArcObjects' Contains accepts any geometry.
			IPoint p = other as IPoint;
			if (p == null)
				throw new NotSupportedException("The stand-in tests points only.");
			if (Dimension != esriGeometryDimension.esriGeometry2Dimension)
				return false;
			bool inside = false;
			for (int i = 0, j = m_Points.Count - 1; i < m_Points.Count; j = i++)
			{
				IPoint a = m_Points[i], b = m_Points[j];
				if ((a.Y > p.Y) != (b.Y > p.Y) && p.X < (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y) + a.X)
					inside = !inside;
			}
			return inside;
		}

		/// <summary>
		/// Every line and ring of points refuses this call, while in ArcObjects polylines and rings
		/// measure along all their segments.
		/// </summary>
		public void QueryPointAndDistance(esriSegmentExtension extension, IPoint inPoint, bool asRatio, IPoint outPoint,
			ref double distanceAlongCurve, ref double distanceFromCurve, ref bool bRightSide)
		{
			throw new NotSupportedException("The stand-in measures along single segments only.");
		}

		public IClone Clone()
		{
			PointCollectionBase copy = (PointCollectionBase)Activator.CreateInstance(GetType());
			copy.m_Points.AddRange(m_Points.Select(p => (IPoint)new PointClass { X = p.X, Y = p.Y, Z = p.Z }));
			copy.SpatialReference = SpatialReference;
			return copy;
		}

		private static PolygonClass MakePolygon(List<double[]> ring, ISpatialReference spatialReference)
		{
			PolygonClass polygon = new PolygonClass();
			foreach (double[] c in ring)
				polygon.m_Points.Add(new PointClass { X = c[0], Y = c[1] });
			polygon.SpatialReference = spatialReference;
			return polygon;
		}

		private static List<double[]> Coordinates(List<IPoint> points)
		{
			return points.Select(p => new[] { p.X, p.Y }).ToList();
		}

		private static double SignedArea(List<IPoint> points)
		{
			return SignedArea(Coordinates(points));
		}

		private static double SignedArea(List<double[]> ring)
		{
			double sum = 0;
			for (int i = 0; i < ring.Count; i++)
			{
				double[] a = ring[i], b = ring[(i + 1) % ring.Count];
				sum += a[0] * b[1] - b[0] * a[1];
			}
			return sum / 2;
		}

		private static double Cross(double[] a, double[] b, double[] p)
		{
			return (b[0] - a[0]) * (p[1] - a[1]) - (b[1] - a[1]) * (p[0] - a[0]);
		}

		private static bool IsConvex(List<double[]> ring)
		{
			int sign = 0;
			for (int i = 0; i < ring.Count; i++)
			{
				double c = Cross(ring[i], ring[(i + 1) % ring.Count], ring[(i + 2) % ring.Count]);
				int s = c > 1e-9 ? 1 : c < -1e-9 ? -1 : 0;
				if (s != 0 && sign != 0 && s != sign)
					return false;
				if (s != 0)
					sign = s;
			}
			return true;
		}

		/// <summary>Keeps the part of the ring on the left (or right) of the line through a and b.</summary>
		private static List<double[]> ClipHalfPlane(List<double[]> ring, double[] a, double[] b, bool keepLeft)
		{
			List<double[]> result = new List<double[]>();
			for (int i = 0; i < ring.Count; i++)
			{
				double[] p = ring[i], q = ring[(i + 1) % ring.Count];
				double cp = Cross(a, b, p) * (keepLeft ? 1 : -1), cq = Cross(a, b, q) * (keepLeft ? 1 : -1);
				if (cp >= 0)
					result.Add(p);
				if ((cp >= 0) != (cq >= 0))
				{
					double t = cp / (cp - cq);
					result.Add(new[] { p[0] + t * (q[0] - p[0]), p[1] + t * (q[1] - p[1]) });
				}
			}
			return result;
		}

		private static List<double[]> ConvexHull(List<double[]> pts)
		{
			List<double[]> sorted = pts.OrderBy(p => p[0]).ThenBy(p => p[1]).ToList();
			if (sorted.Count < 3)
				return sorted;
			double[][] hull = new double[sorted.Count * 2][];
			int k = 0;
			for (int i = 0; i < sorted.Count; i++)
			{
				while (k >= 2 && Cross(hull[k - 2], hull[k - 1], sorted[i]) <= 0) k--;
				hull[k++] = sorted[i];
			}
			for (int i = sorted.Count - 2, t = k + 1; i >= 0; i--)
			{
				while (k >= t && Cross(hull[k - 2], hull[k - 1], sorted[i]) <= 0) k--;
				hull[k++] = sorted[i];
			}
			return hull.Take(k - 1).ToList();
		}
	}

	public partial class PolygonClass : IPolygon, IGeometryCollection
	{
		public override esriGeometryDimension Dimension { get { return esriGeometryDimension.esriGeometry2Dimension; } }

		public int GeometryCount { get { return PointCount > 0 ? 1 : 0; } }

		public IGeometry get_Geometry(int index)
		{
			// The index is ignored and the one ring is returned, because these polygons never hold
			// more than one ring. ArcObjects polygons can hold several rings.
			RingClass ring = new RingClass();
			ring.Points.AddRange(Points.Select(p => (IPoint)new PointClass { X = p.X, Y = p.Y }));
			return ring;
		}

		/// <summary>Takes the points of a ring; the stand-in's polygons have one ring.</summary>
		public void AddGeometry(IGeometry inGeometry, ref object before, ref object after)
		{
			// Each added ring's points are appended to the same single ring, whereas ArcObjects
			// adds each ring as a separate part.
			AddPointCollection((IPointCollection)inGeometry);
		}
	}

	public partial class PolylineClass : IPolyline { }

	public class MultipointClass : PointCollectionBase
	{
		public override esriGeometryDimension Dimension { get { return esriGeometryDimension.esriGeometry0Dimension; } }
	}

	/// <summary>A ring built from end-to-end segments; Close joins its last point to its first.</summary>
	public class RingClass : PointCollectionBase, IRing, ISegmentCollection
	{
		public void AddSegment(ISegment inSegment, ref object before, ref object after)
		{
			if (PointCount == 0)
				AddPoint(inSegment.FromPoint, ref before, ref after);
			AddPoint(inSegment.ToPoint, ref before, ref after);
		}

		public void Close()
		{
			if (PointCount > 1 && (Points[0].X != Points[PointCount - 1].X || Points[0].Y != Points[PointCount - 1].Y))
				Points.Add(new PointClass { X = Points[0].X, Y = Points[0].Y });
		}
	}

	/// <summary>A bag of geometries, enumerated in the order added.</summary>
	public class GeometryBagClass : IGeometryCollection, IEnumGeometry, IGeometry
	{
		private readonly List<IGeometry> m_Geometries = new List<IGeometry>();
		private int m_Index;

		public ISpatialReference SpatialReference { get; set; }
		public esriGeometryDimension Dimension { get { return esriGeometryDimension.esriGeometryNoDimension; } }
		public int GeometryCount { get { return m_Geometries.Count; } }

		public IGeometry get_Geometry(int index)
		{
			return m_Geometries[index];
		}

		public void AddGeometry(IGeometry inGeometry, ref object before, ref object after)
		{
			m_Geometries.Add(inGeometry);
		}

		public IGeometry Next()
		{
			return m_Index < m_Geometries.Count ? m_Geometries[m_Index++] : null;
		}

		public void Reset()
		{
			m_Index = 0;
		}
	}
}
