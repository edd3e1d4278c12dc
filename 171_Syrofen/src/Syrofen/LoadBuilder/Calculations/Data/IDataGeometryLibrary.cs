using System;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Calculations.Data
{
	/// <summary>
	///  Geometry on native handles that the data tools give: points, polylines and polygons made
	///  from point arrays, read back, and the polygon operations on them. A handle made here is
	///  freed through FreeGeometry.
	/// </summary>
	public interface IDataGeometryLibrary
	{
		GeometryPoint[] GetPolygon(IntPtr polygon, IntPtr innerPoint);
		GeometryPoint[] GetPolygon(IntPtr polygon);
		bool IsPointInPolygon(IntPtr pnt, IntPtr polygon);
		IntPtr GetPointNative(GeometryPoint pnt);
		IntPtr GetPolylineNative(GeometryPoint[] pnts);
		IntPtr GetPolygonNative(GeometryPoint[] pnt);
		void FreeGeometry(IntPtr geometry);
		IntPtr GetPolygonIntersection(IntPtr polygon1, IntPtr polygon2);
		IntPtr SubstractVerticesMatchingPolygon(IntPtr polygon1, IntPtr polygon2);
		int GetPolygonRingCount(IntPtr polygon);
		IntPtr[] GetRingsFor(IntPtr polygon);
		bool DoPolygonsTouch(IntPtr polygon1, IntPtr polygon2);
		IntPtr GetPolygonUnion(IntPtr polygon1, IntPtr polygon2);
		GeometryPoint GetPoint(IntPtr nativePoint);
		void GetPolygonCentroidAndArea(IntPtr polygon, ref IntPtr centroid, ref double area);
		double GetClosestDistanceSquaredBetweenPolygons(IntPtr polygon1, IntPtr polygon2);
	}
}
