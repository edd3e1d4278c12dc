/*
 * Combines the shape-file and CAD drawing helpers with per-kind delete, draw and offset-update
 * calls, all keyed by uint drawing id. It also adds view state setters and getters that return
 * every stored drawing's data as an IDictionary.
 */
using System.Collections;
using Syrofen.Support.Support;
using System.Drawing;

namespace Syrofen.GraphicsLibrary.Support {
	public interface IVectorFileDrawingHelper : IShapeFileDrawingHelper, ICADFileDrawingHelper {
		/// <summary>
		/// Each delete returns a bool; only the point variant takes buddyDrawingOnly.
		/// </summary>
		bool DeletePointDrawing( uint pointDrawingId, bool buddyDrawingOnly );
		bool DeletePolylineDrawing( uint polylineDrawingId );
		bool DeletePolygonDrawing( uint polygonDrawingId );
		bool DeleteTextDrawing( uint textDrawingId );
		void DrawPoints( uint pointDrawingId, double scaleX, double scaleY );
		void DrawPolylines( uint polylineDrawingId );
		void DrawPolygons( uint polygonDrawingId );
		void DrawStrings( uint textDrawingId, IFontInfo fontInfo, bool useReorderedCharactersIfAvailable );
		/// <summary>
		/// Each update takes the old and the new offset rather than a delta, so the caller must
		/// know the offset the drawing currently uses.
		/// </summary>
		void UpdatePointDrawingToNewDrawingOffset( uint pointDrawingId, GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset );
		void UpdatePolylineDrawingToNewDrawingOffset( uint polylineDrawingId, GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset );
		void UpdatePolygonDrawingToNewDrawingOffset( uint polygonDrawingId, GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset );
		void UpdateTextDrawingToNewDrawingOffset( uint textDrawingId, GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset );
		/// <summary>
		/// These signatures are the same as in IPrimitiveDrawing, so a class that implements both
		/// interfaces can satisfy both with one public method each.
		/// </summary>
		void SetElementBaseSize( double width, double height );
		void SetDeviceClippingRegion( Rectangle region );
		void SetDeviceToWorldRatio( double ratioX, double ratioY );
		void EnableClipping();
		void DisableClipping();
		void LockView();
		void UnlockView();
		void EnableColorKeying();
		void DisableColorKeying();
		void SetColorKey( DrawingColor colorKey );
		void SetColorValue( DrawingColor colorValue );
		/// <summary>
		/// The shape-file getters return the same IDictionary type that the FromData generators
		/// accept.
		/// </summary>
		IDictionary GetAllCADPointDrawingData();
		IDictionary GetAllCADPolylineDrawingData();
		IDictionary GetAllCADPolygonDrawingData();
		IDictionary GetAllCADTextDrawingData();
		IDictionary GetAllShapeFilePointDrawingData();
		IDictionary GetAllShapeFilePolylineDrawingData();
		IDictionary GetAllShapeFilePolygonDrawingData();
	}
}
