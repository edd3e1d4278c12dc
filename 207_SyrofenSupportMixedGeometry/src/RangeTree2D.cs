using System;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Support.Mixed.Geometry
{
	/// <summary>
	/// The tree's other half: making it, filling it with points and polylines (each under an id) and
	/// letting its native objects go.
	/// </summary>
	public partial class RangeTree2D
	{
		public unsafe RangeTree2D()
		{
			m_pBoundingBox = (Bentley._dRange2d*)Module1.@new((ulong)sizeof(Bentley._dRange2d));
			m_pBoundingBox->lowX = m_pBoundingBox->lowY = double.MaxValue;
			m_pBoundingBox->highX = m_pBoundingBox->highY = double.MinValue;
			m_data = (std.NativeDataVector*)NativeObject.Attach(Module1.@new((ulong)sizeof(std.NativeDataVector)), new DataVector());
		}

		~RangeTree2D()
		{
			Dispose(false);
		}

		public void AddPoint(GeometryPoint point, int id)
		{
			Add(id, GeometryType.Point, NativeGeometry.Point(point));
		}

		/// <summary>
		/// A polyline without points is not added.
		/// </summary>
		public void AddPolyline(GeometryPoint[] polyline, int id)
		{
			if (polyline != null && polyline.Length > 0)
				Add(id, GeometryType.Polyline, NativeGeometry.Polyline(polyline));
		}

		/// <summary>
		/// The length of the diagonal of the range that holds everything in the tree (0 when empty).
		/// </summary>
		public unsafe double GetMaxDistance()
		{
			if (m_pXYRangeTree == null)
				return 0.0;
			double width = m_pBoundingBox->highX - m_pBoundingBox->lowX;
			double height = m_pBoundingBox->highY - m_pBoundingBox->lowY;
			return Math.Sqrt(width * width + height * height);
		}

		internal static unsafe DataVector Data(RangeTree2D rangeTree)
		{
			return (DataVector)NativeObject.Target(rangeTree.GetDataVector());
		}

		private unsafe void Add(int id, GeometryType type, NetTopologySuite.Geometries.Geometry geometry)
		{
			if (m_pXYRangeTree == null)
				m_pXYRangeTree = (Bentley.Geom.XYRangeTreeRoot*)NativeObject.Attach(Module1.@new((ulong)sizeof(Bentley.Geom.XYRangeTreeRoot)), new Bentley.Geom.XYRangeTree());
			DataVector data = Data(this);
			DataEntry entry = new DataEntry { Id = id, Index = (ulong)data.Count, Type = type, Geometry = geometry };
			data.Add(entry);
			((Bentley.Geom.XYRangeTree)NativeObject.Target(m_pXYRangeTree)).Add(entry);

			NetTopologySuite.Geometries.Envelope range = geometry.EnvelopeInternal;
			m_pBoundingBox->lowX = Math.Min(m_pBoundingBox->lowX, range.MinX);
			m_pBoundingBox->lowY = Math.Min(m_pBoundingBox->lowY, range.MinY);
			m_pBoundingBox->highX = Math.Max(m_pBoundingBox->highX, range.MaxX);
			m_pBoundingBox->highY = Math.Max(m_pBoundingBox->highY, range.MaxY);
		}

		private unsafe void fFinalizeImplementation()
		{
			NativeObject.Detach(m_pXYRangeTree);
			Module1.delete(m_pXYRangeTree);
			m_pXYRangeTree = null;
			NativeObject.Detach(m_data);
			Module1.delete(m_data);
			m_data = null;
			Module1.delete(m_pBoundingBox);
			m_pBoundingBox = null;
		}
	}

	/// <summary>
	/// Finds, for every polyline of the tree (one pass each), the polylines that cross it.
	/// </summary>
	public partial class BulkCrossingPolyline2DSearcher
	{
		public unsafe BulkCrossingPolyline2DSearcher(IDictionary<int, bool> idsToIgnore = null)
		{
			m_idsToIgnore = idsToIgnore;
			m_pSearcher = CPolylineRangeTreeCrossingPolylineSearcher_Class.Ctor((CPolylineRangeTreeCrossingPolylineSearcher*)Module1.@new((ulong)sizeof(CPolylineRangeTreeCrossingPolylineSearcher)));
		}

		~BulkCrossingPolyline2DSearcher()
		{
			Dispose(false);
		}

		private unsafe CrossingPolylineSearch Search
		{
			get { return (CrossingPolylineSearch)NativeObject.Target(m_pSearcher); }
		}

		internal override void BeforeTraverse(RangeTree2D rangeTree, IProgressIndicator progress)
		{
			m_result = new Dictionary<int, HmIDCollection>();
			m_dataVectorIndex = 0;
			if (progress != null)
				progress.BeginTask(RangeTree2D.Data(rangeTree).Count);
		}

		internal override void BeforeTraverseSingle(RangeTree2D rangeTree, IProgressIndicator progress)
		{
			DataVector data = RangeTree2D.Data(rangeTree);
			Search.Setup((m_dataVectorIndex < (ulong)data.Count) ? data[(int)m_dataVectorIndex] : null, m_idsToIgnore, false);
		}

		internal override bool AfterTraverseSingle(RangeTree2D rangeTree, IProgressIndicator progress)
		{
			DataVector data = RangeTree2D.Data(rangeTree);
			if (Search.Found.Count > 0)
				m_result[data[(int)m_dataVectorIndex].Id] = new HmIDCollection(Search.Found.ToArray());
			m_dataVectorIndex++;
			if (progress != null)
				progress.IncrementStep();
			return m_dataVectorIndex >= (ulong)data.Count;
		}
	}

	/// <summary>
	/// Tells whether any polyline of the tree crosses another, stopping at the first crossing.
	/// </summary>
	public partial class SimpleCrossingPolyline2DSearcher
	{
		public unsafe SimpleCrossingPolyline2DSearcher(IDictionary<int, bool> idsToIgnore = null)
		{
			m_idsToIgnore = idsToIgnore;
			m_pSearcher = CPolylineRangeTreeCrossingPolylineSearcher_Class.Ctor((CPolylineRangeTreeCrossingPolylineSearcher*)Module1.@new((ulong)sizeof(CPolylineRangeTreeCrossingPolylineSearcher)));
		}

		~SimpleCrossingPolyline2DSearcher()
		{
			Dispose(false);
		}

		private unsafe CrossingPolylineSearch Search
		{
			get { return (CrossingPolylineSearch)NativeObject.Target(m_pSearcher); }
		}

		internal override void BeforeTraverse(RangeTree2D rangeTree, IProgressIndicator progress)
		{
			m_hasIntersection = false;
			m_dataVectorIndex = 0;
			if (progress != null)
				progress.BeginTask(RangeTree2D.Data(rangeTree).Count);
		}

		internal override void BeforeTraverseSingle(RangeTree2D rangeTree, IProgressIndicator progress)
		{
			DataVector data = RangeTree2D.Data(rangeTree);
			Search.Setup((m_dataVectorIndex < (ulong)data.Count) ? data[(int)m_dataVectorIndex] : null, m_idsToIgnore, true);
		}

		internal override bool AfterTraverseSingle(RangeTree2D rangeTree, IProgressIndicator progress)
		{
			m_hasIntersection = Search.Found.Count > 0;
			m_dataVectorIndex++;
			if (progress != null)
				progress.IncrementStep();
			return m_hasIntersection || m_dataVectorIndex >= (ulong)RangeTree2D.Data(rangeTree).Count;
		}
	}

	public partial class ClosestPoint2DToPointSearcher
	{
		public unsafe ClosestPoint2DToPointSearcher()
		{
			m_pSearcher = PointRangeTreeClosestPointSearcher_Class.Ctor((PointRangeTreeClosestPointSearcher*)Module1.@new((ulong)sizeof(PointRangeTreeClosestPointSearcher)));
		}

		~ClosestPoint2DToPointSearcher()
		{
			Dispose(false);
		}

		/// <summary>
		/// The next traversal looks for the point closest to this one, at most tolerance away.
		/// </summary>
		public unsafe void Setup(GeometryPoint point, double tolerance)
		{
			((ClosestToPointSearch)NativeObject.Target(m_pSearcher)).Setup(point, tolerance);
		}

		/// <summary>
		/// The id of the point found; 0 when none.
		/// </summary>
		public unsafe int GetClosestPointFound()
		{
			return ((ClosestToPointSearch)NativeObject.Target(m_pSearcher)).ClosestId;
		}
	}

	public partial class ClosestPolyline2DToPointSearcher
	{
		public unsafe ClosestPolyline2DToPointSearcher()
		{
			m_pSearcher = CPolylineRangeTreeClosestToPointSearcher_Class.Ctor((CPolylineRangeTreeClosestToPointSearcher*)Module1.@new((ulong)sizeof(CPolylineRangeTreeClosestToPointSearcher)));
		}

		~ClosestPolyline2DToPointSearcher()
		{
			Dispose(false);
		}

		/// <summary>
		/// The next traversal looks for the polyline closest to the point, at most maxDistance away.
		/// </summary>
		public unsafe void Setup(GeometryPoint point, double maxDistance)
		{
			((ClosestToPointSearch)NativeObject.Target(m_pSearcher)).Setup(point, maxDistance);
		}

		/// <summary>
		/// The id of the polyline found; 0 when none.
		/// </summary>
		public unsafe int GetClosestPolylineFound()
		{
			return ((ClosestToPointSearch)NativeObject.Target(m_pSearcher)).ClosestId;
		}
	}

	public partial class ClosePolylines2DToPolylineSearcher
	{
		public unsafe ClosePolylines2DToPolylineSearcher()
		{
			m_pSearcher = PolylineRangeTreeClosePolylinesSearcher_Class.Ctor((PolylineRangeTreeClosePolylinesSearcher*)Module1.@new((ulong)sizeof(PolylineRangeTreeClosePolylinesSearcher)));
		}

		~ClosePolylines2DToPolylineSearcher()
		{
			Dispose(false);
		}

		/// <summary>
		/// The next traversal looks for the polylines within tolerance of this one.
		/// </summary>
		public unsafe void Setup(GeometryPoint[] polyline, double tolerance)
		{
			((ClosePolylinesSearch)NativeObject.Target(m_pSearcher)).Setup(polyline, tolerance);
		}

		/// <summary>
		/// Fills closePolylines with the ids of the polylines found, nearest first, and gives the id
		/// of the one found when it is the only one (0 otherwise).
		/// </summary>
		public unsafe int GetClosestPolylineFound(IList<int> closePolylines)
		{
			List<int> found = ((ClosePolylinesSearch)NativeObject.Target(m_pSearcher)).Found;
			foreach (int id in found)
				closePolylines.Add(id);
			return (found.Count == 1) ? found[0] : 0;
		}
	}

	public partial class PolygonContainsPointSearcher
	{
		~PolygonContainsPointSearcher()
		{
			Dispose(false);
		}

		/// <summary>
		/// The next traversal looks for the points inside this polygon.
		/// </summary>
		public unsafe void Setup(GeometryPoint[] polygon)
		{
			((PolygonContainsPointSearch)NativeObject.Target(Searcher)).Setup(polygon);
		}

		/// <summary>
		/// The ids of the points found, in the order they were added to the tree.
		/// </summary>
		public unsafe IList<int> PolygonContainsPointResult()
		{
			return new List<int>(((PolygonContainsPointSearch)NativeObject.Target(Searcher)).Found);
		}
	}

	public partial struct GeometryArc3D
	{
		/// <summary>
		/// How many strokes of at most strokeLength the arc takes (at least one).
		/// </summary>
		public int ComputeStrokeCount(double strokeLength)
		{
			double length = Radius(start) * Sweep();
			return Math.Max(1, (int)Math.Ceiling(length / strokeLength));
		}

		/// <summary>
		/// Points along the arc from start to end, ComputeStrokeCount(strokeLength) strokes apart. The
		/// arc is the shorter way round in the plane of its three points (a half circle turns
		/// counter-clockwise in plan); its radius changes evenly from start to end.
		/// </summary>
		public IList<GeometryPoint3D> Stroke(double strokeLength)
		{
			int count = ComputeStrokeCount(strokeLength);
			double sweep = Sweep();
			double[] from = Direction(start);
			double[] to = Direction(end);
			double[] across = null;
			if (Math.Sin(sweep) < 1e-12 && sweep > Math.PI / 2)
			{
				// A half circle: its plane is taken as the plan, turning counter-clockwise.
				across = new double[] { -from[1], from[0], 0.0 };
				double norm = Math.Sqrt(across[0] * across[0] + across[1] * across[1]);
				across = (norm > 0) ? new double[] { across[0] / norm, across[1] / norm, 0.0 } : new double[] { 0.0, 1.0, 0.0 };
			}

			List<GeometryPoint3D> points = new List<GeometryPoint3D>(count + 1);
			for (int i = 0; i <= count; i++)
			{
				double t = (double)i / count;
				double[] direction = new double[3];
				for (int k = 0; k < 3; k++)
				{
					if (across != null)
						direction[k] = Math.Cos(t * sweep) * from[k] + Math.Sin(t * sweep) * across[k];
					else if (sweep > 1e-12)
						direction[k] = (Math.Sin((1 - t) * sweep) * from[k] + Math.Sin(t * sweep) * to[k]) / Math.Sin(sweep);
					else
						direction[k] = from[k];
				}
				double radius = Radius(start) + t * (Radius(end) - Radius(start));
				points.Add(new GeometryPoint3D(center.X + radius * direction[0], center.Y + radius * direction[1], center.Z + radius * direction[2]));
			}
			points[0] = start;
			points[count] = end;
			return points;
		}

		private double Radius(GeometryPoint3D point)
		{
			double dx = point.X - center.X, dy = point.Y - center.Y, dz = point.Z - center.Z;
			return Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		private double[] Direction(GeometryPoint3D point)
		{
			double radius = Radius(point);
			if (radius == 0)
				return new double[] { 1.0, 0.0, 0.0 };
			return new double[] { (point.X - center.X) / radius, (point.Y - center.Y) / radius, (point.Z - center.Z) / radius };
		}

		/// <summary>
		/// The angle between the radii to start and end, in radians (0 to pi).
		/// </summary>
		private double Sweep()
		{
			double[] from = Direction(start);
			double[] to = Direction(end);
			double cosine = from[0] * to[0] + from[1] * to[1] + from[2] * to[2];
			return Math.Acos(Math.Max(-1.0, Math.Min(1.0, cosine)));
		}
	}
}
