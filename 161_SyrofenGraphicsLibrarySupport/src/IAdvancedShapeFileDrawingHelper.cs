/*
 * Adds shape file drawing generation from an IShapeFileDataSet. It covers textured point drawings,
 * line and polygon drawings scaled by a to-feet conversion factor, and buddy drawings generated
 * for an existing drawing id.
 */
using Syrofen.Support.Support;
using Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile;

namespace Syrofen.GraphicsLibrary.Support
{
	#region IAdvancedShapeFileDrawingHelper

	/// <summary>
	/// This interface facilitates generating drawings from shape files.
	/// </summary>
	public interface IAdvancedShapeFileDrawingHelper : IShapeFileDrawingHelper
	{
        #region IAdvancedShapeFileDrawingHelper methods

        uint GenerateTexturedPointDrawingFromShapeFile(IShapeFileDataSet shapeFileDataSet, GeometryPoint drawingOffset, 
            DrawingColor pointColor, uint texId, double symbolScale);
        /// <summary>
        /// Passing a fill color with the line color and width is what separates this overload from
        /// the line-only one below.
        /// </summary>
        uint GenerateDrawingFromShapeFile(IShapeFileDataSet shapeFileDataSet, GeometryPoint drawingOffset, DrawingColor lineColor, 
            float lineWidth, DrawingColor fillColor, double toFeetConversionFactor);
        uint GenerateDrawingFromShapeFile(IShapeFileDataSet shapeFileDataSet, GeometryPoint drawingOffset, DrawingColor lineColor, 
            float lineWidth, double toFeetConversionFactor);
        /// <summary>
        /// Point buddies take separate X and Y scales, while the polyline and polygon buddy methods
        /// take a to-feet conversion factor instead.
        /// </summary>
        void GenerateBuddyDrawingForShapeFilePointDrawingId(uint polylineDrawingId, GeometryPoint drawingOffset, double scaleX, double scaleY);
        void GenerateBuddyDrawingForShapeFilePolylineDrawingId(uint polylineDrawingId, GeometryPoint drawingOffset, double toFeetConversionFactor);
        void GenerateBuddyDrawingForShapeFilePolygonDrawingId(uint polygonDrawingId, GeometryPoint drawingOffset, double toFeetConversionFactor);

        #endregion
    }
    #endregion
}
