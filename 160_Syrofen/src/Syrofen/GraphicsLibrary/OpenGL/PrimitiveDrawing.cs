/*
 * Wraps a native CPrimitiveDrawing handle and turns most managed drawing and state calls into a
 * single call on Module1, with m_primitiveDrawing always passed as the first argument. Array-based
 * methods take IntPtr buffers and convert them with ToPointer into typed pointers. Each buffer
 * must point to memory that stays valid and unmoved for the whole call. Shorter overloads either
 * call a shorter Module1 overload or forward to a fuller overload of the same method with null,
 * zero or false filled in. Most setters record the value in PrimitiveDrawingBase first and then
 * send it to native code, and ReleaseNativeResources ends the object's native life.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;
using System.Drawing;

namespace Syrofen.GraphicsLibrary.OpenGL
{
	internal partial class PrimitiveDrawing : PrimitiveDrawingBase, IAdvancedPrimitiveDrawing
	{
		/// <summary>
		/// Native handle given as the first argument to every Module1 call in this class; no method
		/// here checks it, so it must point to a live object before any of them run.
		/// </summary>
		private unsafe CPrimitiveDrawing* m_primitiveDrawing;
		#region Drawing Primitives
		/// <summary>
		/// Method for drawing a point in 3d space in the current orientation
		/// </summary>
		public virtual unsafe void DrawPoint(double x, double y, double z)
		{
			// Coordinates are passed through unchanged; the 2D and float overloads below differ
			// only in which Module1.beg overload their arguments reach.
			Module1.beg(m_primitiveDrawing, x, y, z);
		}

		/// <summary>
		/// Method for drawing a point in the current orientation
		/// </summary>
		public virtual unsafe void DrawPoint(double x, double y)
		{
			Module1.beg(m_primitiveDrawing, x, y);
		}

		/// <summary>
		/// Method for drawing a point in 3d space in the current orientation
		/// </summary>
		public virtual unsafe void DrawPoint(float x, float y, float z)
		{
			Module1.beg(m_primitiveDrawing, x, y, z);
		}

		/// <summary>
		/// Method for drawing a point in the current orientation
		/// </summary>
		public virtual unsafe void DrawPoint(float x, float y)
		{
			Module1.beg(m_primitiveDrawing, x, y);
		}

		/// <summary>
		/// coords is passed as an untyped pointer together with the constant 8, while colors,
		/// isVisibles, scales and isSelecteds become byte, bool, double and bool pointers; an
		/// IntPtr.Zero buffer arrives as a null pointer.
		/// </summary>
		public override unsafe void DrawPoints(IntPtr coords, IntPtr colors, int numPoints, IntPtr isVisibles, IntPtr scales, IntPtr isSelecteds)
		{
			Module1.beh(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), numPoints, false, (bool*)isVisibles.ToPointer(), (double*)scales.ToPointer(), (bool*)isSelecteds.ToPointer());
		}

		/// <summary>
		/// Leaves out isSelecteds by calling a shorter Module1.beh overload rather than passing a
		/// null pointer; the two overloads below drop scales and then isVisibles the same way.
		/// </summary>
		public virtual unsafe void DrawPoints(IntPtr coords, IntPtr colors, int numPoints, IntPtr isVisibles, IntPtr scales)
		{
			Module1.beh(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), numPoints, false, (bool*)isVisibles.ToPointer(), (double*)scales.ToPointer());
		}

		public virtual unsafe void DrawPoints(IntPtr coords, IntPtr colors, int numPoints, IntPtr isVisibles)
		{
			Module1.beh(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), numPoints, false, (bool*)isVisibles.ToPointer());
		}

		public virtual unsafe void DrawPoints(IntPtr coords, IntPtr colors, int numPoints)
		{
			Module1.beh(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), numPoints, false);
		}

		public override unsafe void DrawSelectedPoints(IntPtr coords, IntPtr lengths, int numPoints, IntPtr isVisibles, IntPtr isSelecteds, IntPtr indexGroups, [MarshalAs(UnmanagedType.U1)]bool ignoreEndPoints, [MarshalAs(UnmanagedType.U1)]bool convertTwoPointsToMidpoint)
		{
			// Unlike DrawPoints, coords goes in here as a double pointer and lengths as an int
			// pointer; the two trailing zeros are fixed, and no caller of this method can change
			// them.
			Module1.bej(m_primitiveDrawing, (double*)coords.ToPointer(), (int*)lengths.ToPointer(), numPoints, false, (bool*)isVisibles.ToPointer(), (bool*)isSelecteds.ToPointer(), (byte*)indexGroups.ToPointer(), ignoreEndPoints, convertTwoPointsToMidpoint, 0, 0);
		}

		public virtual unsafe void DrawLine(double x1, double y1, double z1, double x2, double y2, double z2)
		{
			// The line runs from (x1, y1, z1) to (x2, y2, z2); the four-argument overloads below
			// leave out both z values.
			Module1.bem(m_primitiveDrawing, x1, y1, z1, x2, y2, z2);
		}

		public override unsafe void DrawLine(double x1, double y1, double x2, double y2)
		{
			Module1.bem(m_primitiveDrawing, x1, y1, x2, y2);
		}

		public virtual unsafe void DrawLine(float x1, float y1, float z1, float x2, float y2, float z2)
		{
			Module1.bem(m_primitiveDrawing, x1, y1, z1, x2, y2, z2);
		}

		public virtual unsafe void DrawLine(float x1, float y1, float x2, float y2)
		{
			Module1.bem(m_primitiveDrawing, x1, y1, x2, y2);
		}

		public override unsafe void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines, IntPtr isVisibles, IntPtr scales, IntPtr isSelecteds, IntPtr indexGroups, double lineWidthMultiplier)
		{
			// This is the fullest polyline form: lineWidthMultiplier is sent last, and isSelecteds
			// is cast to a byte pointer here, not to a bool pointer as in DrawPoints.
			Module1.bep(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolylines, false, (bool*)isVisibles.ToPointer(), (double*)scales.ToPointer(), (byte*)isSelecteds.ToPointer(), (byte*)indexGroups.ToPointer(), lineWidthMultiplier);
		}

		public override unsafe void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines, IntPtr isVisibles, IntPtr scales, IntPtr isSelecteds, IntPtr indexGroups)
		{
			// Same as the form above but without lineWidthMultiplier, so that value is left to the
			// shorter Module1.bep overload.
			Module1.bep(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolylines, false, (bool*)isVisibles.ToPointer(), (double*)scales.ToPointer(), (byte*)isSelecteds.ToPointer(), (byte*)indexGroups.ToPointer());
		}

		public virtual unsafe void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines, IntPtr isVisibles, IntPtr scales)
		{
			Module1.bep(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolylines, false, (bool*)isVisibles.ToPointer(), (double*)scales.ToPointer());
		}

		public override unsafe void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines, IntPtr isVisibles, IntPtr scales, IntPtr indexGroups)
		{
			// Passes a null byte pointer in the isSelecteds slot so that indexGroups lands in the
			// same position it holds in the fuller overloads above.
			Module1.bep(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolylines, false, (bool*)isVisibles.ToPointer(), (double*)scales.ToPointer(), (byte*)null, (byte*)indexGroups.ToPointer());
		}

		public virtual unsafe void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines, IntPtr isVisibles)
		{
			Module1.bep(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolylines, false, (bool*)isVisibles.ToPointer());
		}

		public virtual unsafe void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines)
		{
			Module1.bep(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolylines, false);
		}

		public override unsafe void DrawPolylineLoops(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines, IntPtr isVisibles, IntPtr isSelecteds, IntPtr indexGroups)
		{
			// Loop variant routed to Module1.ber; it takes no scales buffer, and here isSelecteds
			// is a bool pointer.
			Module1.ber(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolylines, false, (bool*)isVisibles.ToPointer(), (bool*)isSelecteds.ToPointer(), (byte*)indexGroups.ToPointer());
		}

		public virtual unsafe void DrawPolylineLoops(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines, IntPtr isVisibles)
		{
			Module1.ber(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolylines, false, (bool*)isVisibles.ToPointer());
		}

		public virtual unsafe void DrawPolylineLoops(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines)
		{
			Module1.ber(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolylines, false);
		}

		public override unsafe void DrawPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons, IntPtr isVisibles, IntPtr isSelecteds)
		{
			// Polygon variant routed to Module1.beu, with the same coords, colors and lengths
			// layout as the polyline calls but with no scales or index groups.
			Module1.beu(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolygons, false, (bool*)isVisibles.ToPointer(), (bool*)isSelecteds.ToPointer());
		}

		public virtual unsafe void DrawPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons, IntPtr isVisibles)
		{
			Module1.beu(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolygons, false, (bool*)isVisibles.ToPointer());
		}

		public virtual unsafe void DrawPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons)
		{
			Module1.beu(m_primitiveDrawing, coords.ToPointer(), 8, (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolygons, false);
		}

		public virtual unsafe void DrawOutlineRect(double left, double right, double bottom, double top, double z)
		{
			// Edges are given in the order left, right, bottom, top rather than as a position plus
			// a size; for example left 0, right 10, bottom 0, top 5 spans 10 units across and 5
			// units up.
			Module1.bev(m_primitiveDrawing, left, right, bottom, top, z);
		}

		public override unsafe void DrawOutlineRect(double left, double right, double bottom, double top)
		{
			Module1.bev(m_primitiveDrawing, left, right, bottom, top);
		}

		public virtual unsafe void DrawOutlineRect(float left, float right, float bottom, float top, float z)
		{
			Module1.bev(m_primitiveDrawing, left, right, bottom, top, z);
		}

		public virtual unsafe void DrawOutlineRect(float left, float right, float bottom, float top)
		{
			Module1.bev(m_primitiveDrawing, left, right, bottom, top);
		}

		public virtual unsafe void DrawSolidRect(double left, double right, double bottom, double top, double z)
		{
			// Uses the same left, right, bottom, top order as DrawOutlineRect but is routed to
			// Module1.bew; the 4-argument forms pass no z.
			Module1.bew(m_primitiveDrawing, left, right, bottom, top, z);
		}

		public virtual unsafe void DrawSolidRect(double left, double right, double bottom, double top)
		{
			Module1.bew(m_primitiveDrawing, left, right, bottom, top);
		}

		public virtual unsafe void DrawSolidRect(float left, float right, float bottom, float top, float z)
		{
			Module1.bew(m_primitiveDrawing, left, right, bottom, top, z);
		}

		public virtual unsafe void DrawSolidRect(float left, float right, float bottom, float top)
		{
			Module1.bew(m_primitiveDrawing, left, right, bottom, top);
		}

		public override unsafe void DrawElements(uint symbolId, IntPtr coords, IntPtr colors, int numPoints, IntPtr isVisibles, IntPtr rotations, IntPtr scales, double scaleX, double scaleY, IntPtr isSelecteds, GeometryPoint offset)
		{
			// offset is split into offset.X and offset.Y because the native call takes plain
			// doubles; isSelecteds goes in as a byte pointer.
			Module1.bek(m_primitiveDrawing, symbolId, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), numPoints, false, (bool*)isVisibles.ToPointer(), (double*)rotations.ToPointer(), (double*)scales.ToPointer(), scaleX, scaleY, (byte*)isSelecteds.ToPointer(), offset.X, offset.Y);
		}

		public virtual unsafe void DrawElements(uint symbolId, IntPtr coords, IntPtr colors, int numPoints, IntPtr isVisibles, IntPtr rotations, IntPtr scales, double scaleX, double scaleY)
		{
			Module1.bek(m_primitiveDrawing, symbolId, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), numPoints, false, (bool*)isVisibles.ToPointer(), (double*)rotations.ToPointer(), (double*)scales.ToPointer(), scaleX, scaleY);
		}

		public override unsafe void DrawElements(uint symbolId, IntPtr coords, IntPtr colors, int numPoints, IntPtr IsVisibles, double scaleX, double scaleY, IntPtr isSelecteds)
		{
			// Leaves out rotations and scales entirely instead of passing null pointers, so
			// Module1.bek receives scaleX and scaleY directly after isVisibles.
			Module1.bek(m_primitiveDrawing, symbolId, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), numPoints, false, (bool*)IsVisibles.ToPointer(), scaleX, scaleY, (byte*)isSelecteds.ToPointer());
		}

		public virtual unsafe void DrawElements(uint symbolId, IntPtr coords, IntPtr colors, int numPoints, IntPtr IsVisibles, double scaleX, double scaleY)
		{
			Module1.bek(m_primitiveDrawing, symbolId, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), numPoints, false, (bool*)IsVisibles.ToPointer(), scaleX, scaleY);
		}

		public virtual unsafe void DrawElements(uint symbolId, IntPtr coords, IntPtr colors, int numPoints, IntPtr isVisibles)
		{
			Module1.bek(m_primitiveDrawing, symbolId, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), numPoints, false, (bool*)isVisibles.ToPointer());
		}

		public virtual unsafe void DrawElements(uint symbolId, IntPtr coords, IntPtr colors, int numPoints, double scaleX, double scaleY)
		{
			// With no isVisibles buffer at all, the call jumps straight from the constant false to
			// scaleX and scaleY.
			Module1.bek(m_primitiveDrawing, symbolId, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), numPoints, false, scaleX, scaleY);
		}

		public virtual unsafe void DrawElements(uint symbolId, IntPtr coords, IntPtr colors, int numPoints)
		{
			Module1.bek(m_primitiveDrawing, symbolId, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), numPoints, false);
		}

		public virtual unsafe void DrawTexturedElements(uint texId, IntPtr coords, IntPtr colors, int numPoints, IntPtr isVisibles, IntPtr rotations, IntPtr scales, double scaleX, double scaleY, IntPtr isSelecteds)
		{
			// Same layout as DrawElements but with a texture id in place of the symbol id and no
			// offset, sent to Module1.bel; here isSelecteds is a bool pointer, not a byte pointer.
			Module1.bel(m_primitiveDrawing, texId, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), numPoints, false, (bool*)isVisibles.ToPointer(), (double*)rotations.ToPointer(), (double*)scales.ToPointer(), scaleX, scaleY, (bool*)isSelecteds.ToPointer());
		}

		public virtual unsafe void DrawTexturedElements(uint texId, IntPtr coords, IntPtr colors, int numPoints, IntPtr isVisibles, IntPtr rotations, IntPtr scales, double scaleX, double scaleY)
		{
			Module1.bel(m_primitiveDrawing, texId, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), numPoints, false, (bool*)isVisibles.ToPointer(), (double*)rotations.ToPointer(), (double*)scales.ToPointer(), scaleX, scaleY);
		}

		public virtual unsafe void DrawTexturedElements(uint texId, IntPtr coords, IntPtr colors, int numPoints, IntPtr IsVisibles, double scaleX, double scaleY, IntPtr isSelecteds)
		{
			// Leaves out rotations and scales in the same way as the matching DrawElements form.
			Module1.bel(m_primitiveDrawing, texId, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), numPoints, false, (bool*)IsVisibles.ToPointer(), scaleX, scaleY, (bool*)isSelecteds.ToPointer());
		}

		public virtual unsafe void DrawTexturedElements(uint texId, IntPtr coords, IntPtr colors, int numPoints, IntPtr IsVisibles, double scaleX, double scaleY)
		{
			Module1.bel(m_primitiveDrawing, texId, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), numPoints, false, (bool*)IsVisibles.ToPointer(), scaleX, scaleY);
		}

		public virtual unsafe void DrawTexturedElements(uint texId, IntPtr coords, IntPtr colors, int numPoints, IntPtr isVisibles)
		{
			Module1.bel(m_primitiveDrawing, texId, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), numPoints, false, (bool*)isVisibles.ToPointer());
		}

		public virtual unsafe void DrawTexturedElements(uint texId, IntPtr coords, IntPtr colors, int numPoints, double scaleX, double scaleY)
		{
			Module1.bel(m_primitiveDrawing, texId, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), numPoints, false, scaleX, scaleY);
		}

		public virtual unsafe void DrawTexturedElements(uint texId, IntPtr coords, IntPtr colors, int numPoints)
		{
			Module1.bel(m_primitiveDrawing, texId, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), numPoints, false);
		}

		/// <summary>
		/// Drawst he text that is passed to the method using the current font, color, angle, and scale
		/// </summary>
		public virtual void DrawString(IFontInfo fontInfo, String text, double x, double y, double angle, double scaleX, double scaleY, DrawingColor color)
		{
			// Forwards with 0.0 inserted after y and 1.0 after scaleY, so callers of this shorter
			// form cannot choose those two values.
			DrawString(fontInfo, text, x, y, 0.0, angle, scaleX, scaleY, 1.0, color);
		}

		/// <summary>
		/// Drawst he text that is passed to the method using the current font, color, angle, and scale at a z value of 0.0
		/// </summary>
		public virtual void DrawString(IFontInfo fontInfo, String text, double x, double y, double angle, double scaleX, double scaleY)
		{
			// Same forwarding without a color argument, so the colour choice is left to the fuller
			// DrawString it calls.
			DrawString(fontInfo, text, x, y, 0.0, angle, scaleX, scaleY, 1.0);
		}

		public override unsafe void DrawStrings(IFontInfo fontInfo, IntPtr text, IntPtr coords, IntPtr rotations,
			IntPtr scales, IntPtr colors, IntPtr lengths, int numStrings, IntPtr isVisibles, double scaleX, double scaleY,
			IntPtr translations, IntPtr isSelecteds)
		{
			// A font id comes only from a concrete FontInfo; a null fontInfo, or any other
			// IFontInfo implementation, falls back to 0, and that 0 is passed on without a check.
			uint fontId;
			FontInfo tmpFont = fontInfo as FontInfo;
			if(tmpFont != null)
				fontId = tmpFont.ListBaseID;
			else
				fontId = 0;
			// text is read as a char pointer of UTF-16 code units and lengths as an int pointer;
			// translations and isSelecteds are the last two pointers in this fullest form.
			Module1.bey(m_primitiveDrawing, fontId, (char*)text.ToPointer(), (double*)coords.ToPointer(), (double*)rotations.ToPointer(), (double*)scales.ToPointer(), (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numStrings, false, (bool*)isVisibles.ToPointer(), scaleX, scaleY, (double*)translations.ToPointer(), (byte*)isSelecteds.ToPointer());
		}

		public virtual unsafe void DrawStrings(IFontInfo fontInfo, IntPtr text, IntPtr coords, IntPtr rotations,
			IntPtr scales, IntPtr colors, IntPtr lengths, int numStrings, IntPtr isVisibles, double scaleX, double scaleY,
			IntPtr translations)
		{
			// Repeats the same FontInfo lookup and then drops isSelecteds from the Module1.bey
			// call.
			uint fontId;
			FontInfo tmpFont = fontInfo as FontInfo;
			if (tmpFont != null)
				fontId = tmpFont.ListBaseID;
			else
				fontId = 0;
			Module1.bey(m_primitiveDrawing, fontId, (char*)text.ToPointer(), (double*)coords.ToPointer(), (double*)rotations.ToPointer(), (double*)scales.ToPointer(), (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numStrings, false, (bool*)isVisibles.ToPointer(), scaleX, scaleY, (double*)translations.ToPointer());
		}

		public virtual unsafe void DrawStrings(IFontInfo fontInfo, IntPtr text, IntPtr coords, IntPtr rotations,
			IntPtr scales, IntPtr colors, IntPtr lengths, int numStrings, IntPtr isVisibles, double scaleX, double scaleY)
		{
			uint fontId;
			FontInfo tmpFont = fontInfo as FontInfo;
			if (tmpFont != null)
				fontId = tmpFont.ListBaseID;
			else
				fontId = 0;
			// Ends the Module1.bey call after scaleY, with no translations or selection buffer.
			Module1.bey(m_primitiveDrawing, fontId, (char*)text.ToPointer(), (double*)coords.ToPointer(), (double*)rotations.ToPointer(), (double*)scales.ToPointer(), (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numStrings, false, (bool*)isVisibles.ToPointer(), scaleX, scaleY);
		}

		public virtual unsafe void DrawStrings(IFontInfo fontInfo, IntPtr text, IntPtr coords, IntPtr rotations,
			IntPtr scales, IntPtr colors, IntPtr lengths, int numStrings, IntPtr isVisibles)
		{
			uint fontId;
			FontInfo tmpFont = fontInfo as FontInfo;
			if (tmpFont != null)
				fontId = tmpFont.ListBaseID;
			else
				fontId = 0;
			Module1.bey(m_primitiveDrawing, fontId, (char*)text.ToPointer(), (double*)coords.ToPointer(), (double*)rotations.ToPointer(), (double*)scales.ToPointer(), (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numStrings, false, (bool*)isVisibles.ToPointer());
		}

		public virtual unsafe void DrawStrings(IFontInfo fontInfo, IntPtr text, IntPtr coords, IntPtr rotations,
			IntPtr scales, IntPtr colors, IntPtr lengths, int numStrings, double scaleX, double scaleY)
		{
			// Leaves out isVisibles but keeps scaleX and scaleY, so it depends on a Module1.bey
			// overload with exactly that shape.
			uint fontId;
			FontInfo tmpFont = fontInfo as FontInfo;
			if (tmpFont != null)
				fontId = tmpFont.ListBaseID;
			else
				fontId = 0;
			Module1.bey(m_primitiveDrawing, fontId, (char*)text.ToPointer(), (double*)coords.ToPointer(), (double*)rotations.ToPointer(), (double*)scales.ToPointer(), (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numStrings, false, scaleX, scaleY);
		}

		public virtual unsafe void DrawStrings(IFontInfo fontInfo, IntPtr text, IntPtr coords, IntPtr rotations,
			IntPtr scales, IntPtr colors, IntPtr lengths, int numStrings)
		{
			uint fontId;
			FontInfo tmpFont = fontInfo as FontInfo;
			if (tmpFont != null)
				fontId = tmpFont.ListBaseID;
			else
				fontId = 0;
			// Shortest form: only the font, the text and the per-string buffers are sent, together
			// with the count and false.
			Module1.bey(m_primitiveDrawing, fontId, (char*)text.ToPointer(), (double*)coords.ToPointer(), (double*)rotations.ToPointer(), (double*)scales.ToPointer(), (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numStrings, false);
		}

		/// <summary>
		/// Method for drawing a filled colored tesselated polygon computed from OpenGL
		/// </summary>
		public virtual void DrawTessellatedPolygons(GeometryPoint[] coordinates, DrawingColor[] colors, int[] lengths,
			int numPolygons, bool[] isVisibles, GeometryPoint[] scales, [MarshalAs(UnmanagedType.U1)]bool boundaryOnly, double tolerance, WindingRule windingRule)
		{
			// default(bool) is false, so this form always sends false as the final argument to the
			// fuller managed-array overload.
			DrawTessellatedPolygons(coordinates, colors, lengths, numPolygons, isVisibles, scales, boundaryOnly, tolerance, windingRule, default(bool));
		}

		/// <summary>
		/// Method for drawing a filled colored tesselated polygon computed from OpenGL
		/// </summary>
		public virtual void DrawTessellatedPolygons(GeometryPoint[] coordinates, DrawingColor[] colors, int[] lengths, int numPolygons, bool[] isVisibles,
			[MarshalAs(UnmanagedType.U1)]bool boundaryOnly, double tolerance, WindingRule windingRule)
		{
			// Like the form above but without scales; false is again fixed as the last argument.
			DrawTessellatedPolygons(coordinates, colors, lengths, numPolygons, isVisibles, boundaryOnly, tolerance, windingRule, default(bool));
		}

		/// <summary>
		/// Method for drawing a filled colored tesselated polygon computed from OpenGL
		/// </summary>
		public virtual void DrawTessellatedPolygons(GeometryPoint[] coordinates, DrawingColor[] colors, int[] lengths, int numPolygons,
			[MarshalAs(UnmanagedType.U1)]bool boundaryOnly, double tolerance, WindingRule windingRule)
		{
			// Passes null for isVisibles and keeps the caller's boundaryOnly, tolerance and
			// windingRule.
			DrawTessellatedPolygons(coordinates, colors, lengths, numPolygons, null, boundaryOnly, tolerance, windingRule);
		}

		/// <summary>
		/// Method for drawing a filled colored tesselated polygon computed from OpenGL
		/// </summary>
		public virtual void DrawTessellatedPolygons(GeometryPoint[] coordinates, DrawingColor[] colors, int[] lengths, int numPolygons)
		{
			// Forwards with null as the fifth argument; boundary, tolerance and winding choices
			// are left to the overload that receives it.
			DrawTessellatedPolygons(coordinates, colors, lengths, numPolygons, null);
		}

		public override unsafe void DrawTessellatedPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons,
			IntPtr isVisibles, IntPtr scales, [MarshalAs(UnmanagedType.U1)]bool boundaryOnly, double tolerance,
			WindingRule windingRule, [MarshalAs(UnmanagedType.U1)]bool ignoreAlpha, IntPtr isSelecteds)
		{
			// windingRule reaches native code as its numeric value through the uint cast, so
			// reordering or renumbering WindingRule changes what Module1.bfa receives; ignoreAlpha
			// and isSelecteds are passed as given.
			Module1.bfa(m_primitiveDrawing, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolygons, false, (bool*)isVisibles.ToPointer(), (double*)scales.ToPointer(), boundaryOnly, tolerance, (uint)windingRule, ignoreAlpha, (bool*)isSelecteds.ToPointer());
		}

		public virtual unsafe void DrawTessellatedPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons,
			IntPtr isVisibles, IntPtr scales, [MarshalAs(UnmanagedType.U1)]bool boundaryOnly, double tolerance,
			WindingRule windingRule, [MarshalAs(UnmanagedType.U1)]bool ignoreAlpha)
		{
			// Same as the override above without isSelecteds, using the shorter Module1.bfa
			// overload.
			Module1.bfa(m_primitiveDrawing, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolygons, false, (bool*)isVisibles.ToPointer(), (double*)scales.ToPointer(), boundaryOnly, tolerance, (uint)windingRule, ignoreAlpha);
		}

		public virtual unsafe void DrawTessellatedPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons,
			IntPtr isVisibles, [MarshalAs(UnmanagedType.U1)]bool boundaryOnly, double tolerance,
			WindingRule windingRule, [MarshalAs(UnmanagedType.U1)]bool ignoreAlpha)
		{
			// Leaves out scales entirely, so boundaryOnly follows isVisibles directly in the
			// native call.
			Module1.bfa(m_primitiveDrawing, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolygons, false, (bool*)isVisibles.ToPointer(), boundaryOnly, tolerance, (uint)windingRule, ignoreAlpha);
		}

		public virtual unsafe void DrawTessellatedPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons,
			IntPtr isVisibles, IntPtr scales, [MarshalAs(UnmanagedType.U1)]bool boundaryOnly, double tolerance, WindingRule windingRule)
		{
			// ignoreAlpha is fixed at false in this form and the next one.
			Module1.bfa(m_primitiveDrawing, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolygons, false, (bool*)isVisibles.ToPointer(), (double*)scales.ToPointer(), boundaryOnly, tolerance, (uint)windingRule, false);
		}

		public virtual unsafe void DrawTessellatedPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons,
			IntPtr isVisibles, [MarshalAs(UnmanagedType.U1)]bool boundaryOnly, double tolerance, WindingRule windingRule)
		{
			Module1.bfa(m_primitiveDrawing, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolygons, false, (bool*)isVisibles.ToPointer(), boundaryOnly, tolerance, (uint)windingRule, false);
		}

		public override unsafe void DrawTessellatedPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons, IntPtr isVisibles)
		{
			// Sends only geometry, colors, lengths and visibility; every tessellation option is
			// left to this shorter Module1.bfa overload.
			Module1.bfa(m_primitiveDrawing, (double*)coords.ToPointer(), (byte*)colors.ToPointer(), (int*)lengths.ToPointer(), numPolygons, false, (bool*)isVisibles.ToPointer());
		}

		public virtual void DrawTessellatedPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons,
			[MarshalAs(UnmanagedType.U1)]bool boundaryOnly, double tolerance, WindingRule windingRule)
		{
			// An IntPtr of zero becomes a null pointer once the called overload applies ToPointer,
			// so no visibility buffer reaches Module1.bfa.
			IntPtr junk = new IntPtr(0);
			DrawTessellatedPolygons(coords, colors, lengths, numPolygons, junk, boundaryOnly, tolerance, windingRule);
		}

		public virtual void DrawTessellatedPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons)
		{
			// Same zero-pointer forwarding, ending at the five-argument override that passes no
			// tessellation options.
			IntPtr junk = new IntPtr(0);
			DrawTessellatedPolygons(coords, colors, lengths, numPolygons, junk);
		}

		public override unsafe void DrawViewWindowDecoration(GeometryPoint viewWindowLowerLeft, GeometryPoint viewWindowUpperRight,
			GeometryPoint controlLowerLeft, GeometryPoint controlUpperRight)
		{
			// The two corner pairs are flattened into eight doubles in this order: view-window
			// lower-left, view-window upper-right, control lower-left, control upper-right, each
			// given as X then Y.
			Module1.bgd(m_primitiveDrawing,
				viewWindowLowerLeft.X, viewWindowLowerLeft.Y,
				viewWindowUpperRight.X, viewWindowUpperRight.Y,
				controlLowerLeft.X, controlLowerLeft.Y,
				controlUpperRight.X, controlUpperRight.Y);
		}
		#endregion
		#region Setter methods
		public override unsafe void SetElementBaseSize(double width, double height)
		{
			// The base class records width and height first, and then the same values are sent to
			// Module1.bfd.
			base.SetElementBaseSize(width, height);
			Module1.bfd(m_primitiveDrawing, width, height);
		}

		public override unsafe void SetDeviceClippingRegion(System.Drawing.Rectangle region)
		{
			base.SetDeviceClippingRegion(region);
			// Rectangle edges are sent as left, right, top, bottom; for example Rectangle(10, 20,
			// 100, 50) sends 10, 110, 20, 70, since Right is X plus Width and Bottom is Y plus
			// Height.
			Module1.bfe(m_primitiveDrawing, region.Left, region.Right, region.Top, region.Bottom);
		}

		public override unsafe void SetDeviceToWorldRatio(double ratioX, double ratioY)
		{
			base.SetDeviceToWorldRatio(ratioX, ratioY);
			// Both ratios go to the base class first and are then sent unchanged to Module1.bfh.
			Module1.bfh(m_primitiveDrawing, ratioX, ratioY);
		}

		public override unsafe void EnableClipping()
		{
			// The base flag is set before Module1.bff; DisableClipping below mirrors this order
			// with Module1.bfg.
			base.EnableClipping();
			Module1.bff(m_primitiveDrawing);
		}

		public override unsafe void DisableClipping()
		{
			base.DisableClipping();
			Module1.bfg(m_primitiveDrawing);
		}

		public override unsafe void LockView()
		{
			// Unlike the other setters, LockView and UnlockView do not call the base class; they
			// only reach Module1.bfi and Module1.bfj.
			Module1.bfi(m_primitiveDrawing);
		}

		public override unsafe void UnlockView()
		{
			Module1.bfj(m_primitiveDrawing);
		}

		public override unsafe void EnableColorKeying()
		{
			// Base first, then Module1.bfl; the disable form pairs in the same way with
			// Module1.bfm.
			base.EnableColorKeying();
			Module1.bfl(m_primitiveDrawing);
		}

		public override unsafe void DisableColorKeying()
		{
			base.DisableColorKeying();
			Module1.bfm(m_primitiveDrawing);
		}

		public override unsafe void EnableInactiveColoring()
		{
			// Base first, then Module1.bfp; the disable form pairs in the same way with
			// Module1.bfq.
			base.EnableInactiveColoring();
			Module1.bfp(m_primitiveDrawing);
		}

		public override unsafe void DisableInactiveColoring()
		{
			base.DisableInactiveColoring();
			Module1.bfq(m_primitiveDrawing);
		}

		public override unsafe void SetSelectionLineWidthMultiplier(float multiplier)
		{
			// The float multiplier is passed unchanged to both the base class and Module1.bft.
			base.SetSelectionLineWidthMultiplier(multiplier);
			Module1.bft(m_primitiveDrawing, multiplier);
		}

		public override unsafe void SetSelectionOffset(double x, double y)
		{
			base.SetSelectionOffset(x, y);
			// The offset is held as doubles, while the selection buffer below is given in whole
			// pixels as ints.
			Module1.bfu(m_primitiveDrawing, x, y);
		}

		public override unsafe void SetSelectionBufferInPixels(int x, int y)
		{
			base.SetSelectionBufferInPixels(x, y);
			Module1.bfw(m_primitiveDrawing, x, y);
		}
		#endregion

		public void ReleaseNativeResources()
		{
			// Tells the runtime not to run this object's finalizer, then calls
			// DestroyPrimitiveDrawing; no flag is kept here, so a second call calls
			// DestroyPrimitiveDrawing again.
			GC.SuppressFinalize(this);
			DestroyPrimitiveDrawing();
		}
	}
}
