/*
 * Declares how shape-file data sets become stored point, polyline or polygon drawings, each
 * returned as a uint id. Every generator takes a drawing offset, a coordinate-adjust flag and a
 * to-feet factor beside its styling. The point generator also takes a symbol list id, a symbol
 * scale and an ISymbologyManager. The FromData methods instead take IDictionary maps keyed by
 * drawing id.
 */
using System.Collections;
using Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.Support
{
	public interface IShapeFileDrawingHelper
	{
		uint GeneratePointDrawingFromShapeFile( IShapeFileDataSet shapeFileDataSet, GeometryPoint drawingOffset, DrawingColor pointColor, uint symbolListId, double symbolScale,
			ISymbologyManager symbologyManager, bool shouldAdjustCoordinates, double toFeetConversionFactor );
		uint GeneratePolylineDrawingFromShapeFile( IShapeFileDataSet shapeFileDataSet, GeometryPoint drawingOffset, DrawingColor lineColor, float lineWidth, bool shouldAdjustCoordinates,
			double toFeetConversionFactor );
		uint GeneratePolygonDrawingFromShapeFile( IShapeFileDataSet shapeFileDataSet, GeometryPoint drawingOffset, DrawingColor lineColor, float lineWidth, DrawingColor fillColor,
			bool shouldAdjustCoordinates, double toFeetConversionFactor );
		void GeneratePointShapeFileDrawingsFromData( IDictionary drawingIdToPointDrawingDataMap );
        void GeneratePolylineShapeFileDrawingsFromData( IDictionary drawingIdToPolylineDrawingDataMap );
        void GeneratePolygonShapeFileDrawingsFromData( IDictionary drawingIdToPolygonDrawingDataMap );
	}
}
