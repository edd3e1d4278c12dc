// Stand-in for the native halves of the range-tree searchers (the C++ classes behind
// BulkCrossingPolyline2DSearcher, SimpleCrossingPolyline2DSearcher, ClosestPoint2DToPointSearcher,
// ClosestPolyline2DToPointSearcher, ClosePolylines2DToPolylineSearcher and
// PolygonContainsPointSearcher). Each native searcher is a block that begins with the range tree's
// handler (see XYRangeTree.cs) and stands for one of the managed searches below, which give the
// tree their range and test the leaves it finds there with NetTopologySuite's geometry.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Geom;
using NetTopologySuite.Algorithm.Distance;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Prepared;
using Syrofen.Support.Mixed.Geometry;
using Syrofen.Support.Support;

[StructLayout(LayoutKind.Sequential, Size = 112)]
internal struct PointRangeTreeClosestPointSearcher
{
	private long m_storage;
}

[StructLayout(LayoutKind.Sequential, Size = 112)]
internal struct PolylineRangeTreeClosePolylinesSearcher
{
	private long m_storage;
}

/// <summary>
/// The searchers' constructors and destructors. A destructor lets go of the search; all but the
/// polygon searcher's (whose managed half deletes its block) also give back the block.
/// </summary>
internal static unsafe class CPolylineRangeTreeCrossingPolylineSearcher_Class
{
	internal static CPolylineRangeTreeCrossingPolylineSearcher* Ctor(CPolylineRangeTreeCrossingPolylineSearcher* self)
	{
		return (CPolylineRangeTreeCrossingPolylineSearcher*)NativeObject.Attach(self, new CrossingPolylineSearch());
	}

	internal static void Dctor(CPolylineRangeTreeCrossingPolylineSearcher* self)
	{
		NativeObject.Detach(self);
		Module1.delete(self);
	}
}

internal static unsafe class PointRangeTreeClosestPointSearcher_Class
{
	internal static PointRangeTreeClosestPointSearcher* Ctor(PointRangeTreeClosestPointSearcher* self)
	{
		return (PointRangeTreeClosestPointSearcher*)NativeObject.Attach(self, new ClosestToPointSearch(RangeTree2D.GeometryType.Point));
	}

	internal static void Dctor(PointRangeTreeClosestPointSearcher* self)
	{
		NativeObject.Detach(self);
		Module1.delete(self);
	}
}

internal static unsafe class CPolylineRangeTreeClosestToPointSearcher_Class
{
	internal static CPolylineRangeTreeClosestToPointSearcher* Ctor(CPolylineRangeTreeClosestToPointSearcher* self)
	{
		return (CPolylineRangeTreeClosestToPointSearcher*)NativeObject.Attach(self, new ClosestToPointSearch(RangeTree2D.GeometryType.Polyline));
	}

	internal static void Dctor(CPolylineRangeTreeClosestToPointSearcher* self)
	{
		NativeObject.Detach(self);
		Module1.delete(self);
	}
}

internal static unsafe class PolylineRangeTreeClosePolylinesSearcher_Class
{
	internal static PolylineRangeTreeClosePolylinesSearcher* Ctor(PolylineRangeTreeClosePolylinesSearcher* self)
	{
		return (PolylineRangeTreeClosePolylinesSearcher*)NativeObject.Attach(self, new ClosePolylinesSearch());
	}

	internal static void Dctor(PolylineRangeTreeClosePolylinesSearcher* self)
	{
		NativeObject.Detach(self);
		Module1.delete(self);
	}
}

internal static unsafe class CPolylineRangeTreePolygonContainsPointSearcher_Class
{
	internal static CPolylineRangeTreePolygonContainsPointSearcher* Ctor(CPolylineRangeTreePolygonContainsPointSearcher* self)
	{
		return (CPolylineRangeTreePolygonContainsPointSearcher*)NativeObject.Attach(self, new PolygonContainsPointSearch());
	}

	internal static void Dctor(CPolylineRangeTreePolygonContainsPointSearcher* self)
	{
		NativeObject.Detach(self);
	}
}

/// <summary>
/// The geometry that the tree and the searches keep for the points and lines they are given.
/// </summary>
internal static class NativeGeometry
{
	internal static readonly GeometryFactory Factory = NetTopologySuite.NtsGeometryServices.Instance.CreateGeometryFactory();

	internal static Geometry Point(GeometryPoint point)
	{
		return Factory.CreatePoint(new Coordinate(point.X, point.Y));
	}

	/// <summary>
	/// A line through the points; a polyline whose points all coincide is that point.
	/// </summary>
	internal static Geometry Polyline(IList<GeometryPoint> points)
	{
		Coordinate[] coordinates = Coordinates(points);
		if (new CoordinateList(coordinates, false).Count < 2)
			return Factory.CreatePoint(coordinates[0]);
		return Factory.CreateLineString(coordinates);
	}

	/// <summary>
	/// The area the points enclose (the ring is closed when it isn't); null when they enclose none.
	/// </summary>
	internal static Geometry Polygon(IList<GeometryPoint> points)
	{
		if (points == null || points.Count < 3)
			return null;
		CoordinateList ring = new CoordinateList(Coordinates(points), false);
		ring.CloseRing();
		if (ring.Count < 4)
			return null;
		return Factory.CreatePolygon(ring.ToCoordinateArray());
	}

