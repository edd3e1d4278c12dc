// The native geometry half of the load builder's data layer (NativeHmNet on NativeGeometry
// structures). A native
// geometry is a block of unmanaged memory whose one word holds a handle to its shape: the point
// arrays of a point, of a polyline's parts or of a polygon's rings. The polygon and polyline
// operations hand the shapes on to NetTopologySuite. The searchers that DomainShpDataLayer keeps
// as native handles are blocks of the same kind around the range tree and searchers of 207.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using Syrofen.Support.Mixed.Geometry;
using Syrofen.Support.Support;
using GeometryPoint = Syrofen.Support.Support.GeometryPoint;

namespace Syrofen.LoadBuilder.Calculations.Data
{
	/// <summary>
	/// A native geometry: the handle of its NativeShape.
	/// </summary>
	internal struct NativeGeometry
	{
		internal IntPtr Shape;
	}

	internal enum NativeShapeKind
	{
		Point,
		Polyline,
		Polygon
	}

	/// <summary>
	/// The point arrays of a geometry: one array of one point for a point, one per part for a
	/// polyline, one per ring for a polygon.
	/// </summary>
	internal sealed class NativeShape
	{
		internal NativeShapeKind Kind;
		internal List<GeometryPoint[]> Parts = new List<GeometryPoint[]>();
	}

	/// <summary>
	/// A nearest search kept behind a native handle: the range tree of the elements and the
	/// searcher that walks it.
	/// </summary>
	internal sealed class NativeNearestSearch : IDisposable
	{
		internal RangeTree2D RangeTree = new RangeTree2D();
		internal RangeTree2DSearcherBase Searcher;

		public void Dispose()
		{
			RangeTree.Dispose();
			IDisposable searcher = Searcher as IDisposable;
			if (searcher != null)
				searcher.Dispose();
		}
	}

	internal static unsafe class NativeHmNet
	{
		private static readonly GeometryFactory Factory = NetTopologySuite.NtsGeometryServices.Instance.CreateGeometryFactory();

		/// <summary>
		/// How far, as a share of a polygon's edge length, an offset polygon may move its edges;
		/// the data tools set it to 0.
		/// </summary>
		internal static double MaxPolygonOffsetLengthRatio;

		#region Native blocks

		internal static NativeGeometry* New(NativeShape shape)
		{
			NativeGeometry* geometry = (NativeGeometry*)Marshal.AllocHGlobal(sizeof(NativeGeometry));
			geometry->Shape = GCHandle.ToIntPtr(GCHandle.Alloc(shape));
			return geometry;
		}

		internal static NativeGeometry* New(NativeShapeKind kind, IList<GeometryPoint[]> parts)
		{
			NativeShape shape = new NativeShape();
			shape.Kind = kind;
			shape.Parts.AddRange(parts);
			return New(shape);
		}

		internal static NativeShape Shape(NativeGeometry* geometry)
		{
			return (NativeShape)GCHandle.FromIntPtr(geometry->Shape).Target;
		}

		internal static void Delete(NativeGeometry* geometry)
		{
			if (geometry == null)
				return;
			GCHandle.FromIntPtr(geometry->Shape).Free();
			Marshal.FreeHGlobal((IntPtr)geometry);
		}

		internal static void* NewSearch(NativeNearestSearch search)
		{
			void* block = (void*)Marshal.AllocHGlobal(IntPtr.Size);
			*(IntPtr*)block = GCHandle.ToIntPtr(GCHandle.Alloc(search));
			return block;
		}

		internal static NativeNearestSearch Search(void* block)
		{
			return (NativeNearestSearch)GCHandle.FromIntPtr(*(IntPtr*)block).Target;
		}

