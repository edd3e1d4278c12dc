/*
 * Core contract for a loaded elevation surface, extended by every DEM data interface here.
 * GetValue returns an elevation with an out flag saying whether the point hit valid data, and
 * GetPointTriangleInfo gives the enclosing triangle with slope and aspect. Geometry queries take a
 * source unit for the caller's coordinates and return point arrays: drainage traces, void
 * boundaries, contours, triangle edges and drape profiles.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.TerrainExtractor.Data.Store
{
	public interface IDemData
	{
		Unit XYUnit { get; }
		Unit ZUnit { get; }
		DemTypes Type { get; }
		bool IsFileBased { get; }
		bool IsUnknownSpatialReferenceOK { get; }

		float GetValue(double x, double y, out bool isValidPoint);
		bool GetPointTriangleInfo(double x, double y, out GeometryPoint3D p1, out GeometryPoint3D p2, out GeometryPoint3D p3, out double slope, out double aspectAngle);
		GeometryPoint[] GetDTMBoundaryPoints(Unit sourceUnit);
		IList<GeometryPoint[]> GetTraceDownstreamResults(GeometryPoint startPoint, double minimumLowPointDepth, Unit sourceUnit);
		IList<GeometryPoint[]> GetTraceUpstreamResults(GeometryPoint startPoint, double minimumLowPointDepth, Unit sourceUnit);
		IList<GeometryPoint[]> GetVoidAreaBoundaries(Unit sourceUnit);
		/// <summary>
		/// Contour elevations come back through the out list alongside the lines.
		/// </summary>
		IList<GeometryPoint[]> GetContourLines(double interval, Unit sourceUnit, out IList<double> contourLineElevations);
		IList<GeometryPoint[]> GetTriangleLines(Unit sourceUnit);
		bool CheckIfDownstreamTracePassInlet(GeometryPoint inletPoint, GeometryPoint upstreamPoint, double minimumLowPointDepth, Unit sourceUnit);
		IList<Point> GetDrapeDistanceFromStartAndSurfaceElevationPointList(GeometryPoint3D[] points, Unit sourceUnit);
		/// <summary>
		/// This overload takes a conduit id, a data set and the node and elevation fields in
		/// addition to the points.
		/// </summary>
		IList<Point> GetDrapeDistanceFromStartAndSurfaceElevationPointList(GeometryPoint3D[] points, Unit sourceUnit, int conduitId, IDomainDataSet dataSet,
																																				IField baseNodeGroundElevField, IField baseDirectedNodeGroundElevField,
																																				IField startNodeIdField, IField stopNodeIdField);

		string DTMModelString { get; }
		object CivilDTMObject { get; }
		int NumberOfTriangles { get; }
	}
}