	private static Coordinate[] Coordinates(IList<GeometryPoint> points)
	{
		Coordinate[] coordinates = new Coordinate[points.Count];
		for (int i = 0; i < coordinates.Length; i++)
			coordinates[i] = new Coordinate(points[i].X, points[i].Y);
		return coordinates;
	}

	internal static Envelope Around(Geometry geometry, double distance)
	{
		Envelope range = new Envelope(geometry.EnvelopeInternal);
		range.ExpandBy(distance);
		return range;
	}
}

/// <summary>
/// The polylines that cross one polyline of the tree (their insides meet in points: lines that only
/// touch at an end don't cross), leaving out the ids to ignore.
/// </summary>
internal sealed class CrossingPolylineSearch : IXYRangeTreeHandler
{
	private DataEntry m_polyline;
	private IDictionary<int, bool> m_idsToIgnore;
	private bool m_firstOnly;
	internal readonly List<int> Found = new List<int>();

	internal void Setup(DataEntry polyline, IDictionary<int, bool> idsToIgnore, bool firstOnly)
	{
		m_idsToIgnore = idsToIgnore;
		m_polyline = (polyline != null && !Ignores(polyline)) ? polyline : null;
		m_firstOnly = firstOnly;
		Found.Clear();
	}

	private bool Ignores(DataEntry entry)
	{
		return entry.Type != RangeTree2D.GeometryType.Polyline || (m_idsToIgnore != null && m_idsToIgnore.ContainsKey(entry.Id));
	}

	public Envelope SearchRange
	{
		get { return (m_polyline != null) ? m_polyline.Geometry.EnvelopeInternal : new Envelope(); }
	}

	public bool VisitLeaf(DataEntry leaf)
	{
		if (m_polyline == null)
			return false;
		if (leaf != m_polyline && !Ignores(leaf) && m_polyline.Geometry.Crosses(leaf.Geometry))
		{
			Found.Add(leaf.Id);
			return !m_firstOnly;
		}
		return true;
	}
}

/// <summary>
/// The point (or polyline) of the tree closest to a point, within the distance given; id 0 when
/// there is none.
/// </summary>
internal sealed class ClosestToPointSearch : IXYRangeTreeHandler
{
	private readonly RangeTree2D.GeometryType m_type;
	private Geometry m_point;
	private double m_maxDistance;
	private double m_closestDistance;
	internal int ClosestId;

	internal ClosestToPointSearch(RangeTree2D.GeometryType type)
	{
		m_type = type;
	}

	internal void Setup(GeometryPoint point, double maxDistance)
	{
		m_point = NativeGeometry.Point(point);
		m_maxDistance = maxDistance;
		m_closestDistance = double.MaxValue;
		ClosestId = 0;
	}

	public Envelope SearchRange
	{
		get { return NativeGeometry.Around(m_point, m_maxDistance); }
	}

	public bool VisitLeaf(DataEntry leaf)
	{
		if (leaf.Type == m_type)
		{
			double distance = m_point.Distance(leaf.Geometry);
			if (distance <= m_maxDistance && distance < m_closestDistance)
			{
				m_closestDistance = distance;
				ClosestId = leaf.Id;
			}
		}
		return true;
	}
}

/// <summary>
/// The polylines of the tree that lie wholly within the tolerance of a polyline, and it of them
/// (their Hausdorff distance is at most the tolerance), nearest first.
/// </summary>
internal sealed class ClosePolylinesSearch : IXYRangeTreeHandler
{
	private Geometry m_polyline;
	private double m_tolerance;
	private readonly List<KeyValuePair<double, int>> m_found = new List<KeyValuePair<double, int>>();

	internal void Setup(GeometryPoint[] polyline, double tolerance)
	{
		m_polyline = NativeGeometry.Polyline(polyline);
		m_tolerance = tolerance;
		m_found.Clear();
	}

	internal List<int> Found
	{
		get
		{
			m_found.Sort((a, b) => a.Key.CompareTo(b.Key));
			return m_found.ConvertAll(pair => pair.Value);
		}
	}

	public Envelope SearchRange
	{
		get { return NativeGeometry.Around(m_polyline, m_tolerance); }
	}

	public bool VisitLeaf(DataEntry leaf)
	{
		if (leaf.Type == RangeTree2D.GeometryType.Polyline)
		{
			double distance = DiscreteHausdorffDistance.Distance(m_polyline, leaf.Geometry);
			if (distance <= m_tolerance)
				m_found.Add(new KeyValuePair<double, int>(distance, leaf.Id));
		}
		return true;
	}
}

/// <summary>
/// The points of the tree inside a polygon, in the order they were added.
/// </summary>
internal sealed class PolygonContainsPointSearch : IXYRangeTreeHandler
{
	private Geometry m_polygon;
	private IPreparedGeometry m_prepared;
	internal readonly List<int> Found = new List<int>();

	internal void Setup(GeometryPoint[] polygon)
	{
		m_polygon = NativeGeometry.Polygon(polygon);
		m_prepared = (m_polygon != null) ? PreparedGeometryFactory.Prepare(m_polygon) : null;
		Found.Clear();
	}

	public Envelope SearchRange
	{
		get { return (m_polygon != null) ? m_polygon.EnvelopeInternal : new Envelope(); }
	}

	public bool VisitLeaf(DataEntry leaf)
	{
		if (m_prepared == null)
			return false;
		if (leaf.Type == RangeTree2D.GeometryType.Point && m_prepared.Contains(leaf.Geometry))
			Found.Add(leaf.Id);
		return true;
	}
}