		private static void DeleteSearch(void* block)
		{
			if (block == null)
				return;
			GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)block);
			((NativeNearestSearch)handle.Target).Dispose();
			handle.Free();
			Marshal.FreeHGlobal((IntPtr)block);
		}

		internal static void closePointSearcher(void* pointSearcher)
		{
			DeleteSearch(pointSearcher);
		}

		/// <summary>
		/// The polyline search keeps its range tree and searcher in one block, which either handle
		/// names.
		/// </summary>
		internal static void deleteRangeTreeAndPolylineSearcher(void* rangeTree, void* polylineSearcher)
		{
			DeleteSearch(rangeTree != null ? rangeTree : polylineSearcher);
		}

		internal static void delete_vector_Int32_64_(int* vector)
		{
			Marshal.FreeHGlobal((IntPtr)vector);
		}

		internal static void NativeDeletedPointArray(void* points)
		{
			Marshal.FreeHGlobal((IntPtr)points);
		}

		#endregion

		#region Conversions

		internal static Geometry ToGeometry(NativeGeometry* geometry)
		{
			return ToGeometry(Shape(geometry));
		}

		internal static Geometry ToGeometry(NativeShape shape)
		{
			switch (shape.Kind)
			{
				case NativeShapeKind.Point:
					return Factory.CreatePoint(Coordinate(shape.Parts[0][0]));
				case NativeShapeKind.Polyline:
					List<LineString> lines = new List<LineString>();
					foreach (GeometryPoint[] part in shape.Parts)
					{
						if (part.Length > 1)
							lines.Add(Factory.CreateLineString(Coordinates(part, false)));
					}
					return lines.Count == 1 ? lines[0] : Factory.CreateMultiLineString(lines.ToArray());
				default:
					return ToPolygon(shape.Parts);
			}
		}

		/// <summary>
		/// The area that the rings enclose: clockwise rings are shells, counter-clockwise rings the
		/// holes of the shell that holds them, as in a shapefile.
		/// </summary>
		internal static Geometry ToPolygon(IList<GeometryPoint[]> rings)
		{
			List<LinearRing> shells = new List<LinearRing>();
			List<LinearRing> holes = new List<LinearRing>();
			foreach (GeometryPoint[] ring in rings)
			{
				if (ring.Length < 3)
					continue;
				LinearRing linearRing = Factory.CreateLinearRing(Coordinates(ring, true));
				if (shells.Count == 0 || !Orientation.IsCCW(linearRing.CoordinateSequence))
					shells.Add(linearRing);
				else
					holes.Add(linearRing);
			}
			List<Polygon> polygons = new List<Polygon>();
			foreach (LinearRing shell in shells)
			{
				Polygon shellPolygon = Factory.CreatePolygon(shell);
				List<LinearRing> shellHoles = holes.FindAll(hole => shellPolygon.Contains(Factory.CreatePoint(hole.GetCoordinateN(0))));
				polygons.Add(Factory.CreatePolygon(shell, shellHoles.ToArray()));
			}
			return polygons.Count == 1 ? polygons[0] : Factory.CreateMultiPolygon(polygons.ToArray());
		}

		/// <summary>
		/// The rings of a polygonal result, shells clockwise and holes counter-clockwise.
		/// </summary>
		internal static NativeGeometry* NewPolygon(Geometry geometry)
		{
			List<GeometryPoint[]> rings = new List<GeometryPoint[]>();
			for (int index = 0; index < geometry.NumGeometries; index++)
			{
				Polygon polygon = geometry.GetGeometryN(index) as Polygon;
				if (polygon == null || polygon.IsEmpty)
					continue;
				rings.Add(Points(polygon.Shell, false));
				foreach (LinearRing hole in polygon.Holes)
					rings.Add(Points(hole, true));
			}
			return New(NativeShapeKind.Polygon, rings);
		}

		private static GeometryPoint[] Points(LinearRing ring, bool counterClockwise)
		{
			Coordinate[] coordinates = ring.Coordinates;
			if (Orientation.IsCCW(coordinates) != counterClockwise)
				Array.Reverse(coordinates);
			GeometryPoint[] points = new GeometryPoint[coordinates.Length];
			for (int index = 0; index < coordinates.Length; index++)
				points[index] = new GeometryPoint(coordinates[index].X, coordinates[index].Y);
			return points;
		}

		internal static Coordinate Coordinate(GeometryPoint point)
		{
			return new Coordinate(point.X, point.Y);
		}

		private static Coordinate[] Coordinates(GeometryPoint[] points, bool closed)
		{
			CoordinateList coordinates = new CoordinateList();
			foreach (GeometryPoint point in points)
				coordinates.Add(Coordinate(point), false);
			if (closed)
				coordinates.CloseRing();
			return coordinates.ToCoordinateArray();
		}

		#endregion

		#region Polygon operations

		/// <summary>
		/// The signed area of the first ring: positive when it turns clockwise, negative when it
		/// turns counter-clockwise.
		/// </summary>
		internal static double hmGetPolygonSignedArea(NativeGeometry* polygon)
		{
			NativeShape shape = Shape(polygon);
			if (shape.Parts.Count == 0 || shape.Parts[0].Length < 3)
				return 0.0;
			return NetTopologySuite.Algorithm.Area.OfRingSigned(Coordinates(shape.Parts[0], true));
		}

		/// <summary>
		/// The first polygon's vertices that are not vertices of the second, ring by ring.
		/// </summary>
		internal static NativeGeometry* substractVerticesMatchingPolygon(NativeGeometry* polygon1, NativeGeometry* polygon2)
		{
			HashSet<GeometryPoint> vertices2 = new HashSet<GeometryPoint>();
			foreach (GeometryPoint[] ring in Shape(polygon2).Parts)
				vertices2.UnionWith(ring);
			List<GeometryPoint[]> rings = new List<GeometryPoint[]>();
			foreach (GeometryPoint[] ring in Shape(polygon1).Parts)
			{
				GeometryPoint[] remaining = Array.FindAll(ring, point => !vertices2.Contains(point));
				if (remaining.Length > 0)
					rings.Add(remaining);
			}
			return New(NativeShapeKind.Polygon, rings);
		}

		internal static NativeGeometry* findPolygonUnion(NativeGeometry* polygon1, NativeGeometry* polygon2)
		{
			return NewPolygon(ToPolygon(Shape(polygon1).Parts).Union(ToPolygon(Shape(polygon2).Parts)));
		}

		internal static NativeGeometry* findPolygonIntersection(NativeGeometry* polygon1, NativeGeometry* polygon2)
		{
			return NewPolygon(ToPolygon(Shape(polygon1).Parts).Intersection(ToPolygon(Shape(polygon2).Parts)));
		}

		internal static double hmDistanceToPolygonSq(NativeGeometry* polygon1, NativeGeometry* polygon2)
		{
			double distance = ToPolygon(Shape(polygon1).Parts).Distance(ToPolygon(Shape(polygon2).Parts));
			return distance * distance;
		}

		#endregion
	}
}
