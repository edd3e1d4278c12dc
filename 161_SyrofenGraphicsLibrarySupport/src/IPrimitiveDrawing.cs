/*
 * Declares the drawing contract for batches of points, polylines, loops, polygons, symbol elements
 * and strings. It also declares hit-testing for those kinds and state setters for clipping, colour
 * keying, inactive and selection colouring, selection offset and selection pixel buffer. Batch
 * methods take per-item data as unmanaged pointers plus a count, while the Basic variants take
 * managed arrays. Several methods have shorter overloads that drop trailing parameters.
 */
using System;
using System.Drawing;
using Syrofen.Support.Support;


namespace Syrofen.GraphicsLibrary.Support {
	public interface IPrimitiveDrawing {
		/// <summary>
		/// coords, colors, isVisibles, scales and isSelecteds are raw buffers read for numPoints
		/// items, and nothing here checks their lengths, so each must stay valid and hold at least
		/// numPoints entries for the whole call.
		/// </summary>
		void DrawPoints(IntPtr coords, IntPtr colors, int numPoints, IntPtr isVisibles, IntPtr scales, IntPtr isSelecteds);
		void DrawPointsBasic(GeometryPoint[] coords, DrawingColor[] colors);
		/// <summary>
		/// This overload adds an offsets array and a localSelectionOffsets buffer to the shorter
		/// overload that follows.
		/// </summary>
		void DrawSelectedPoints(IntPtr coords, IntPtr lengths, int numPoints, IntPtr isVisibles, IntPtr isSelecteds, IntPtr indexGroups, bool ignoreEndPoints, bool convertTwoPointsToMidpoint, GeometryPoint[] offsets, IntPtr localSelectionOffsets);
		void DrawSelectedPoints(IntPtr coords, IntPtr lengths, int numPoints, IntPtr isVisibles, IntPtr isSelecteds, IntPtr indexGroups, bool ignoreEndPoints, bool convertTwoPointsToMidpoint);
		void DrawLine(double x1, double y1, double x2, double y2, Color color);
		void DrawLine(double x1, double y1, double x2, double y2);
		void DrawPolyline(GeometryPoint[] points);
		/// <summary>
		/// Across the three DrawPolylines overloads, first lineWidthMultiplier and then isSelecteds
		/// is dropped, so the implementation has to choose a value for anything omitted.
		/// </summary>
		void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines, IntPtr isVisibles, IntPtr scales, IntPtr isSelecteds, IntPtr indexGroups, double lineWidthMultiplier);
		void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines, IntPtr isVisibles, IntPtr scales, IntPtr isSelecteds, IntPtr indexGroups);
		void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines, IntPtr isVisibles, IntPtr scales, IntPtr indexGroups);
		void DrawPolylinesBasic(GeometryPoint[] coordinates, int[] lengths, DrawingColor[] colors);
		void DrawPolylineLoops(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines, IntPtr isVisibles, IntPtr isSelecteds, IntPtr indexGroups);
		void DrawPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons, IntPtr isVisibles, IntPtr isSelecteds);
		void DrawOutlineRect(double left, double right, double bottom, double top);
		/// <summary>
		/// symbolId has the uint type that ISymbologyManager.EndRecordingElementSymbol and
		/// GetElementSymbolID return; the shorter overload drops rotations, scales and offset.
		/// </summary>
		void DrawElements(uint symbolId, IntPtr coords, IntPtr colors, int numPoints, IntPtr isVisibles, IntPtr rotations, IntPtr scales, double scaleX, double scaleY, IntPtr isSelecteds, GeometryPoint offset);
		void DrawElements(uint symbolId, IntPtr coords, IntPtr colors, int numPoints, IntPtr isVisibles, double scaleX, double scaleY, IntPtr isSelecteds);
		/// <summary>
		/// text is a single buffer for all strings, with a lengths buffer beside it;
		/// ignoreGlobalSelectionOffset and localSelectionOffsets sit alongside the offset kept by
		/// SetSelectionOffset.
		/// </summary>
		void DrawStrings(IFontInfo fontInfo, IntPtr text, IntPtr coords, IntPtr rotations, IntPtr scales, IntPtr colors, IntPtr lengths, int numStrings, IntPtr isVisibles, 
			double scaleX, double scaleY, IntPtr translations, GeometryPoint[] offsets, IntPtr isSelecteds, bool ignoreGlobalSelectionOffset, IntPtr localSelectionOffsets);
		void DrawStrings(IFontInfo fontInfo, IntPtr text, IntPtr coords, IntPtr rotations, IntPtr scales, IntPtr colors, IntPtr lengths, int numStrings,
			IntPtr isVisibles, double scaleX, double scaleY, IntPtr translations, IntPtr isSelecteds);
		void DrawStringsBasic(IFontInfo fontInfo, char[] text, int[] lengths, GeometryPoint[] coords, double[] rotations, GeometryPoint[] scales, DrawingColor[] colors,
			int numStrings, double scaleX, double scaleY);
		/// <summary>
		/// windingRule takes a WindingRule member; the short overload omits scales, boundaryOnly,
		/// tolerance, windingRule, ignoreAlpha and isSelecteds.
		/// </summary>
		void DrawTessellatedPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons, IntPtr isVisibles, IntPtr scales, bool boundaryOnly, double tolerance,
			WindingRule windingRule, bool ignoreAlpha, IntPtr isSelecteds);
		void DrawTessellatedPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons, IntPtr isVisibles);
		/// <summary>
		/// Takes an ISymbologyManager and a symbols buffer where DrawElements takes a single
		/// symbolId.
		/// </summary>
		void DrawElementsFromSymbolGroup(IntPtr symbols, ISymbologyManager symbologyManager, IntPtr lengths, IntPtr coordinates, IntPtr colors, IntPtr isVisibles, 
			IntPtr scales, IntPtr rotations, double scaleX, double scaleY, int numElements, IntPtr isSelecteds);
		void DrawViewWindowDecoration(GeometryPoint viewWindowLowerLeft, GeometryPoint viewWindowUpperRight, GeometryPoint controlLowerLeft, GeometryPoint controlUpperRight);
		/// <summary>
		/// Each Select method takes the pick point in pixels, the unit SetSelectionBufferInPixels
		/// also uses, and returns an int next to an out array of indices.
		/// </summary>
		int SelectElements(IntPtr coords, int numPoints, IntPtr isVisibles, IntPtr scales, double scaleX, double scaleY, int xInPixels, int yInPixels, out int[] selectedIndices);
		int SelectStrings(IntPtr coords, IntPtr scales, IntPtr lengths, int numStrings, IntPtr isVisibles, double scaleX, double scaleY, IntPtr translations,
			GeometryPoint[] offsets, int xInPixels, int yInPixels, out int[] selectedIndices);
		int SelectPolylines(IntPtr coords, IntPtr lengths, int numObjects, IntPtr isVisibles, IntPtr scales, bool loops, int xInPixels, int yInPixels, out int[] selectedIndices);
		int SelectPolygons(IntPtr coords, IntPtr lengths, int numObjects, IntPtr isVisibles, IntPtr scales, int xInPixels, int yInPixels, out int[] selectedIndices);
		void SetElementBaseSize(double width, double height);
		void SetDeviceClippingRegion(Rectangle region);
		void SetDeviceToWorldRatio(double ratioX, double ratioY);
		/// <summary>
		/// Clipping, colour keying, inactive colouring and the view lock have on and off calls but
		/// no query, so code that must restore an earlier state has to track it itself.
		/// </summary>
		void EnableClipping();
		void DisableClipping();
		void LockView();
		void UnlockView();
		void EnableColorKeying();
		void DisableColorKeying();
		void SetColorKey(DrawingColor colorKey);
		void SetColorValue(DrawingColor colorValue);
		void EnableInactiveColoring();
		void DisableInactiveColoring();
		void SetInactiveColor(DrawingColor color);
		void SetSelectionColor(DrawingColor color);
		void SetSelectionLineWidthMultiplier(float multiplier);
		void SetSelectionOffset(double x, double y);
		/// <summary>
		/// Selection offset and selection buffer are the only settings here that can be read back.
		/// </summary>
		void GetSelectionOffset(out double x, out double y);
		void SetSelectionBufferInPixels(int x, int y);
		void GetSelectionBufferInPixels(out int x, out int y);
	}
}
