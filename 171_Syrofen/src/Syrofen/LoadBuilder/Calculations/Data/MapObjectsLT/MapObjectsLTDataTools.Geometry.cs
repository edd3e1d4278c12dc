using System;
using System.Collections;
using System.Collections.Generic;
using NetTopologySuite.Geometries;
using Syrofen.Support.Support;
using GeometryPoint = Syrofen.Support.Support.GeometryPoint;

namespace Syrofen.LoadBuilder.Calculations.Data.MapObjectsLT
{
	/// <summary>
	/// The geometry half of the tools: native geometry made from point arrays and read back, and
	/// the polygon operations on it (see NativeHmNet).
	/// </summary>
	public sealed partial class MapObjectsLTDataTools
	{
		#region Native geometry

		public static IntPtr GetGeometryNative(GeometryPoint point)
		{
			unsafe
			{
				return (IntPtr)NativeHmNet.New(NativeShapeKind.Point, new GeometryPoint[][] { new GeometryPoint[] { point } });
			}
		}

		public static IntPtr GetGeometryNative(GeometryPoint[] polyline)
		{
			return GetGeometryNative(new GeometryPoint[][] { polyline });
		}

		/// <summary>
		/// A polyline of one or more parts.
		/// </summary>
		public static IntPtr GetGeometryNative(GeometryPoint[][] polylineParts)
		{
			unsafe
			{
				return (IntPtr)NativeHmNet.New(NativeShapeKind.Polyline, polylineParts);
			}
		}

		/// <summary>
		/// A polygon, given as a list of its rings.
		/// </summary>
		public static IntPtr GetGeometryNative(IList polygonRings)
		{
			List<GeometryPoint[]> rings = new List<GeometryPoint[]>();
			foreach (GeometryPoint[] ring in polygonRings)
				rings.Add(ring);
			unsafe
			{
				return (IntPtr)NativeHmNet.New(NativeShapeKind.Polygon, rings);
			}
		}

		/// <summary>
		/// Frees a native geometry; a zero handle is let be.
		/// </summary>
		public static void FreeGeometryStatic(IntPtr geometry)
		{
			unsafe
			{
				NativeHmNet.Delete((NativeGeometry*)geometry.ToPointer());
			}
		}

		public IntPtr GetPointNative(GeometryPoint pnt)
		{
			return GetGeometryNative(pnt);
		}

		private IntPtr GetPolylineNativeImpl(GeometryPoint[] pnts)
		{
			return GetGeometryNative(pnts);
		}

		public GeometryPoint GetPoint(IntPtr nativePoint)
		{
			return Shape(nativePoint).Parts[0][0];
		}

		/// <summary>
		/// The first ring of the polygon.
		/// </summary>
		public GeometryPoint[] GetPolygon(IntPtr polygon)
		{
			return Shape(polygon).Parts[0];
		}

		/// <summary>
		/// The ring whose area holds the inner point, else the first ring.
		/// </summary>
		public GeometryPoint[] GetPolygon(IntPtr polygon, IntPtr innerPoint)
		{
			Geometry point = ToGeometry(innerPoint);
			foreach (GeometryPoint[] ring in Shape(polygon).Parts)
			{
				if (NativeHmNet.ToPolygon(new GeometryPoint[][] { ring }).Contains(point))
					return ring;
			}
			return GetPolygon(polygon);
		}

		#endregion

		#region Polygon operations

		public bool IsPointInPolygon(IntPtr pnt, IntPtr polygon)
		{
			return ToPolygon(polygon).Contains(ToGeometry(pnt));
		}

		public IntPtr GetPolygonIntersection(IntPtr polygon1, IntPtr polygon2)
		{
			unsafe
			{
				return (IntPtr)NativeHmNet.findPolygonIntersection((NativeGeometry*)polygon1.ToPointer(), (NativeGeometry*)polygon2.ToPointer());
			}
		}

		public int GetPolygonRingCount(IntPtr polygon)
		{
			return Shape(polygon).Parts.Count;
		}

		/// <summary>
		/// Each ring as a polygon of its own. The rings stay valid until the next call or until the
		/// tools are let go; the caller does not free them.
		/// </summary>
		public IntPtr[] GetRingsFor(IntPtr polygon)
		{
			FreeRingsBuffer();
			m_ringsBuffer = new List<IntPtr>();
			foreach (GeometryPoint[] ring in Shape(polygon).Parts)
				m_ringsBuffer.Add(GetGeometryNative((IList)new GeometryPoint[][] { ring }));
			return new List<IntPtr>(m_ringsBuffer).ToArray();
		}

		/// <summary>
		/// True when the polygons share at least a point of their boundaries or areas.
		/// </summary>
		public bool DoPolygonsTouch(IntPtr polygon1, IntPtr polygon2)
		{
			return ToPolygon(polygon1).Intersects(ToPolygon(polygon2));
		}

		public void GetPolygonCentroidAndArea(IntPtr polygon, ref IntPtr centroid, ref double area)
		{
			Geometry geometry = ToPolygon(polygon);
			area = geometry.Area;
			Point center = geometry.Centroid;
			centroid = GetGeometryNative(new GeometryPoint(center.X, center.Y));
		}

		/// <summary>
		/// Turns each ring of the polygon the other way, in place.
		/// </summary>
		private static unsafe void ChangePolygonOrder(NativeGeometry* polygon)
		{
			foreach (GeometryPoint[] ring in NativeHmNet.Shape(polygon).Parts)
				Array.Reverse(ring);
		}

		#endregion

		private void FreeRingsBuffer()
		{
			if (m_ringsBuffer == null)
				return;
			foreach (IntPtr ring in m_ringsBuffer)
				FreeGeometryStatic(ring);
			m_ringsBuffer = null;
		}

		~MapObjectsLTDataTools()
		{
			FreeRingsBuffer();
		}

		private static NativeShape Shape(IntPtr geometry)
		{
			unsafe
			{
				return NativeHmNet.Shape((NativeGeometry*)geometry.ToPointer());
			}
		}

		/// <summary>
		/// The area of a polygon, whether it was made as a polygon or from its points as a polyline.
		/// </summary>
		private static Geometry ToPolygon(IntPtr polygon)
		{
			return NativeHmNet.ToPolygon(Shape(polygon).Parts);
		}

		private static Geometry ToGeometry(IntPtr geometry)
		{
			unsafe
			{
				return NativeHmNet.ToGeometry((NativeGeometry*)geometry.ToPointer());
			}
		}
	}
}
