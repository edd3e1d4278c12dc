using System.Collections;

using Syrofen.Support.Cad;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.Support
{
	#region ICADFileDrawingHelper

	/// <summary>
	/// This interface facilitates generating drawings from CAD files.
	/// </summary>
	public interface ICADFileDrawingHelper
	{
		/// <summary>
		/// Identifies a point drawing from CAD file data for use in a CAD file.
		/// (It is important to note that this function requires loaded CAD fonts and blocks in order to work properly!)
		/// </summary>
		/// <param name="cadFileDataSet">The ICADFile drawing from users program.</param>
		/// <param name="drawingOffset">The drawing offset.</param>
		/// <param name="opacity">The opacity level to use when drawing a CAD file.</param>
		/// <param name="aci7Color">The AutoCAD color index 7 color value.</param>
		/// <param name="symbolListId">The symbol list identifier.</param>
		/// <param name="symbolScale">The scale to use when drawing CAD files with symbols.</param>
		/// <param name="symbologyManager">The symbology manager used for drawing symbols.</param>
		/// <returns>A drawing id or 0 if drawing generation fails.</returns>
        uint GeneratePointDrawingFromCADFile(ICADFileDataSet cadFileDataSet, GeometryPoint drawingOffset, byte opacity, DrawingColor aci7Color, uint symbolListId, double symbolScale, ISymbologyManager symbologyManager);

		/// <summary>
		/// Identifies a point drawing from CAD file data for use in a CAD file.
		/// (It is important to note that this function requires loaded CAD fonts and blocks in order to work properly!)
		/// </summary>
		/// <param name="cadFileDataSet">The ICADFile drawing from users program.</param>
		/// <param name="drawingOffset">The drawing offset.</param>
		/// <param name="pointColor">The color of the point.</param>
		/// <param name="symbolListId">The symbol list identifier.</param>
		/// <param name="symbolScale">The scale to use when drawing CAD files with symbols.</param>
		/// <param name="symbologyManager">The symbology manager used for drawing symbols.</param>
		/// <returns>A drawing id or 0 if drawing generation fails.</returns>
		uint GeneratePointDrawingFromCADFile(ICADFileDataSet cadFileDataSet, GeometryPoint drawingOffset, DrawingColor pointColor, uint symbolListId, double symbolScale, ISymbologyManager symbologyManager);

		/// <summary>
		/// Creates a polyline drawing from CAD file data for use in a CAD file.
		/// </summary>
		/// <param name="cadFileDataSet">The ICADFile drawing from users program.</param>
		/// <param name="drawingOffset">The drawing offset.</param>
		/// <param name="color">The color to line to render with.</param>
		/// <param name="lineWidthMultiplier">A multiplier to enhance thin lines.</param>
		/// <returns>A drawing id or 0 if drawing generation fails.</returns>
		uint GeneratePolylineDrawingFromCADFile(ICADFileDataSet cadFileDataSet, GeometryPoint drawingOffset, DrawingColor color, float lineWidthMultiplier);

		/// <summary>
		/// Creates a polyline drawing from CAD file data for use in a CAD file.
		/// </summary>
		/// <param name="cadFileDataSet">The ICADFile drawing from users program.</param>
		/// <param name="drawingOffset">The drawing offset.</param>
		/// <param name="opacity">The opacity level to use when drawing a CAD file.</param>
		/// <param name="aci7color">The AutoCAD color index 7 color value to line to render with.</param>
		/// <param name="lineWidthMultiplier">A multiplier to enhance thin lines.</param>
		/// <returns>A drawing id or 0 if drawing generation fails.</returns>
		uint GeneratePolylineDrawingFromCADFile(ICADFileDataSet cadFileDataSet, GeometryPoint drawingOffset, byte opacity, DrawingColor aci7color, float lineWidthMultiplier);

		/// <summary>
		/// Creates a polygon drawing from CAD file data for use in a CAD file.
		/// </summary>
		/// <param name="cadFileDataSet">The ICADFile drawing from users program.</param>
		/// <param name="drawingOffset">The drawing offset.</param>
		/// <param name="color">The color to render the the polygon with.</param>
		/// <returns>A drawing id or 0 if drawing generation fails.</returns>
		uint GeneratePolygonDrawingFromCADFile(ICADFileDataSet cadFileDataSet, GeometryPoint drawingOffset, DrawingColor color);

		/// <summary>
		/// Creates a polygon drawing from CAD file data for use in a CAD file.
		/// </summary>
		/// <param name="cadFileDataSet">The ICADFile drawing from users program.</param>
		/// <param name="drawingOffset">The drawing offset.</param>
		/// <param name="opacity">The opacity level to use when drawing a CAD file.</param>
		/// <param name="aci7color">The AutoCAD color index 7 color value to render the the polygon with.</param>
		/// <returns>A drawing id or 0 if drawing generation fails.</returns>
		uint GeneratePolygonDrawingFromCADFile(ICADFileDataSet cadFileDataSet, GeometryPoint drawingOffset, byte opacity, DrawingColor aci7color);

		/// <summary>
		/// Identifies a text drawing from CAD file data for use in a CAD file.
		/// </summary>
		/// <param name="cadFileDataSet">The ICADFile drawing from users program.</param>
		/// <param name="drawingOffset">The drawing offset.</param>
		/// <param name="color">The text color.</param>
		/// <param name="fontInfo">The font information for the CAD file text.</param>
		/// <returns>A drawing id or 0 if drawing generation fails.</returns>
		uint GenerateTextDrawingFromCADFile(ICADFileDataSet cadFileDataSet, GeometryPoint drawingOffset, DrawingColor color, IFontInfo fontInfo);

		/// <summary>
		/// Identifies a text drawing from CAD file data for use in a CAD file.
		/// </summary>
		/// <param name="cadFileDataSet">The ICADFile drawing from users program.</param>
		/// <param name="drawingOffset">The drawing offset.</param>
		/// <param name="opacity">The opacity level to use when drawing a CAD file.</param>
		/// <param name="aci7color">The AutoCAD color index 7 color value to render the text with.</param>
		/// <param name="fontInfo">The font information for the CAD file text.</param>
		/// <returns>A drawing id or 0 if drawing generation fails.</returns>
		uint GenerateTextDrawingFromCADFile(ICADFileDataSet cadFileDataSet, GeometryPoint drawingOffset, byte opacity, DrawingColor aci7color, IFontInfo fontInfo);

        /// <summary>
        /// Given a 'map' between drawingIds and point drawing data, this function will determine if any data needs to be drawn again 
        /// and will update the corresponding drawing accordingly
        /// (It is important to note that this function requires loaded CAD fonts and blocks in order to work properly!)
        /// </summary>
        /// <param name="drawingIdToPointDrawingDataMap">The drawing id to point drawing data map.</param>
        void GeneratePointCADDrawingsFromData( IDictionary drawingIdToPointDrawingDataMap );

        /// <summary>
        /// Given a 'map' between drawingIds and polyline drawing data, this function will determine if any data needs to be
        /// drawn again and will update the corresponding drawing accordingly
        /// </summary>
        /// <param name="drawingIdToPolylineDrawingDataMap">The drawing id to polyline drawing data map.</param>
        void GeneratePolylineCADDrawingsFromData( IDictionary drawingIdToPolylineDrawingDataMap );

        /// <summary>
        /// Given a 'map' between drawingIds and polygon drawing data, this function will determine if any data needs to be
        /// drawn again and will update the corresponding drawing accordingly
        /// </summary>
        /// <param name="drawingIdToPolygonDrawingDataMap">The drawing id to polygon drawing data map.</param>
        void GeneratePolygonCADDrawingsFromData( IDictionary drawingIdToPolygonDrawingDataMap );

        /// <summary>
        /// Given a 'map' between drawingIds and text drawing data, this function will determine if any data needs to be
        /// drawn again and will update the corresponding drawing accordingly
        /// </summary>
        /// <param name="drawingIdToTextDrawingDataMap">The drawing id to text drawing data map.</param>
        void GenerateTextCADDrawingsFromData( IDictionary drawingIdToTextDrawingDataMap );
	}

	#endregion
}
